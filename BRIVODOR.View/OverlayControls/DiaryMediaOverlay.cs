/*
 * Shows a diary media file in a white overlay the size of its parent. An outer panel holds a close
 * button at the bottom right and a bordered box that a Windows Media Player control fills. The
 * file path is the configured save path followed by the Link of the parent's current diary object,
 * read through DiaryScreen or otherwise through DiaryCommonDeskspace. The overlay adds itself to
 * the parent and comes to the front; closing stops and disposes the player and detaches the
 * overlay.
 */
using System;
using System.Windows.Forms;
using _BRIVODOR.View.Screens;
using _BRIVODOR.View.Controls;
using System.Drawing;
using System.Threading;
using AxWMPLib;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.Controller;
using System.Resources;

namespace _BRIVODOR.View.OverlayControls
{
    public class DiaryMediaOverlay : Control
    {
        private Control parent;
        private _BRIVODOR.View.Controls.Panel ImageFullscreenOverlay;
        private AxWindowsMediaPlayer wmPlayer;
        private _BRIVODOR.View.Controls.Button ImageFullscreenCancelButton;
        private _BRIVODOR.View.Controls.Panel ImageFullscreenMediaBoxBorders;

        public DiaryMediaOverlay(Control parent)
        {
            this.BackColor = Color.White;
            this.parent = parent;
            this.DoubleBuffered = true;
            this.Size = parent.Size;
            CreateControl();

            Controls.Add(ImageFullscreenOverlay = new _BRIVODOR.View.Controls.Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new System.Drawing.Size(Size.Width, Size.Height), new Point(0, 0), Color.Transparent));
            ImageFullscreenOverlay.Controls.Add(ImageFullscreenCancelButton = new _BRIVODOR.View.Controls.Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(ImageFullscreenOverlay.Size.Width - 170, ImageFullscreenOverlay.Size.Height - 50), Color.White, Program.language.ButtonCloseText, ImageFullscreenCancelButton_Click));

            ImageFullscreenOverlay.Controls.Add(ImageFullscreenMediaBoxBorders = new _BRIVODOR.View.Controls.Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(Size.Width - 80, Size.Height - 100), new Point(40, 40), Color.White));

            // Any failure here, including a parent of neither type, is swallowed. The overlay then
            // stays open with an empty box, and wmPlayer stays null if the cast failed before
            // AddMediaPlayer ran.
            try
            {
                if (parent.GetType() == typeof(DiaryScreen))
                {
                    AddMediaPlayer( Program.config.SavePath + ((DiaryScreen)parent).CurrentDiaryObject.GetDiaryObject().Link);
                }
                else
                {
                    AddMediaPlayer(Program.config.SavePath + ((DiaryCommonDeskspace)parent).CurrentDiaryObject.GetDiaryObject().Link);
                }
            }
            catch (Exception) {
            }


            ImageFullscreenCancelButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            parent.Controls.Add(this);
            this.BringToFront();
        }

        private void AddMediaPlayer(string url){
            try
            {
                this.wmPlayer = new AxWindowsMediaPlayer();
                ((System.ComponentModel.ISupportInitialize)(this.wmPlayer)).BeginInit();
                this.wmPlayer.Name = "wmPlayer";
                this.wmPlayer.Enabled = true;
                this.wmPlayer.Dock = DockStyle.Fill;
                ImageFullscreenMediaBoxBorders.Controls.Add(this.wmPlayer);
                ((System.ComponentModel.ISupportInitialize)(this.wmPlayer)).EndInit();
                wmPlayer.uiMode = "mini";
                // With autoStart off, loading the URL does not begin playback; playback is started
                // from the mini controls.
                wmPlayer.settings.autoStart = false;

                // A failure on this thread is dropped like the others here, rather than ending
                // the process.
                ThreadStart mediaThreadRef = delegate { try { wmPlayer.URL = url; } catch { } };
                // A background thread lets the constructor return without waiting for the URL to
                // be set, and it does not keep the process alive on exit.
                Thread mediaThread = new Thread(mediaThreadRef);
                mediaThread.IsBackground = true;
                mediaThread.Start();
            }catch{}
        }

        void ImageFullscreenCancelButton_Click(object sender, EventArgs e)
        {
            // wmPlayer is null if AddMediaPlayer failed before creating it; then there is nothing
            // to stop.
            if (this.wmPlayer != null)
            {
                this.wmPlayer.Ctlcontrols.stop();
                this.wmPlayer.Dispose();
            }
            // Layout is suspended around the removal so the parent lays out only once.
            parent.SuspendLayout();
            parent.Controls.Remove(this);
            parent.ResumeLayout();
        }
    }
}
