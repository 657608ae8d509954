/*
 * Lists time periods as rows in a scrolling two-column table. Column 0 holds a gray button showing
 * the period's name and date range, and column 1 holds a delete button. SetPeriods throws away
 * every row and rebuilds them through AddPeriod, so the row index kept in each control's Tag
 * matches the period's position in timeperiods. Clicking any part of a row raises PeriodClicked
 * with that index. A confirmed delete removes the period, rebuilds the rows and then raises
 * PeriodDeleted with the removed index.
 */
using System;
using _BRIVODOR.View.Arguments;
using System.Windows.Forms;
using _BRIVODOR.Controller; 
using System.Drawing; 
using _BRIVODOR.Model; 
using System.Collections.Generic; 
using System.Linq;
using _BRIVODOR.View.OverlayControls; 

namespace _BRIVODOR.View.Controls
{
    public class PeriodRepeater : Control
    {
        private TableLayoutPanel tablelayoutpanel;

        public delegate void PeriodDeletedHandler(object sender, PeriodDeletedArguments e);
        public event PeriodDeletedHandler PeriodDeleted;

        public delegate void PeriodClickHandler(object sender, PeriodClickedArguments e);
        public event PeriodClickHandler PeriodClicked;

        private List<TimePeriod> timeperiods = new List<TimePeriod>();

        public PeriodRepeater()
        {
            tablelayoutpanel = new TableLayoutPanel();
            tablelayoutpanel.Size = new Size(483 + Program.widthoffset / 2, 414 + Program.heightoffset);
            tablelayoutpanel.Location = new Point(0, 0);
            tablelayoutpanel.ColumnCount = 2;
            tablelayoutpanel.AutoScroll = true;
            tablelayoutpanel.MaximumSize = new Size(483 + Program.widthoffset / 2, 800 + Program.heightoffset);
            // The right padding equals the system scrollbar width, so when AutoScroll shows the
            // vertical bar it sits in the padding rather than over the delete buttons.
            tablelayoutpanel.Padding = new Padding(10, 10, SystemInformation.VerticalScrollBarWidth, 10);
            Controls.Add(tablelayoutpanel);
        }

        public void SetPeriods(List<TimePeriod> periods) 
        {
            // Reset here and refilled by AddPeriod in the same pass as the rows, so index i of the
            // list is row i of the table.
            timeperiods = new List<TimePeriod>();
            // Children are disposed before Clear, which only detaches them; ToList walks a copy
            // because disposing a control also takes it out of this collection.
            tablelayoutpanel.Controls.Cast<Control>().ToList().ForEach(c => c.Dispose());
            tablelayoutpanel.Controls.Clear();
            periods.ForEach((p) =>
            {
                AddPeriod(p);
            });

            // Counted after all periods are added, at two controls per row: three periods give 6 /
            // 2 = 3, so the empty spacer takes row 3 below the last period. The spacer must come
            // last, since AddPeriod derives its row from the same count and would otherwise land
            // in the spacer's row.
            int count = tablelayoutpanel.Controls.Count / 2;
            Control controlcountingcontrol = new Control();
            controlcountingcontrol.Margin = new Padding(10, 10, 10, 10);
            tablelayoutpanel.Controls.Add(controlcountingcontrol, 0, count);
        }

