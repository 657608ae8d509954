/*
 * A diary item that shows an image rendered by GetBlackenedResizedImage at the current opacity,
 * with a slider that changes that opacity and buttons that raise full-screen and remove events.
 * The constructor reads the opacity from the diary object before SetScaling builds the picture
 * box, slider and buttons, so the first rendering already uses it. Slider changes write the value
 * back to the diary object and re-render the image through Update. The remove event is raised only
 * after the user confirms.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using _BRIVODOR.Controller;
using _BRIVODOR.Model;
using _BRIVODOR.View.Screens;
using _BRIVODOR.View.Arguments;
using _BRIVODOR.View.Controls;
using Button = _BRIVODOR.View.Controls.Button;

namespace _BRIVODOR.View.DiaryControls
{
    public class DiaryImageControl : DiaryContainer
    {
        private Button showbutton;
        private Button removebutton;
        private Slider slider;
        private System.Windows.Forms.Panel resizeicon;
        protected event EventHandler RemoveEvent;
        protected event EventHandler FullscreenEvent;
        protected DiaryPictureBox DiaryObjectImage = new DiaryPictureBox();
        protected int opacity = 0;

        /// <summary>
        /// Order matters: opacity has to be read before SetScaling renders the image and sets the
        /// slider.
        /// </summary>
        public DiaryImageControl(DiaryObject diaryobject, EventHandler RemoveEvent, EventHandler FullscreenEvent)
            : base(diaryobject)
        {
            this.RemoveEvent = RemoveEvent;
            opacity = this.diaryobject.Opacity;
            this.FullscreenEvent = FullscreenEvent;
            SetScaling();
            SetPosition(new Point(diaryobject.X, diaryobject.Y));
            slider.SetOpacity(opacity);
            Update();
            Show();
        }

        /// <summary>
        /// Lays out by the current Width and Height: the image at (5, 5) with size Width − 10 by
        /// Height − 70, the slider at y Height − 60, and buttons 30 high at y Height − 36. Each
        /// call creates new child controls and adds them to Container.
        /// </summary>
        public override void SetScaling()
        {
            double factor = (double)Height / 175;

            Container.Size = new Size(Width, Height - 1);

            DiaryObjectImage = new DiaryPictureBox();
            DiaryObjectImage.MouseDown += Container_MouseDown;
            DiaryObjectImage.MouseUp += Container_MouseUp;
            DiaryObjectImage.MouseMove += Container_MouseMove;
            DiaryObjectImage.Location = new Point(5, 5);
            DiaryObjectImage.Size = new Size(Width - 10, Height - 70);
            DiaryObjectImage.Image = Program.ip.GetBlackenedResizedImage(diaryobject.Image, DiaryObjectImage.Size, true, true, opacity);
            Container.Controls.Add(DiaryObjectImage);

            slider = new Slider(Width - 10, 20);
            slider.Location = new Point(5, Height - 60);
            slider.SliderChanged += OpacitySlider_SliderChanged;
            slider.Cursor = Cursors.Hand;
            Container.Controls.Add(slider);

            // A single font, fitted to the delete text over half the width, serves both buttons.
            Font buttonfont = TextProcessor.FitString(Program.language.ButtonDeleteText, (Width / 2 - 8), 11);

            // showbutton carries the delete text and RemoveButton_Click, and removebutton carries
            // the show text and FullscreenButton_Click. With Width 200 the show-text button spans
            // x 5–97 and the delete-text button x 102–193.
            showbutton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(Width / 2 - 8, 30), new Point(Width / 2 + 2, Height - 36), buttonfont, Program.language.ButtonDeleteText, RemoveButton_Click);
            Container.Controls.Add(showbutton);

            removebutton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(Width / 2 - 7, 30), new Point(5, Height - 36), buttonfont, Program.language.ButtonShowText, FullscreenButton_Click);
            Container.Controls.Add(removebutton);

            removebutton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            showbutton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            slider.SetOpacity(opacity);

            Refresh();
        }

        protected void FullscreenButton_Click(object sender, EventArgs e)
        {
            if (FullscreenEvent != null) FullscreenEvent(this, new EventArgs());
        }

        /// <summary>
        /// Stores the value on the diary object, so it stays with the item, and then re-renders.
        /// </summary>
        protected void OpacitySlider_SliderChanged(object sender, SliderChangedArguments e)
        {
            opacity = e.Percent();
            Console.WriteLine(opacity);
            diaryobject.Opacity = opacity;
            Update();
        }

        /// <summary>
        /// RemoveEvent is raised only when the user answers Yes.
        /// </summary>
        public void RemoveButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Program.language.RemoveText, Program.language.RemoveTitle, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                if (RemoveEvent != null) RemoveEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// When the diary object has no image, nothing changes and the last rendering stays.
        /// </summary>
        public override void Update()
        {
            if (diaryobject.Image != null)
            {
                // The rendering it replaces is disposed.
                Image previous = DiaryObjectImage.Image;
                DiaryObjectImage.Image = Program.ip.GetBlackenedResizedImage(diaryobject.Image, new Size(Width - 10, Height - 70), true, true, opacity);
                if (previous != null) previous.Dispose();
                DiaryObjectImage.Refresh();
            }
        }
    }
}
