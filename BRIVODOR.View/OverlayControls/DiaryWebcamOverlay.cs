/*
 * Shows a live preview from the first video input device in an overlay over its parent and lets
 * the user save the shown frame as a diary image. The constructor builds the panel, the snapshot
 * and close buttons and the picture box, attaches the overlay to the parent, and then starts
 * capture. video_NewFrame then passes frames from the capture thread to the picture box. A
 * snapshot adds a copy of the current image to the parent as a DiaryImageControl, stops capture,
 * removes the overlay and saves the parent; closing only stops capture and removes the overlay.
 */
using System.Windows.Forms;
using _BRIVODOR.View.Screens;
using _BRIVODOR.View.Controls;
using System.Drawing;
using System;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.Controller;
using AForge.Video.DirectShow;
using AForge.Video;
using PictureBox = System.Windows.Forms.PictureBox;

namespace _BRIVODOR.View.OverlayControls
{
    public class DiaryWebcamOverlay : Control
    {
        private Control parent;

        private FilterInfoCollection videoDevices;
        private VideoCaptureDevice videoSource;

        private _BRIVODOR.View.Controls.Panel PanelMain;
        private _BRIVODOR.View.Controls.Button ButtonSnapShot;
        private _BRIVODOR.View.Controls.Button ButtonCancel;
        private PictureBox PictureBoxImage;
        private _BRIVODOR.View.Controls.Panel PanelBorder;

        public DiaryWebcamOverlay(Control parent)
        {
            BackColor = Color.White;
            this.parent = parent;
            DoubleBuffered = true;
            Size = parent.Size;

            Controls.Add(PanelMain = new _BRIVODOR.View.Controls.Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new System.Drawing.Size(parent.Size.Width, parent.Size.Height), new Point(0, 0), Color.Transparent));
            // The two 150-pixel buttons sit side by side at the bottom right, snapshot at Width -
            // 330 and close at Width - 170, with 10 pixels between them.
            PanelMain.Controls.Add(ButtonSnapShot = new _BRIVODOR.View.Controls.Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(Size.Width - 330, Size.Height - 50), Color.White, Program.language.ButtonTakeSnapshotText, ButtonSnapShot_Click));
            PanelMain.Controls.Add(ButtonCancel = new _BRIVODOR.View.Controls.Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(Size.Width - 170, Size.Height - 50), Color.White, Program.language.ButtonCloseText, ButtonCancel_Click));
            PanelMain.Controls.Add(PanelBorder = new _BRIVODOR.View.Controls.Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(Size.Width - 40, Size.Height - 80), new Point(20, 20), Color.White));

            //Create the image to show de preview within
            PictureBoxImage = new PictureBox();
            // The picture box is 40 pixels narrower than its border panel and starts 20 pixels in,
            // which leaves a 20-pixel border on each side.
            PictureBoxImage.Size = new Size(Size.Width - 80, Size.Height - 82);
            PictureBoxImage.Location = new Point(20, 1);
            PictureBoxImage.SizeMode = PictureBoxSizeMode.Zoom;
            PictureBoxImage.BackColor = Color.White;
            PanelBorder.Controls.Add(PictureBoxImage);

            PanelMain.SetBackColor(Color.White);
            ButtonSnapShot.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            ButtonCancel.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            PanelBorder.SetBackColor(ColorTranslator.FromHtml("#3D5266"));

            // Creates the handles before any frame arrives, so frames can be handed to the UI
            // thread.
            CreateControl();
            parent.Controls.Add(this);
            this.BringToFront();

            if (videoSource != null && videoSource.IsRunning) videoSource.SignalToStop();
            videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            // With no device, capture never starts: the picture box stays empty, and a snapshot
            // adds nothing but still closes the overlay and saves.
            if (videoDevices.Count > 0)
            {
                try
                {

                    videoSource = new VideoCaptureDevice(videoDevices[0].MonikerString);
                    videoSource.NewFrame += new NewFrameEventHandler(video_NewFrame);
                    // These are requested values. Errors from creating or starting the device are
                    // swallowed and leave the preview blank.
                    videoSource.DesiredFrameRate = 30;
                    videoSource.DesiredFrameSize = new Size(640, 320);
                    videoSource.Start();
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs on the capture thread. The frame belongs to AForge and is reused, so a clone is
        /// shown and the original is disposed after the call. The clone is handed to the UI thread,
        /// which owns the picture box, and replaces the frame shown before, which is disposed.
        /// </summary>
        private void video_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            using (System.Drawing.Image img = (System.Drawing.Image)eventArgs.Frame)
            {
                System.Drawing.Image frame = (System.Drawing.Image)eventArgs.Frame.Clone();
                PictureBoxImage.BeginInvoke(new Action(() =>
                {
                    System.Drawing.Image previous = PictureBoxImage.Image;
                    PictureBoxImage.Image = frame;
                    if (previous != null) previous.Dispose();
                }));
            }
        }
        
        private void ButtonSnapShot_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();
            try {
                if (PictureBoxImage.Image != null)
                {
                    // The shown image is cloned because the picture box disposes it when the next
                    // frame replaces it. The copy is resized to the primary screen's bounds and
                    // wrapped in a new diary object with a fresh GUID. The parent is treated as
                    // DiaryCommonDeskspace unless its type is exactly DiaryScreen, and its
                    // handlers for removing the text editor and showing images fullscreen are
                    // wired to the new control.
                    if (parent.GetType() == typeof(DiaryScreen))
                    {
                        ((DiaryScreen)parent).AddDiaryControl(new DiaryImageControl(new Model.DiaryObject(System.Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "image", "", Program.ip.GetResizedImage((System.Drawing.Image)PictureBoxImage.Image.Clone(), new Size(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height), false, false)), new EventHandler(((DiaryScreen)parent).RemoveTextEditor), new EventHandler(((DiaryScreen)parent).ShowImageFullscreen)));
                    } else {
                        ((DiaryCommonDeskspace)parent).AddDiaryControl(new DiaryImageControl(new Model.DiaryObject(System.Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "image", "", Program.ip.GetResizedImage((System.Drawing.Image)PictureBoxImage.Image.Clone(), new Size(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height), false, false)), new EventHandler(((DiaryCommonDeskspace)parent).RemoveTextEditor), new EventHandler(((DiaryCommonDeskspace)parent).ShowImageFullscreen)));
                    }
                }
            }catch(Exception ex){}
            // SignalToStop asks the capture thread to end without waiting for it; the field is
            // cleared only when the device was running.
            if (videoSource != null)
            {
                if (videoSource.IsRunning)
                {
                    videoSource.SignalToStop();
                    videoSource = null;
                }
            }
            // The overlay is removed before save(true) runs on the parent, so the save sees the
            // new image control and no overlay.
            parent.Controls.Remove(this);
            if (parent.GetType() == typeof(DiaryScreen))
            {
                ((DiaryScreen)parent).save(true);
            }
            else
            {
                ((DiaryCommonDeskspace)parent).save(true);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();
            // This is the same stop sequence as the snapshot path, but nothing is added and the
            // parent is not saved.
            if (videoSource != null)
            {
                if (videoSource.IsRunning)
                {
                    videoSource.SignalToStop();
                    videoSource = null;
                }
            }
            parent.Controls.Remove(this);
        }
    }
}
