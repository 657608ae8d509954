/*
 * Shows a white overlay the size of its parent for editing the comment on the parent's current
 * diary object. The constructor builds a panel, a borderless text box with ruled lines, a border
 * panel and two buttons. It loads the comment from the parent, then adds itself to the parent and
 * comes to the front. Cancel only removes the overlay. Save removes it, writes the text back
 * through the diary object's getter and setter, calls Update and then the parent's save(false).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using _BRIVODOR.View.Controls;
using _BRIVODOR.View.Screens;
using _BRIVODOR.Model;
using Panel = _BRIVODOR.View.Controls.Panel;
using TextBox = _BRIVODOR.View.Controls.TextBox;
using Button = _BRIVODOR.View.Controls.Button;

namespace _BRIVODOR.View.OverlayControls
{
    public class DiaryTextOverlay : Control
    {
        private Control parent;

        private Panel EditTextOverlay;
        private TextBox EditTextTextbox;
        private Panel EditTextTextboxBorders;
        private LinedTextBox EditTextLinedTextbox;
        private Button CancelButton, EditButton;

        public DiaryTextOverlay(Control parent)
        {
            this.BackColor = Color.White;
            this.parent = parent;
            this.DoubleBuffered = true;
            this.Size = parent.Size;

            this.Controls.Add(
                EditTextOverlay =
                    new Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(this.Size.Width, this.Size.Height), new Point(0, 0), Color.White)
                );
            EditTextOverlay.Controls.Add(
                EditTextTextbox =
                    new TextBox(true, new Size(this.Size.Width - 55, this.Size.Height - 95), new Point(30, 30), BorderStyle.None)
                );
            // The border panel starts 10 pixels up and left of the text box and ends 5 pixels past
            // its right and bottom edges. It is added after the text box, so it lies behind it in
            // z-order and frames it.
            EditTextOverlay.Controls.Add(
                EditTextTextboxBorders =
                    new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(this.Size.Width - 40, this.Size.Height - 80), new Point(20, 20), Color.White)
                );
            // Must follow the text box's creation, because the LinedTextBox constructor reads the
            // box's size and handle.
            EditTextLinedTextbox = new LinedTextBox(EditTextTextbox);
            EditTextTextbox.KeyUp += new KeyEventHandler(EditTextTextbox_KeyUp);
            EditTextOverlay.Controls.Add(
                CancelButton =
                    new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(EditTextOverlay.Size.Width - 170, EditTextOverlay.Size.Height - 50), Color.White, Program.language.ButtonCancelText, new EventHandler(cancelbutton_Click))
                );
            EditTextOverlay.Controls.Add(
                EditButton =
                    new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(EditTextOverlay.Size.Width - 330, EditTextOverlay.Size.Height - 50), Color.White, Program.language.ButtonSaveText, new EventHandler(EditButton_Click))
                );
            // This is an exact type test. Any other parent, including a subclass of DiaryScreen,
            // is cast to DiaryCommonDeskspace, and that cast throws for any unrelated type.
            if (parent.GetType() == typeof(DiaryScreen))
            {
                EditTextTextbox.Text = ((DiaryScreen)parent).CurrentDiaryObject.GetDiaryObject().Comment;
            }
            else
            {
                EditTextTextbox.Text = ((DiaryCommonDeskspace)parent).CurrentDiaryObject.GetDiaryObject().Comment;
            }

            EditTextOverlay.SetBackColor(Color.White);
            EditTextTextboxBorders.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            CancelButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            EditButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            // Added last, once every child is in place, and brought to front so that it covers the
            // parent's own controls.
            parent.Controls.Add(this);
            this.BringToFront();
        }

        private void EditTextTextbox_KeyUp(object sender, KeyEventArgs e)
        {
            // Redraws the ruled lines after every key release.
            EditTextLinedTextbox.CustomPaint();
        }

        private void cancelbutton_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();
            parent.Controls.Remove(this);
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();
            // this.Parent is the control passed to the constructor, because the constructor added
            // this overlay to that control's Controls.
            this.Parent.Controls.Remove(this);
            DiaryObject diaryobject;

            if (this.parent.GetType() == typeof(DiaryScreen))
            {
                // The object is read, its Comment changed and then handed back through
                // SetDiaryObject before Update.
                diaryobject = ((DiaryScreen)parent).CurrentDiaryObject.GetDiaryObject();
                diaryobject.Comment = EditTextTextbox.Text;
                ((DiaryScreen)parent).CurrentDiaryObject.SetDiaryObject(diaryobject);
                ((DiaryScreen)parent).CurrentDiaryObject.Update();
            }
            else
            {
                diaryobject = ((DiaryCommonDeskspace)parent).CurrentDiaryObject.GetDiaryObject();
                diaryobject.Comment = EditTextTextbox.Text;
                ((DiaryCommonDeskspace)parent).CurrentDiaryObject.SetDiaryObject(diaryobject);
                ((DiaryCommonDeskspace)parent).CurrentDiaryObject.Update();
            }

            // The new comment is already stored when save(false) runs.
            if (this.parent.GetType() == typeof(DiaryScreen))
            {

                ((DiaryScreen)parent).save(false);
            }
            else
            {
                ((DiaryCommonDeskspace)parent).save(false);
            }
        }
    }
}
