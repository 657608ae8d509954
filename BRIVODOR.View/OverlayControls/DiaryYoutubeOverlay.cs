/*
 * Full-size overlay that passes the text box's text to Program.yp.Search, shows each returned
 * Video as a thumbnail tile in a scrolling grid, plays a clicked one in an embedded browser and
 * adds it to the host control. The constructor sizes the overlay to the parent, builds every child
 * control and puts the overlay on top of the parent. A tile click stores its Video and image in
 * currentvideo and currentimage. The add button needs both to be set, hands a new image control to
 * the parent and saves. The close button disposes the browser and removes the overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Windows.Forms.DataVisualization.Charting;
using _BRIVODOR.Controller;
using _BRIVODOR.Model;
using _BRIVODOR.View.Controls;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.View.Screens;
using Google.YouTube;
using System.Net;
using System.IO;
using System.Drawing;

namespace _BRIVODOR.View.OverlayControls
{
    public class DiaryYoutubeOverlay : System.Windows.Forms.Control
    {
        /// <summary>
        /// The parent's size is read once here, so the overlay does not follow later resizes of the
        /// parent; the reference is kept so the chosen video can be added to the parent later.
        /// </summary>
        public DiaryYoutubeOverlay(Control parent) : base()
        {
            this.BackColor = System.Drawing.Color.White;
            this.parent = parent;
            DoubleBuffered = true;

            this.Size = parent.Size;

            this.Controls.Add(PanelOverlay = new Controls.Panel(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Gray, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(this.Size.Width, this.Size.Height), new Point(0, 0), Color.Transparent));
            PanelOverlay.Controls.Add(this.YoutubeTextBox = new Controls.TextBox(true, new System.Drawing.Size(this.Size.Width - 320, 26), new System.Drawing.Point(30, 22), System.Windows.Forms.BorderStyle.None));
            this.YoutubeTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.YoutubeTextBox_KeyDown);
            this.YoutubeTextBox.Font = new System.Drawing.Font("Arial", 16, System.Drawing.FontStyle.Regular);
            // Added after the text box, this panel frames it: ten pixels further left, two higher
            // and four taller than the 26-high box.
            PanelOverlay.Controls.Add(YoutubeTextBoxBorders = new _BRIVODOR.View.Controls.Panel(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Manual, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(this.Size.Width - 200, 30), new System.Drawing.Point(20, 20), Color.White));
            // The browse and close buttons both sit 170 from the right edge; the add-video button
            // sits 160 further left, next to close.
            PanelOverlay.Controls.Add(YoutubeBrowseButton = new Controls.Button(Program.buttonTheme, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(150, 30), new System.Drawing.Point(this.Size.Width - 170, 20), Color.White, Program.language.ButtonGoText, new System.EventHandler(this.YoutubeBrowseButton_Click)));
            PanelOverlay.Controls.Add(YoutubeCancelButton = new Controls.Button(Program.buttonTheme, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(150, 30), new System.Drawing.Point(PanelOverlay.Size.Width - 170, PanelOverlay.Size.Height - 50), Color.White, Program.language.ButtonCloseText, new System.EventHandler(this.CancelYoutubeButton_Click)));
            PanelOverlay.Controls.Add(YoutubeEditButton = new Controls.Button(Program.buttonTheme, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(150, 30), new System.Drawing.Point(PanelOverlay.Size.Width - 330, PanelOverlay.Size.Height - 50), Color.White, Program.language.ButtonAddVideoText, new System.EventHandler(this.YoutubeEditButton_Click)));

            this.youtubecontainer = new System.Windows.Forms.Panel();
            // Column layout worked through for a parent 1000 wide: width is 660, modulus is 650 %
            // 150 = 50 and bordercontainerwidth is 660 - 130 - 50 = 480. The scroll panel is
            // therefore 470 wide and the player border 1000 - 55 - 480 = 465.
            int width = PanelOverlay.Size.Width - 340;
            int modulus = (width - 10) % 150;
            int elements = (width - 10 - modulus) / 150;
            int bordercontainerwidth = width - 130 - modulus;
            // AddYoutubeItem derives its column count from this width, so changing it changes the
            // grid.
            this.youtubecontainer.Size = new System.Drawing.Size(bordercontainerwidth - 10, this.Size.Height - 175);
            this.youtubecontainer.AutoScroll = true;
            this.youtubecontainer.Location = new System.Drawing.Point(10, 40);

            // The results border ends at bordercontainerwidth + 25 and the player border starts at
            // bordercontainerwidth + 35, leaving a ten-pixel gap; the player border ends 20 short
            // of the right edge.
            PanelOverlay.Controls.Add(YoutubeBrowserBorders = new _BRIVODOR.View.Controls.Panel(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Manual, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(bordercontainerwidth + 5, Size.Height - 125), new System.Drawing.Point(20, 65), Color.White));
            PanelOverlay.Controls.Add(YoutubePlayerBorder = new _BRIVODOR.View.Controls.Panel(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Manual, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(this.Size.Width - 55 - bordercontainerwidth, Size.Height - 125), new System.Drawing.Point(bordercontainerwidth + 35, 65), Color.White));

            YoutubeBrowserBorders.Controls.Add(YoutubeBrowserLabel = new Controls.Label(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Gray, _BRIVODOR.View.Controls.BaseControl.ControlBorder.Top, new System.Drawing.Size(YoutubeBrowserBorders.Width, 30), new System.Drawing.Point(0, 0), Color.White, _BRIVODOR.View.Controls.BaseControl.ControlTextAlign.Left, Program.language.LabelSearchResultsText, this.BackColor));
            YoutubePlayerBorder.Controls.Add(YoutubePlayerLabel = new Controls.Label(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Gray, _BRIVODOR.View.Controls.BaseControl.ControlBorder.Top, new System.Drawing.Size(YoutubePlayerBorder.Width, 30), new System.Drawing.Point(0, 0), Color.White, _BRIVODOR.View.Controls.BaseControl.ControlTextAlign.Left, Program.language.LabelVideoText, this.BackColor));

            this.youtubebrowser = new System.Windows.Forms.WebBrowser();
            this.youtubebrowser.AllowWebBrowserDrop = false;
            this.youtubebrowser.ScrollBarsEnabled = false;
            this.youtubebrowser.Location = new System.Drawing.Point(5, 28);
            // Keeps a 3:2 shape with the integer division done first: a 465-wide border gives a
            // 445-wide browser and 445 / 3 * 2 = 296 high.
            int heightyoutubebrowser = (YoutubePlayerBorder.Width - 20) / 3 * 2;
            this.youtubebrowser.Size = new System.Drawing.Size(YoutubePlayerBorder.Width - 20, heightyoutubebrowser);
            YoutubePlayerBorder.Controls.Add(this.youtubebrowser);
            // Keeps the header above the browser, which starts at y 28 and so overlaps the 30-high
            // label by two pixels.
            YoutubePlayerLabel.BringToFront();

            this.descriptionlabel = new System.Windows.Forms.Label();
            this.descriptionlabel.Size = new System.Drawing.Size(YoutubePlayerBorder.Width - 20, this.Size.Height - 475);
            // Starts seven pixels below the browser's bottom edge (28 + height); its own height is
            // the overlay height minus 475.
            this.descriptionlabel.Location = new System.Drawing.Point(10, heightyoutubebrowser + 35);
            YoutubePlayerBorder.Controls.Add(this.descriptionlabel);

            // Placed at y 40 inside the border, just under the 30-high results label.
            YoutubeBrowserBorders.Controls.Add(this.youtubecontainer);

            // Every themed part gets the same colour here, after construction, rather than through
            // the colour arguments passed to the constructors; only the overlay panel is set to
            // white.
            this.YoutubeTextBoxBorders.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.YoutubeBrowseButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.PanelOverlay.SetBackColor(System.Drawing.Color.White);
            this.YoutubeBrowserBorders.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.YoutubePlayerBorder.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.YoutubeCancelButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.YoutubePlayerLabel.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.YoutubeBrowserLabel.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.YoutubeEditButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));

            // Added last and brought to the front, so the overlay covers everything else on the
            // parent.
            parent.Controls.Add(this);

            this.BringToFront();
        }

        private void YoutubeBrowseButton_Click(object sender, EventArgs e)
        {
            // The old tiles are disposed; their images stay, as the chosen one may still be added.
            youtubecontrols.ForEach(c => c.Dispose());
            // The list must be emptied as well, because its Count gives the next tile's grid cell;
            // a new search therefore starts again in the top-left cell.
            youtubecontrols.Clear();
            youtubecontainer.Controls.Clear();

            var overzicht = Program.yp.Search(YoutubeTextBox.Text, 50);

            // A result whose thumbnail fails to download is left out, and the rest still come.
            foreach (Video entry in overzicht.Entries)
            {
                // A failed entry is not counted, because AddYoutubeItem adds to youtubecontrols
                // only after the image has loaded, so the next tile takes the same cell and no gap
                // appears.
                try { AddYoutubeItem(entry); }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Builds one 140x140 tile: picks the next free grid cell, downloads the first thumbnail
        /// synchronously, and registers the tile only once its image is set.
        /// </summary>
        private void AddYoutubeItem(Video entry)
        {
            DiaryPictureBox item = new DiaryPictureBox();
            item.Click += new EventHandler(itemthumbnail_Click);
            // The Tag keeps the Video so that itemthumbnail_Click can read it back.
            item.Tag = entry;

            // Column count: the 470-wide scroll panel from the constructor example gives 450, and
            // 450 % 150 = 0, so there are three 150-pixel columns.
            int width = youtubecontainer.Width - 20;
            int modulus = width % 150;
            int elements = (width - modulus) / 150;

            // Cells fill row by row. With three columns the fifth tile (Count 4) gets column 1 and
            // row 1, so its location is (150, 150); each 140-wide tile leaves a ten-pixel gap.
            int column = youtubecontrols.Count%elements;
            int row = (youtubecontrols.Count-column)/elements;

            item.Location = new Point(150 * (youtubecontrols.Count % elements), row*150);
            item.BringToFront();
            item.Size = new System.Drawing.Size(140, 140);

            // Only the first thumbnail is used. The request blocks the UI thread until the image
            // arrives, and any failure is thrown to the caller's catch.
            WebRequest request = WebRequest.Create(entry.Thumbnails[0].Url);
            
            using (WebResponse response = request.GetResponse())
            {
                using (Stream stream = response.GetResponseStream())
                {
                    // The image set here is read back on click and later becomes the picture of an
                    // added video.
                    item.Image = Program.ip.GetBlackenedResizedImage(Image.FromStream(stream),new System.Drawing.Size(140,140),true,true,0);
                }
            }
            // The list and the container grow together, so the list's Count always matches the
            // number of tiles shown.
            youtubecontrols.Add(item);
            youtubecontainer.Controls.Add(item);
        }
        
        /// <summary>
        /// Makes the clicked tile the current selection: stores its Video and image, shows the
        /// title and description, and loads the player. Clicking another tile replaces both values.
        /// </summary>
        void itemthumbnail_Click(object sender, EventArgs e)
        {
            Video video = (Video)((Control)sender).Tag;
            currentimage = ((DiaryPictureBox)sender).Image;
            currentvideo = video;

            // The header is rebuilt rather than updated, because its text comes through the
            // constructor; the old label is removed and disposed first so that only one header
            // exists.
            YoutubePlayerBorder.Controls.Remove(YoutubePlayerLabel);
            YoutubePlayerLabel.Dispose();
            YoutubePlayerBorder.Controls.Add(YoutubePlayerLabel = new Controls.Label(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Gray, _BRIVODOR.View.Controls.BaseControl.ControlBorder.Top, new System.Drawing.Size(YoutubePlayerBorder.Width, 30), new System.Drawing.Point(0, 0), Color.White, _BRIVODOR.View.Controls.BaseControl.ControlTextAlign.Left, video.Title, this.BackColor));
            YoutubePlayerLabel.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            // Keeps the new header above the browser, as the constructor does for the first one.
            YoutubePlayerLabel.BringToFront();

            this.descriptionlabel.Text = video.Description;
            // Loads a small page holding an embed frame for the video id. The frame is ten pixels
            // narrower than the browser and keeps the same 3:2 height; a 445-wide browser gives
            // 435 by 296.
            this.youtubebrowser.DocumentText = ("<div style=\"margin:0px; padding:0px;\"><iframe class=\"youtube-player\" type=\"text/html\" width=\"" + (youtubebrowser.Width - 10).ToString() + "\" height=\"" + (youtubebrowser.Width / 3 * 2).ToString() + "\" src=\"http://www.youtube.com/embed/" + video.VideoId + "?controls=1\" frameborder=\"0\"></iframe></div>");
        }

        /// <summary>
        /// Both are set together, only in itemthumbnail_Click, and never cleared, so after one
        /// click the add button keeps working for that video even after a new search.
        /// </summary>
        private Google.YouTube.Video currentvideo = null;
        private System.Drawing.Image currentimage = null;

        /// <summary>
        /// Adds the selected video to the parent as an image control and saves; with no selection
        /// only the failure message is shown.
        /// </summary>
        private void YoutubeEditButton_Click(object sender, EventArgs e)
        {
            // The new DiaryObject gets a fresh GUID string, the text youtube, the video id and the
            // selected thumbnail resized to the primary screen's bounds. Each host wires its own
            // RemoveTextEditor and ShowYoutubeFullscreen handlers to it.
            if (currentvideo != null && currentimage != null)
            {
                // The type test is exact: a DiaryScreen takes the first branch, and any other
                // parent, a DiaryScreen subclass included, is cast to DiaryCommonDeskspace.
                if (parent.GetType() == typeof(_BRIVODOR.View.Screens.DiaryScreen))
                {
                    ((DiaryScreen)parent).AddDiaryControl(new DiaryImageControl(new DiaryObject(Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "youtube", currentvideo.VideoId, Program.ip.GetResizedImage(currentimage, new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), false, false)), new EventHandler(((DiaryScreen)parent).RemoveTextEditor), new EventHandler(((DiaryScreen)parent).ShowYoutubeFullscreen)));
                }
                else
                {
                    ((DiaryCommonDeskspace)parent).AddDiaryControl(new DiaryImageControl(new DiaryObject(Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "youtube", currentvideo.VideoId, Program.ip.GetResizedImage(currentimage, new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), false, false)), new EventHandler(((DiaryCommonDeskspace)parent).RemoveTextEditor), new EventHandler(((DiaryCommonDeskspace)parent).ShowYoutubeFullscreen)));
                }

                // Saved right after the add, with true, using the same exact-type split as above.
                if (parent.GetType() == typeof(_BRIVODOR.View.Screens.DiaryScreen))
                {
                    ((DiaryScreen)parent).save(true);
                }
                else
                {
                    ((DiaryCommonDeskspace)parent).save(true);
                }
                // Shown only after the add and the save have both returned.
                MessageBox.Show(Program.language.LabelAddYtVideoSuccessText, Program.language.LabelTitleAddYtVideoSuccessText, MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show(Program.language.LabelAddYtVideoFailText, Program.language.LabelTitleAddYtVideoFailText, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Return is marked SuppressKeyPress so the key never reaches the box; a search runs only
        /// from the browse button.
        /// </summary>
        private void YoutubeTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Closing leaves the parent as it is; any video added earlier was already saved by the add
        /// button.
        /// </summary>
        private void CancelYoutubeButton_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();
            // The browser is disposed before the overlay is removed, so that the embedded player
            // stops. Then the overlay goes with the rest of its controls; the thumbnail images
            // stay, as an added video's image is made from the chosen one.
            youtubebrowser.Dispose();
            parent.Controls.Remove(this);
            this.Dispose();
        }

        /// <summary>
        /// The control the overlay covers, fixed in the constructor; it receives the overlay as a
        /// child and, on add, the new video control.
        /// </summary>
        private Control parent;
        private Controls.Panel PanelOverlay;
        private Controls.Panel YoutubeTextBoxBorders;
        private Controls.Panel YoutubeBrowserBorders;
        private Controls.Panel YoutubePlayerBorder;
        private Controls.Button YoutubeBrowseButton;
        private Controls.Button YoutubeCancelButton;
        private Controls.Button YoutubeEditButton;
        private Controls.Label YoutubePlayerLabel;
        private Controls.Label YoutubeBrowserLabel;
        private System.Windows.Forms.Label descriptionlabel;
        /// <summary>
        /// Tiles of the current search in grid order; its Count decides where AddYoutubeItem places
        /// the next one.
        /// </summary>
        private List<Control> youtubecontrols = new List<Control>();
        /// <summary>
        /// Scroll panel for the tiles, with AutoScroll set in the constructor so that rows beyond
        /// its height can be scrolled to.
        /// </summary>
        private System.Windows.Forms.Panel youtubecontainer;
        private System.Windows.Forms.WebBrowser youtubebrowser;
        private Controls.TextBox YoutubeTextBox;
    }
}