        private void AddPeriod(TimePeriod period)
        {
            timeperiods.Add(period);
            // Each earlier row holds exactly two controls, so half the child count is this row's
            // index: the fourth period sees 6 controls and gets row 3. That number goes into every
            // Tag of the row.
            int count = tablelayoutpanel.Controls.Count / 2;

            Button panelcontainer = new Button();
            panelcontainer.SetControlTheme(BaseControl.ControlTheme.Gray);
            panelcontainer.SetControlBorder(BaseControl.ControlBorder.All);
            panelcontainer.Click += new EventHandler(periodlabel_Click);
            panelcontainer.Tag = count;
            panelcontainer.Size = new Size(260 + Program.widthoffset / 2, 50);
            panelcontainer.Margin = new Padding(10, 10, 10, 10);
            panelcontainer.Location = new Point(0, count * 50 + 10);

            System.Windows.Forms.Label periodlabel = new System.Windows.Forms.Label();
            periodlabel.Font = new Font("Arial MT Bold", 11, FontStyle.Regular);
            periodlabel.Text = TextProcessor.StringFormat(period.PeriodName, 260 + Program.widthoffset / 2 - 20, periodlabel.Font);
            periodlabel.BackColor = ColorTranslator.FromHtml("#3D5266");
            periodlabel.Location = new Point(5, 5);
            periodlabel.Click += new EventHandler(periodlabel_Click);
            periodlabel.ForeColor = Color.White;
            periodlabel.Tag = count;
            periodlabel.Size = new Size(240 + Program.widthoffset / 2, 20);
            panelcontainer.Controls.Add(periodlabel);

            // Month runs from 1 to 12, so one is subtracted to index MonthName; 5 March 2021
            // becomes 5, then MonthName[2], then 2021.
            string from = period.From.Date.Day + " " + Program.language.MonthName[period.From.Date.Month - 1] + " " + period.From.Year.ToString();
            string until = period.To.Date.Day + " " + Program.language.MonthName[period.To.Date.Month - 1] + " " + period.To.Date.Year.ToString();

            System.Windows.Forms.Label datelabel = new System.Windows.Forms.Label();
            datelabel.Font = new Font("Arial MT Bold", 11, FontStyle.Regular);
            datelabel.Text = TextProcessor.StringFormat(from + " - " + until, 260 + Program.widthoffset / 2 - 20, datelabel.Font);
            datelabel.BackColor = ColorTranslator.FromHtml("#3D5266");
            datelabel.Location = new Point(5, 25);
            datelabel.Click += new EventHandler(periodlabel_Click);
            datelabel.ForeColor = Color.White;
            datelabel.Tag = count;
            datelabel.Size = new Size(240 + Program.widthoffset / 2, 20);
            panelcontainer.Controls.Add(datelabel);


            Button periodremovebutton = new Button();
            periodremovebutton.Text = Program.language.ButtonDeleteText;
            periodremovebutton.Tag = count;
            periodremovebutton.Click += new EventHandler(removebutton_Click);
            periodremovebutton.SetFontColor(Color.White);
            periodremovebutton.SetIcon(ImageProcessor.ControlIcon.delete);
            periodremovebutton.SetControlTheme(Program.buttonTheme);
            periodremovebutton.Size = new Size(150, 30);
            periodremovebutton.Margin = new Padding(10, 20, 0, 10);

            tablelayoutpanel.Controls.Add(panelcontainer, 0, count);
            tablelayoutpanel.Controls.Add(periodremovebutton, 1, count);
        }

        private void periodlabel_Click(object sender, EventArgs e)
        {
            // The container button and both labels share this handler and carry the same row index
            // in Tag, so a click anywhere on the row reports that row.
            int index = Convert.ToInt32(((Control)sender).Tag);

            if (PeriodClicked != null)
                PeriodClicked(sender, new PeriodClickedArguments(index));
        }

        private void removebutton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Program.language.RemoveText, Program.language.RemoveTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                int index = Convert.ToInt32(((Button)sender).Tag);
                var temp = new List<TimePeriod>();
                // Removing and rebuilding renumbers the rows: deleting index 1 of three periods
                // turns the former index 2 into row 1 with Tag 1. The rebuild disposes the clicked
                // button, so PeriodDeleted handlers receive a disposed sender and should work from
                // the index.
                timeperiods.RemoveAt(index);
                timeperiods.ForEach(p => temp.Add(p));
                SetPeriods(temp);
                if (PeriodDeleted != null)
                    PeriodDeleted(sender, new PeriodDeletedArguments(index));
            }
        }
    }
}
