/*
 * Shows the current diary item's image enlarged over a parent control, with a close button. The
 * constructor sizes itself to the parent and builds a panel holding a zoomed picture box, a border
 * panel and the button. It then attaches itself to the parent and moves to the front. Clicking the
 * button detaches the overlay from the parent and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using _BRIVODOR.View.Controls;
using _BRIVODOR.View.Screens;
using _BRIVODOR.View.Arguments;
using _BRIVODOR.Controller;
using _BRIVODOR.Model;
using PictureBox = System.Windows.Forms.PictureBox;
using System.Windows.Forms;
using Panel = _BRIVODOR.View.Controls.Panel;
using Button = _BRIVODOR.View.Controls.Button;
namespace _BRIVODOR.View.OverlayControls
{
    public class DiaryImageOverlay : Control
    {
        private PictureBox ImageFullscreenPictureBox = new PictureBox();
        private Control parent;
        private Panel ImageFullscreenOverlay;
        private Button ImageFullscreenCancelButton;
        private Panel ImageFullscreenPictureBoxBorders;
        public static System.Threading.Thread SaveScreenThread;
        public static Form saveform;


        #region Constructor
        public DiaryImageOverlay(Control parent)
        {

            BackColor = Color.White;
            this.parent = parent;

            //Build-up the base UI
            DoubleBuffered = true;
            // The size is copied once, so the layout below does not follow later resizes of the
            // parent.
            Size = parent.Size;
            Controls.Add(ImageFullscreenOverlay = new Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(this.Size.Width, this.Size.Height), new Point(0, 0), Color.Transparent));
            // Places the button 20 pixels in from the right and bottom edges; for an 800x600
            // parent it sits at (630, 550).
            ImageFullscreenOverlay.Controls.Add(ImageFullscreenCancelButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(ImageFullscreenOverlay.Size.Width - 170, ImageFullscreenOverlay.Size.Height - 50), Color.White, Program.language.ButtonCloseText, new EventHandler(this.ImageFullscreenCancelButton_Click)));
            // For an 800x600 parent this gives 720x518 at (40, 21), inside a 760x520 border at
            // (20, 20). That leaves a 20-pixel frame at the sides and 1 pixel at the top and
            // bottom.
            ImageFullscreenPictureBox.Size = new Size(Size.Width - 80, Size.Height - 82);
            ImageFullscreenPictureBox.Location = new Point(40, 21);
            ImageFullscreenPictureBox.BackColor = Color.White;
            ImageFullscreenOverlay.Controls.Add(ImageFullscreenPictureBox);
            // Added after the picture box, so it sits behind it in z-order.
            ImageFullscreenOverlay.Controls.Add(ImageFullscreenPictureBoxBorders = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(Size.Width - 40, Size.Height - 80), new Point(20, 20), Color.White));
            ImageFullscreenPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // Matches the exact type only, so the parent must be a DiaryScreen or a
            // DiaryCommonDeskspace for one of these casts to succeed.
            if (parent.GetType() == typeof(DiaryScreen)){
                ImageFullscreenPictureBox.Image = ((DiaryScreen)parent).CurrentDiaryObject.GetDiaryObject().Image;
            }else{
                ImageFullscreenPictureBox.Image = ((DiaryCommonDeskspace)parent).CurrentDiaryObject.GetDiaryObject().Image;
            }
            ImageFullscreenPictureBoxBorders.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            ImageFullscreenCancelButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            parent.Controls.Add(this);
            BringToFront();
        }
        #endregion

        #region Buttons

        private void ImageFullscreenCancelButton_Click(object sender, EventArgs e)   {
            new DiaryLoadOverlay();
            // Removing the overlay from the parent closes it; disposing it frees its controls, not
            // the item's image it showed.
            parent.Controls.Remove(this);
            Dispose();
        }
        #endregion
    }
}
