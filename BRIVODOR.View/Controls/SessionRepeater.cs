/*
 * Lists sessions as rows in a scrolling single-column table, each row a label with a checkbox, and
 * turns checkbox clicks into progress on Program.user. SetSession rebuilds every row and records
 * the session count in user.TotalSessions, which the click handler then relies on. A row's index
 * doubles as its session number and is kept in the text label's Tag. The handler accepts only
 * checking the next session or unchecking the last completed one, saving the user each time. Any
 * other click is reverted at once.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using _BRIVODOR.Model;


namespace _BRIVODOR.View.Controls
{
    public class SessionRepeater : Control
    {
        private TableLayoutPanel tablelayoutpanel;
        /// <summary>
        /// Set just before the handler changes a checkbox's Checked itself, so the CheckedChanged
        /// that this change raises falls through both branches instead of being handled as a user
        /// click.
        /// </summary>
        private bool checkInProgress = false;

        public SessionRepeater()
        {
            tablelayoutpanel = new TableLayoutPanel();
            tablelayoutpanel.Size = new Size(483 + (Program.widthoffset / 2), 440 + Program.heightoffset);
            tablelayoutpanel.Location = new Point(0, 0);
            tablelayoutpanel.ColumnCount = 1;
            tablelayoutpanel.AutoScroll = true;
            tablelayoutpanel.MaximumSize = new Size(483 + (Program.widthoffset / 2), 850 + Program.heightoffset);
            tablelayoutpanel.Padding = new Padding(10, 10, SystemInformation.VerticalScrollBarWidth, 10);

            this.Controls.Add(tablelayoutpanel);
        }

        public void SetSession(List<Session> session)
        {
            // Old rows are disposed as well as removed, since Clear only detaches them.
            tablelayoutpanel.Controls.Cast<Control>().ToList().ForEach(c => c.Dispose());
            tablelayoutpanel.Controls.Clear();
            session.ForEach(s =>
            {
                AddSession(s);
            });

            Program.user.TotalSessions = session.Count;

            // The spacer goes in the row after the last session and leaves space below the list.
            int y = tablelayoutpanel.Controls.Count;
            Control titlespacer = new Control();
            titlespacer.Margin = new Padding(10, 10, 10, 10);
            tablelayoutpanel.Controls.Add(titlespacer, 0, y);
        }

        private void AddSession(Session session)
        {
            // Row index, which is also the session's zero-based number, because SetSession empties
            // the panel before it adds the sessions in list order.
            int y = tablelayoutpanel.Controls.Count;

            Label contentlabel = new Label();
            contentlabel.Tag = y;
            contentlabel.Size = new Size(435 + (Program.widthoffset / 2), 30);
            contentlabel.Margin = new Padding(5, 5, 5, 5);
            contentlabel.Location = new Point(0, (y * 30) + 5);

            Label textlabel = new Label();
            textlabel.SetControlTheme(BaseControl.ControlTheme.Gray);
            textlabel.SetBackColor(Color.White);
            textlabel.Tag = y;
            textlabel.SetFontColor(Color.White);
            textlabel.SetControlTextAlign(BaseControl.ControlTextAlign.Left);
            textlabel.Location = new Point(0, 0);
            textlabel.SetFont(new Font("Arial MT Bold", 12, FontStyle.Regular));

            textlabel.Text = _BRIVODOR.Controller.TextProcessor.StringFormat(session.Description, (435 + (Program.widthoffset / 2)) - 20, textlabel.Font);
            textlabel.Size = new Size(435 + (Program.widthoffset / 2), 30);

            textlabel.BringToFront();

            contentlabel.Controls.Add(textlabel);


            CheckBox checkbox = new CheckBox();
            checkbox.Name = "checkbox";
            checkbox.Size = new Size(15, 20);
            checkbox.BackColor = Color.Transparent;
            checkbox.ForeColor = Color.Black;
            checkbox.FlatStyle = FlatStyle.Flat;
            checkbox.Location = new Point(contentlabel.Width - 20, 5);
            // Rows before user.Session show as completed: with Session = 2, rows 0 and 1 start
            // checked and green, and rows 2 and up start unchecked and gray.
            if (y > Program.user.Session)
            {
                textlabel.SetControlTheme(BaseControl.ControlTheme.Gray);
            }
            else if (y < Program.user.Session)
            {
                checkbox.Checked = true;
                textlabel.SetControlTheme(BaseControl.ControlTheme.Green);
            }
            else
            {
                textlabel.SetControlTheme(BaseControl.ControlTheme.Gray);
            }

            checkbox.CheckedChanged += new EventHandler(checkbox_CheckedChanged);
            textlabel.Controls.Add(checkbox);

            checkbox.BringToFront();

            tablelayoutpanel.Controls.Add(contentlabel, 0, y);

        }

        private void checkbox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            // The checkbox sits inside the text label, whose Tag holds the row index set in
            // AddSession.
            int session = (int)((BaseControl)cb.Parent).Tag;

            if (cb.Checked && !checkInProgress)
            {
                // Only the next session in order can be checked, and only while some remain: with
                // Session = 2 of 5, only row 2 is accepted.
                if (Program.user.Session < Program.user.TotalSessions && Program.user.Session == session)
                {
                    if (MessageBox.Show(Program.language.QSessionCompleted, Program.language.TitleSessionCompleted, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        Program.user.sessionCompleted();
                        ((BaseControl)cb.Parent).SetControlTheme(BaseControl.ControlTheme.Green);
                        ((BaseControl)cb.Parent).Refresh();
                        if (Program.user.Session == Program.user.TotalSessions) Program.startupscreen.SetExportButton();
                        Program.SaveUser(false);
                    }
                    else
                    {
                        // Reverting the box raises CheckedChanged again at once, and this flag
                        // makes that nested call do nothing.
                        checkInProgress = true;
                        cb.Checked = false;
                    }
                }
                else
                {
                    checkInProgress = true;
                    cb.Checked = false;
                }


            }
            else if(!cb.Checked && !checkInProgress)
            {
                // Only the most recently completed row can be unchecked: with Session = 2, that is
                // row 1.
                if (Program.user.Session == session + 1)
                {
                    if (MessageBox.Show(Program.language.QSessionUnCheckText, Program.language.TitleSessionUnCheckText, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // The test runs before the decrement, while Session still equals
                        // TotalSessions if every session was done.
                        if (Program.user.Session == Program.user.TotalSessions) Program.startupscreen.RemoveExportButton();
                        Program.user.Session -= 1;
                        ((BaseControl)cb.Parent).SetControlTheme(BaseControl.ControlTheme.Gray);
                        ((BaseControl)cb.Parent).Refresh();
                        cb.Checked = false;
                        Program.SaveUser(false);
                    }
                    else
                    {
                        checkInProgress = true;
                        cb.Checked = true;
                    }

                }
                else
                {
                    checkInProgress = true;
                    cb.Checked = true;
                }

            }

            // Cleared at the end of every call, including the nested one that a revert raises, so
            // the next real click is handled.
            checkInProgress = false;
        }
    }
}
