/*
 * Plays a YouTube video for the parent's current diary object inside an overlay. A browser in a
 * bordered box shows an embed page whose address ends with that object's Comment, and a close
 * button disposes the browser and the overlay. The parent must be a DiaryScreen or a
 * DiaryCommonDeskspace; with any other type, the cast throws out of the constructor.
 */
using System.Windows.Forms;
using _BRIVODOR.View.Screens;
using _BRIVODOR.View.Controls;
using System.Drawing;
using System;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.Controller;

namespace _BRIVODOR.View.OverlayControls
{
    public class DiaryYoutubeViewOverlay : Control
    {
        private Control parent;
        private _BRIVODOR.View.Controls.Panel YoutubeFullscreenOverlay;
        private WebBrowser YoutubeWebBrowser = new WebBrowser();
        private _BRIVODOR.View.Controls.Button YoutubeCancelButton;
        private _BRIVODOR.View.Controls.Panel YoutubeWebsiteBoxBorders;

        public DiaryYoutubeViewOverlay(Control parent)
        {
            BackColor = Color.White;
            this.parent = parent;
            DoubleBuffered = true;
            Size = parent.Size;

            Controls.Add(YoutubeFullscreenOverlay = new _BRIVODOR.View.Controls.Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new System.Drawing.Size(Size.Width, Size.Height), new Point(0, 0), Color.Transparent));
            YoutubeFullscreenOverlay.Controls.Add(YoutubeCancelButton = new _BRIVODOR.View.Controls.Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(YoutubeFullscreenOverlay.Size.Width - 170, YoutubeFullscreenOverlay.Size.Height - 50), Color.White, Program.language.ButtonCloseText, YoutubeFullscreenCancelButton_Click));
            YoutubeWebBrowser.Size = new Size(Size.Width - 80, Size.Height - 52);
            YoutubeWebBrowser.Location = new Point(15, 15);
            YoutubeWebBrowser.BackColor = Color.White;
            YoutubeWebBrowser.AllowWebBrowserDrop = false;
            YoutubeWebBrowser.ScrollBarsEnabled = false;
            YoutubeFullscreenOverlay.Controls.Add(YoutubeWebsiteBoxBorders = new _BRIVODOR.View.Controls.Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(Size.Width - 40, Size.Height - 80), new Point(20, 20), Color.Black));
            YoutubeWebsiteBoxBorders.Controls.Add(YoutubeWebBrowser);

            if (parent.GetType() == typeof(DiaryScreen))
            {
                SetYoutubeVideo(((DiaryScreen)parent).CurrentDiaryObject.GetDiaryObject().Comment);
            }
            else
            {
                SetYoutubeVideo(((DiaryCommonDeskspace)parent).CurrentDiaryObject.GetDiaryObject().Comment);
            }


            // Colors are applied once the children exist, and the overlay attaches to the parent
            // last, after the page has been assigned.
            YoutubeWebsiteBoxBorders.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            YoutubeCancelButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            parent.Controls.Add(this);
            this.BringToFront();
        }

        private void SetYoutubeVideo(string link)
        {
            // The iframe is 20 pixels wider and 10 shorter than the browser, and the negative
            // margins shift it up 20 and left 15, so a 900 by 500 browser gets a 920 by 490 frame
            // starting above and left of the visible area. The link is HTML-encoded so that quotes
            // in it do not end the src attribute early; controls=1 asks for the player controls.
            YoutubeWebBrowser.DocumentText = "<html><body style='background-color:black'><div style=\"margin:-20px 0 0 -15px; padding:0px;\"><iframe class=\"youtube-player\" type=\"text/html\" width=\"" + (YoutubeWebBrowser.Width+20).ToString() + "\" height=\"" + (YoutubeWebBrowser.Height-10).ToString() + "\" src=\"http://www.youtube.com/embed/" + System.Net.WebUtility.HtmlEncode(link) + "?controls=1\" frameborder=\"0\"></iframe></div></body></html>";
        }

        void YoutubeFullscreenCancelButton_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();
            // Disposing the browser ends playback before the overlay is removed; then the overlay
            // goes with the rest of its controls.
            YoutubeWebBrowser.Dispose();
            parent.Controls.Remove(this);
            this.Dispose();
        }
    }
}
