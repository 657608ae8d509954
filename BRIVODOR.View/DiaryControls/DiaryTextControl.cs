/*
 * Shows a diary object's comment in a read-only text box with a SizeAll cursor, framed by a panel,
 * with two buttons below. One button forwards to the edit handler passed to the constructor; the
 * other asks for confirmation and then forwards to the remove handler. Mouse events on the text
 * box go to the inherited Container_MouseDown, Container_MouseUp and Container_MouseMove handlers.
 * Update copies the comment into the box again.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using _BRIVODOR.Controller;
using _BRIVODOR.Model;
using _BRIVODOR.View.Controls;

using TextBox = _BRIVODOR.View.Controls.TextBox;
using Button = _BRIVODOR.View.Controls.Button;
using Panel = _BRIVODOR.View.Controls.Panel;

namespace _BRIVODOR.View.DiaryControls
{
    public class DiaryTextControl : DiaryContainer
    {
        protected TextBox DiaryObjectTextBox;

        protected event EventHandler EditEvent;
        protected event EventHandler RemoveEvent;

        protected Button removebutton;
        protected Button editbutton;
        protected Panel panel;

        protected System.Windows.Forms.Panel resizeicon;

        public DiaryTextControl(EventHandler EditEvent, EventHandler RemoveEvent, DiaryObject diaryobject)
            : base(diaryobject)
        {
            this.EditEvent = EditEvent;
            this.RemoveEvent = RemoveEvent;

            // SetScaling creates the text box, so it must run before Update and BringToFront,
            // which both use it.
            this.SetScaling();
            this.SetPosition(new Point(diaryobject.X, diaryobject.Y));
            this.Update();
            this.Show();
            this.DiaryObjectTextBox.BringToFront();
        }

        public override void SetScaling()
        {
            // Sizes are relative to a 175-pixel height: at Height 350 the scale is 2 and the text
            // box is 260 wide and 294 high. Each call creates and adds a new text box, panel and
            // pair of buttons.
            double scaling = (double)this.Height / 175;

            this.DiaryObjectTextBox = new TextBox(true, new Size((int)(130 * scaling), this.Height - 56), new Point(10, 10), BorderStyle.None);
            this.DiaryObjectTextBox.Text = diaryobject.Comment;
            this.DiaryObjectTextBox.Cursor = Cursors.SizeAll;
            this.DiaryObjectTextBox.ReadOnly = true;
            this.DiaryObjectTextBox.BackColor = Color.White;
            this.DiaryObjectTextBox.GotFocus += new EventHandler(textbox_GotFocus);
            this.DiaryObjectTextBox.MouseDown += new MouseEventHandler(Container_MouseDown);
            this.DiaryObjectTextBox.MouseUp += new MouseEventHandler(Container_MouseUp);
            this.DiaryObjectTextBox.MouseMove += new MouseEventHandler(Container_MouseMove);

            this.Container.Controls.Add(this.panel = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(this.Width - 10, this.Height - 45), new Point(5, 5), Color.White));

            // One font, fitted to the delete caption over half the width less 8, is shared by both
            // buttons.
            Font fontScaling = TextProcessor.FitString(Program.language.ButtonDeleteText, (int)this.Width / 2 - 8, 11);

            // removebutton is the left button, captioned with the edit text and wired to
            // EditButton_Click; editbutton is the right one, captioned with the delete text and
            // wired to RemoveButton_Click.
            this.Container.Controls.Add(this.removebutton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size((int)this.Width / 2 - 7, 30), new Point(5, this.Height - 36), fontScaling, Program.language.ButtonEditText, new EventHandler(EditButton_Click)));
            this.Container.Controls.Add(this.editbutton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size((int)this.Width / 2 - 8, 30), new Point((int)this.Width / 2 + 2, this.Height - 36), fontScaling, Program.language.ButtonDeleteText, new EventHandler(RemoveButton_Click)));

            this.Container.Controls.Add(this.DiaryObjectTextBox);

            this.panel.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            this.removebutton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            this.editbutton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));

            // Added after the panel, the text box sits behind it in z-order until it is brought to
            // the front.
            this.DiaryObjectTextBox.BringToFront();
            this.Refresh();
        }

        public void EditButton_Click(object sender, EventArgs e)
        {
            if (this.EditEvent != null) this.EditEvent(this, new EventArgs());
        }

        public void RemoveButton_Click(object sender, EventArgs e)
        {
            // Only a Yes answer raises RemoveEvent, with this control as sender.
            if (MessageBox.Show(Program.language.RemoveText, Program.language.RemoveTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (this.RemoveEvent != null) this.RemoveEvent(this, new EventArgs());
            }
        }

        private void textbox_GotFocus(object sender, EventArgs e)
        {
            // Focus moves from the read-only box to this control.
            this.Focus();
        }

        public override void Update()
        {
            this.DiaryObjectTextBox.Text = diaryobject.Comment;
        }
    }
}
