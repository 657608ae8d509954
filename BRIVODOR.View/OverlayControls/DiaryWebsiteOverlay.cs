/*
 * Shows a full-size layer over a diary view with a web browser, an address box and three buttons,
 * and turns a screen capture of the browser into a new diary image. Typing an address and pressing
 * Go or Return navigates the browser. Take Snapshot copies the browser's on-screen pixels into a
 * bitmap, adds it to the parent as an "image" item, then removes the overlay, saves the parent and
 * disposes itself. Close tears the overlay down the same way, but adds nothing and does not save.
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
using System.Drawing;

namespace _BRIVODOR.View.OverlayControls
{
    /// <summary>
    /// Full-size overlay with a web browser whose visible area can be captured into the parent
    /// diary as an image. The parent must be a DiaryScreen or a DiaryCommonDeskspace.
    /// </summary>
    public class DiaryWebsiteOverlay : System.Windows.Forms.Control
    {
        /// <summary>
        /// The size is copied from the parent once, so a later resize of the parent is not
        /// followed. The last steps attach the overlay to the parent and raise it, so constructing
        /// it is enough to show it.
        /// </summary>
        public DiaryWebsiteOverlay(Control parent)
            : base()
        {
            this.BackColor = System.Drawing.Color.White;
            this.parent = parent;
            DoubleBuffered = true;

            this.Size = parent.Size;

            // The panel fills the whole overlay, and every other position below is derived from
            // its size or the overlay's size.
            this.Controls.Add(PanelOverlay = new Controls.Panel(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Gray, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(this.Size.Width, this.Size.Height), new Point(0, 0), Color.Transparent));
            // The browser is created together with its field, so it can be sized here before the
            // other controls are built.
            EditWebsiteBrowser.Size = new System.Drawing.Size(PanelOverlay.Size.Width - 60, PanelOverlay.Size.Height - 142);
            // The browser is 60 pixels narrower and 142 shorter than the panel, placed at (30,
            // 71). Inside the border panel at (20, 65), which is 40 narrower and 125 shorter, this
            // leaves 10 pixels on each side, 6 at the top and 11 at the bottom. It is added before
            // the border panel, so WinForms keeps it in front of that panel.
            EditWebsiteBrowser.Location = new Point(30, 71);
            EditWebsiteBrowser.ScriptErrorsSuppressed = true;
            EditWebsiteBrowser.Url = new Uri("http://maps.google.com");
            PanelOverlay.Controls.Add(EditWebsiteBrowser);
            // The text box ends at W - 290 and its border at W - 180, and the Go button starts at
            // W - 170. This leaves a 10-pixel gap before the button, whose right edge is at W -
            // 20.
            PanelOverlay.Controls.Add(this.WebsiteTextBox = new Controls.TextBox(true, new System.Drawing.Size(this.Size.Width - 320, 26), new System.Drawing.Point(30, 22), System.Windows.Forms.BorderStyle.None));
            this.WebsiteTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WebsiteTextBox_KeyDown);
            this.WebsiteTextBox.Font = new System.Drawing.Font("Arial", 16, System.Drawing.FontStyle.Regular);
            PanelOverlay.Controls.Add(EditWebsiteTextBoxBorders = new _BRIVODOR.View.Controls.Panel(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Manual, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(this.Size.Width - 200, 30), new System.Drawing.Point(20, 20), Color.White));
            PanelOverlay.Controls.Add(WebsiteBrowseButton = new Controls.Button(Program.buttonTheme, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(150, 30), new System.Drawing.Point(this.Size.Width - 170, 20), Color.White, Program.language.ButtonGoText, new System.EventHandler(this.WebsiteBrowseButton_Click)));
            PanelOverlay.Controls.Add(EditWebsiteBrowserBorders = new _BRIVODOR.View.Controls.Panel(_BRIVODOR.View.Controls.BaseControl.ControlTheme.Manual, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(PanelOverlay.Size.Width - 40, Size.Height - 125), new System.Drawing.Point(20, 65), Color.White));
            // Close sits in the bottom-right corner. Take Snapshot is placed 160 pixels to its
            // left, so the two 150-pixel buttons are 10 pixels apart.
            PanelOverlay.Controls.Add(EditWebsiteCancelButton = new Controls.Button(Program.buttonTheme, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(150, 30), new System.Drawing.Point(PanelOverlay.Size.Width - 170, PanelOverlay.Size.Height - 50), Color.White, Program.language.ButtonCloseText, new System.EventHandler(this.CancelWebsiteButton_Click)));
            PanelOverlay.Controls.Add(EditWebsiteEditButton = new Controls.Button(Program.buttonTheme, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new System.Drawing.Size(150, 30), new System.Drawing.Point(PanelOverlay.Size.Width - 330, PanelOverlay.Size.Height - 50), Color.White, Program.language.ButtonTakeSnapshotText, new System.EventHandler(this.EditWebsiteEditButton_Click)));

            this.EditWebsiteTextBoxBorders.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.WebsiteBrowseButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.PanelOverlay.SetBackColor(System.Drawing.Color.White);
            this.EditWebsiteBrowserBorders.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.EditWebsiteCancelButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.EditWebsiteEditButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));

            parent.Controls.Add(this);

            this.BringToFront();
        }

        private void WebsiteBrowseButton_Click(object sender, EventArgs e)
        {
            // The text is passed to Navigate unchanged. The browser decides how to treat input
            // that is not a full address.
            EditWebsiteBrowser.Navigate(WebsiteTextBox.Text);
        }

        /// <summary>
        /// Captures the pixels currently on screen, so anything covering the browser ends up in the
        /// image. The browser must be visible and not scrolled off.
        /// </summary>
        private void EditWebsiteEditButton_Click(object sender, EventArgs e)
        {
            // The bitmap matches the browser's size, and the copy below writes to its origin, so
            // one copy fills it completely.
            using (Bitmap bitmap = new Bitmap(EditWebsiteBrowser.Size.Width, EditWebsiteBrowser.Size.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    // The screen position of the browser is needed because CopyFromScreen reads
                    // screen coordinates.
                    Point loc = Program.LocationOnClient(EditWebsiteBrowser);
                    graphics.CopyFromScreen(loc.X, loc.Y, 0, 0, new Size(EditWebsiteBrowser.Size.Width, EditWebsiteBrowser.Size.Height));

                    // The check uses the exact runtime type. Any parent that is not exactly a
                    // DiaryScreen goes to the DiaryCommonDeskspace cast. The new item gets a fresh
                    // GUID string, the fixed numbers 0, 0, 150, 150, 0, the kind "image" and an
                    // empty string. Its picture is the capture resized against the primary
                    // screen's bounds, and the parent's own handlers are wired for removal and
                    // full-screen view.
                    if (parent.GetType() == typeof(_BRIVODOR.View.Screens.DiaryScreen))
                    {
                        ((DiaryScreen)parent).AddDiaryControl(new DiaryImageControl(new DiaryObject(Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "image", "", Program.ip.GetResizedImage(bitmap, new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), false, false)), new EventHandler(((DiaryScreen)parent).RemoveTextEditor), new EventHandler(((DiaryScreen)parent).ShowImageFullscreen)));
                    }
                    else
                    {
                        ((DiaryCommonDeskspace)parent).AddDiaryControl(new DiaryImageControl(new DiaryObject(Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "image", "", Program.ip.GetResizedImage(bitmap, new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), false, false)), new EventHandler(((DiaryCommonDeskspace)parent).RemoveTextEditor), new EventHandler(((DiaryCommonDeskspace)parent).ShowImageFullscreen)));
                    }

                    // This is constructed before the overlay is removed, matching what the Close
                    // button does.
                    new DiaryLoadOverlay();
                }
            }
            // The overlay is removed before saving, so the save runs with the new item already in
            // place.
            parent.Controls.Remove(this);

            // The same exact-type dispatch chooses which save(true) to call. The new item was
            // already added above, so it is part of this save.
            if (parent.GetType() == typeof(_BRIVODOR.View.Screens.DiaryScreen))
            {
                ((DiaryScreen)parent).save(true);
            }
            else
            {
                ((DiaryCommonDeskspace)parent).save(true);
            }
            // Disposing after removal releases the browser and the other child controls together
            // with the overlay.
            this.Dispose();
        }

        private void WebsiteTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return navigates the same way as the Go button and is suppressed, so the box does
            // not beep.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                EditWebsiteBrowser.Navigate(WebsiteTextBox.Text);
            }
        }

        private void CancelWebsiteButton_Click(object sender, EventArgs e)
        {
            // Close takes the same steps as the end of a snapshot, but with no new item and no
            // save. Any page loaded in the browser is simply dropped.
            new DiaryLoadOverlay();
            parent.Controls.Remove(this);
            this.Dispose();
        }

        /// <summary>
        /// This is set once in the constructor. It is the target for attaching and removing the
        /// overlay, and its runtime type decides which diary class receives items and saves.
        /// </summary>
        private Control parent;

        private System.Windows.Forms.WebBrowser EditWebsiteBrowser = new System.Windows.Forms.WebBrowser();
        private Controls.Panel PanelOverlay;
        private Controls.TextBox WebsiteTextBox;
        private Controls.Panel EditWebsiteBrowserBorders;
        private Controls.Button WebsiteBrowseButton;
        private Controls.Button EditWebsiteCancelButton;
        private Controls.Button EditWebsiteEditButton;
        private Controls.Panel EditWebsiteTextBoxBorders;
    }
}
