using _BRIVODOR.Controller;
using static _BRIVODOR.Controller.ImageProcessor;
using _BRIVODOR.Model;
using _BRIVODOR.View.Controls;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.View.Screens;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using Panel = _BRIVODOR.View.Controls.Panel;
using Button = _BRIVODOR.View.Controls.Button;

namespace _BRIVODOR.View.OverlayControls
{
    /// <summary>
    /// The DiaryCommonDeskspace overlay control allows the user to view and modify the common deskspace.
    /// </summary>
    public class DiaryCommonDeskspace : Control
    {
        // Reference to the parent DiaryScreen screen.
        private DiaryScreen parent;

        #region Components

        // These are all Controls used to display the common deskspace on.
        private Panel CommonDeskSpaceOverlay;
        private Button CommonDeskSpaceCancelButton;
        private Panel CommonDeskSpaceBorders;
        private Button ButtonAfbeelding;
        private Button ButtonWebsite;
        private Button ButtonText;
        private Button ButtonWebcam;
        private Button ButtonMedia;
        private Button ButtonYoutube;
        private CheckBox DeleteCheckBox;
        private Panel DiaryControlsPanel;
        public System.Windows.Forms.Panel DragPanel;

        #endregion

        /// <summary>
        /// Reference to the DiaryContainer that is currently placed on fullscreen,
        /// can be youtube, image or media.
        /// </summary>
        public DiaryContainer CurrentDiaryObject;

        /// <summary>
        /// Constructor for the DiaryCommonDeskspace control, build up the actual control.
        /// </summary>
        /// <param name="parent">The DiaryScreen this overlay is placed on.</param>
        public DiaryCommonDeskspace(DiaryScreen parent)
        {
            this.BackColor = Color.White;
            this.parent = parent;
            this.DoubleBuffered = true;
            this.Size = parent.Size;

            CommonDeskSpaceOverlay = new Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(this.Size.Width, this.Size.Height), new Point(0, 0), Color.Transparent);
            Controls.Add(CommonDeskSpaceOverlay);

            CommonDeskSpaceCancelButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(CommonDeskSpaceOverlay.Size.Width - 170, CommonDeskSpaceOverlay.Size.Height - 50), Color.White, Program.language.ButtonCloseText, new EventHandler(CommonDeskspaceCancelButton_Click));
            CommonDeskSpaceOverlay.Controls.Add(CommonDeskSpaceCancelButton);

            CommonDeskSpaceBorders = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(this.Size.Width - 40, this.Size.Height - 80), new Point(20, 20), Color.White);
            CommonDeskSpaceOverlay.Controls.Add(CommonDeskSpaceBorders);

            CommonDeskSpaceBorders.SetBackColor(Program.diarybackscreencolor);
            CommonDeskSpaceCancelButton.SetBackColor(Program.diarybackscreencolor);

            // The six tabs share the panel width. ButtonWidth is rounded down, and
            // ButtonFirstWidth takes up the remainder. For a width of 1000: ButtonWidth = 166 and
            // ButtonFirstWidth = 1000 - 830 = 170.
            int ButtonWidth = (int)(CommonDeskSpaceBorders.Width / 6.0);
            int ButtonFirstWidth = CommonDeskSpaceBorders.Width - (ButtonWidth * 5);

            // Each tab except the last is one pixel wider than its step, so it overlaps its
            // neighbour and leaves no gap.
            ButtonAfbeelding = new Button(Program.buttonTheme, BaseControl.ControlBorder.LeftTop, new Size((ButtonWidth + 1), 30), new Point(0, 0), Color.White, Program.language.ButtonAfbeeldingText, new EventHandler(ButtonAfbeelding_Click), ControlIcon.pictures);
            CommonDeskSpaceBorders.Controls.Add(ButtonAfbeelding);
            ButtonWebsite = new Button(Program.buttonTheme, BaseControl.ControlBorder.None, new Size((ButtonWidth + 1), 30), new Point(ButtonWidth, 0), Color.White, Program.language.ButtonWebsiteText, new EventHandler(ButtonWebsite_Click), ControlIcon.website);
            CommonDeskSpaceBorders.Controls.Add(ButtonWebsite);
            // The text tab takes the wider width, so every tab after it is shifted by
            // ButtonFirstWidth instead of ButtonWidth.
            ButtonText = new Button(Program.buttonTheme, BaseControl.ControlBorder.None, new Size((ButtonFirstWidth + 1), 30), new Point(ButtonWidth * 2, 0), Color.White, Program.language.ButtonTextText, new EventHandler(ButtonText_Click), ControlIcon.text);
            CommonDeskSpaceBorders.Controls.Add(ButtonText);
            ButtonWebcam = new Button(Program.buttonTheme, BaseControl.ControlBorder.None, new Size((ButtonWidth + 1), 30), new Point((ButtonFirstWidth) + (ButtonWidth * 2), 0), Color.White, Program.language.ButtonWebcamText, new EventHandler(ButtonWebcam_Click), ControlIcon.webcam);
            CommonDeskSpaceBorders.Controls.Add(ButtonWebcam);
            ButtonMedia = new Button(Program.buttonTheme, BaseControl.ControlBorder.None, new Size((ButtonWidth + 1), 30), new Point((ButtonFirstWidth) + (ButtonWidth * 3), 0), Color.White, Program.language.ButtonMediaText, new EventHandler(ButtonMedia_Click), ControlIcon.media);
            CommonDeskSpaceBorders.Controls.Add(ButtonMedia);
            // There is no +1 here, so the last tab ends exactly at the right edge. With the
            // numbers above, 170 + 166 * 4 + 166 = 1000.
            ButtonYoutube = new Button(Program.buttonTheme, BaseControl.ControlBorder.RightTop, new Size(ButtonWidth, 30), new Point((ButtonFirstWidth) + (ButtonWidth * 4), 0), Color.White, Program.language.ButtonYouTubeText, new EventHandler(ButtonYoutube_Click), ControlIcon.youtube);
            CommonDeskSpaceBorders.Controls.Add(ButtonYoutube);

            // The item panel starts at y = 29, one pixel above the 30 pixel tab height, so it
            // overlaps the tab row.
            DiaryControlsPanel = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.Bottom, new Size(CommonDeskSpaceBorders.Width, CommonDeskSpaceBorders.Height - 29), new Point(0, 29), Color.White);
            CommonDeskSpaceBorders.Controls.Add(DiaryControlsPanel);

            DiaryControlsPanel.SetBackColor(Program.diarybackscreencolor);

            ButtonAfbeelding.SetBackColor(Program.diarybackscreencolor);
            ButtonYoutube.SetBackColor(Program.diarybackscreencolor);

            DragPanel = new System.Windows.Forms.Panel();
            DragPanel.Size = new Size(400, 200);
            DragPanel.Paint += new PaintEventHandler(DragPanel_Paint);
            // DragPanel is centred horizontally and sits at the bottom of the item panel, with one
            // pixel spare below it.
            DragPanel.Location = new Point(((DiaryControlsPanel.Width - 400) / 2), (DiaryControlsPanel.Height - 201));
            DragPanel.BringToFront();

            DeleteCheckBox = new CheckBox();
            DeleteCheckBox.BackColor = Program.diarybackscreencolor;
            DeleteCheckBox.Text = Program.language.LabelDeleteCDAfterAddText;
            DeleteCheckBox.Font = new Font("Arial", 12, FontStyle.Regular);
            DeleteCheckBox.ForeColor = Color.White;
            DeleteCheckBox.Checked = true;
            DeleteCheckBox.Size = new Size(500, 30);
            DeleteCheckBox.Location = new Point(20, CommonDeskSpaceOverlay.Height - 50);
            CommonDeskSpaceOverlay.Controls.Add(DeleteCheckBox);
            DeleteCheckBox.BringToFront();


            // Items are loaded before this control is added to the parent screen, so the first
            // time it is shown it is already filled.
            LoadCommonDeskspace();
            parent.Controls.Add(this);
            this.BringToFront();
        }

        /// <summary>
        /// Draws a border for the Panel to which you can add objects.
        /// This draws a dotted line around the panel, making it easier to see on what area you can drop objects.
        /// </summary>
        private void DragPanel_Paint(object sender, PaintEventArgs e)
        {
            using (Pen newpen = new Pen(Color.Black))
            using (Font font = new Font("Arial", 15, FontStyle.Regular))
            {
                newpen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

                // The drawing coordinates assume the fixed 400 by 200 size set in the constructor. The
                // two arcs of radius 20 round the top corners, and the bottom edge is left open.
                e.Graphics.DrawArc(newpen, 0, 0, 40, 40, 180, 90);
                e.Graphics.DrawArc(newpen, (399 - 40), 0, 40, 40, 270, 90);
                e.Graphics.DrawLine(newpen, new Point(20, 0), new Point(379, 0));
                e.Graphics.DrawLine(newpen, new Point(0, 20), new Point(0, 200));
                e.Graphics.DrawLine(newpen, new Point((399), 20), new Point((399), 200));
                // The label is drawn at a fixed offset and does not adjust to the length of the text.
                e.Graphics.DrawString(Program.language.LabelDragCopyToDiaryText, font, Brushes.Black, 100, 95);
            }
        }


        /// <summary>
        /// The user can close this overlay.
        /// </summary>
        private void CommonDeskspaceCancelButton_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();
            // Closing saves the whole user, including the zip, before the overlay is removed from
            // the screen.
            save(true);
            parent.Controls.Remove(this);
        }

        /// <summary>
        /// The user can add a webcam image to the diary.
        /// It opens the webcam overlay.
        /// </summary>
        private void ButtonWebcam_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();

            new DiaryWebcamOverlay(this);
        }

        /// <summary>
        /// Shows a DiaryContainer that has the type image in a fullscreen overlay.
        /// </summary>
        public void ShowImageFullscreen(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();

            // CurrentDiaryObject is set before the overlay is created, because the overlay is only
            // given this control and reads the item from it.
            CurrentDiaryObject = (DiaryContainer)sender;

            new DiaryImageOverlay(this);
        }

        /// <summary>
        /// Shows a DiaryContainer that has the type youtube in a fullscreen overlay.
        /// </summary>
        public void ShowYoutubeFullscreen(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();

            CurrentDiaryObject = (DiaryContainer)sender;

            new DiaryYoutubeViewOverlay(this);
        }

        /// <summary>
        /// The user can upload a new image to place in the diary.
        /// This opens a standard Windows OpenFileDialog to let the user choose an image, with the following extensions: png, bmp, jpg and gif.
        /// </summary>
        private void ButtonAfbeelding_Click(object sender, EventArgs e)
        {
            OpenFileDialog DialogFile = new OpenFileDialog();
            DialogFile.Filter = "Images (*.png, *.bmp, *.jpg, *.gif)|*.png;*.bmp;*.jpg;*.gif";
            DialogFile.ShowDialog();
            if (File.Exists(DialogFile.FileName))
            {
                // The picture is scaled against the primary screen's size before it is stored. The
                // two false flags are passed through to the image processor as they are.
                Image theImage = Program.ip.GetResizedImage(Program.ip.LoadImage(DialogFile.FileName), new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), false, false);
                // Image items reuse RemoveTextEditor for removal, so removing one deletes no file
                // from the save path.
                AddDiaryControl(new DiaryImageControl(new DiaryObject(Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "image", "", theImage), new EventHandler(RemoveTextEditor), new EventHandler(ShowImageFullscreen)));
            }

            // This runs whether or not a file was picked, so cancelling the dialog still rewrites
            // the stored deskspace.
            save(true);
            DialogFile.Dispose();
        }

        /// <summary>
        /// The user can add a media item to the diary.
        /// This opens a standard Windows OpenFileDialog.
        /// Supported types: wm, wmv, asf, avi, mpeg, mpg, mpe, mov, mp3
        /// The image shown is loaded from the media file by the ImageProcessor.
        /// </summary>
        private void ButtonMedia_Click(object sender, EventArgs e)
        {
            OpenFileDialog DialogFile = new OpenFileDialog();
            DialogFile.Filter = "Media (*.wm, *.wmv, *.asf, *.avi, *.mpeg, *.mpg, *.mpe, *.mov, "
                + "*.mp3)|*.wm;*.wmv;*.asf;*.avi;*.mpeg;*.mpg;*.mpe;*.mov;*.mp3";
            DialogFile.ShowDialog();
            if (File.Exists(DialogFile.FileName))
            {
                // A fresh Guid gives each copied media file its own name in the save path. The
                // same name is stored as the item's Link, and RemoveMediaEditor later deletes the
                // file by that Link.
                String filename = Program.mp.getNewFilename(Guid.NewGuid().ToString(), DialogFile.FileName);
                Image theImage = Program.ip.GetResizedImage(Program.ip.LoadImage(DialogFile.FileName), new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), false, false);
                // The file is copied first; the control is added and saved only when the copy
                // succeeded.
                if (Program.mp.copyFile(DialogFile.FileName, Program.config.SavePath, filename))
                {
                    AddDiaryControl(new DiaryMediaControl(new DiaryObject(filename, 35, 0, 150, 150, 0, "media", DialogFile.SafeFileName, theImage), new EventHandler(RemoveMediaEditor), new EventHandler(ShowMediaFullscreen)));
                    save(true);
                }
            }
            DialogFile.Dispose();
        }

        /// <summary>
        /// The user can open a new Youtube video.
        /// This opens the Youtube overlay.
        /// </summary>
        private void ButtonYoutube_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();

            new DiaryYoutubeOverlay(this);
        }

        /// <summary>
        /// The user can add a website link, that he/she can browse to later on.
        /// This opens the website overlay.
        /// </summary>
        private void ButtonWebsite_Click(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();

            new DiaryWebsiteOverlay(this);
        }

        /// <summary>
        /// Open the editor for the DiaryContainer that is of the type text.
        /// </summary>
        public void StartTextEditor(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();

            CurrentDiaryObject = (DiaryContainer)sender;

            new DiaryTextOverlay(this);
        }

        /// <summary>
        /// Remove the DiaryContainer from the diary.
        /// </summary>
        public void RemoveTextEditor(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();

            RemoveDiaryControl((DiaryContainer)sender);
            save(true);
        }

        /// <summary>
        /// Add a new DiaryText item to the diary screen, it has default data.
        /// </summary>
        private void ButtonText_Click(object sender, EventArgs e)
        {
            // New text items are not saved here. They are stored with the next save, for example
            // when the overlay is closed.
            DiaryTextControl DiaryTextControl = new DiaryTextControl(new EventHandler(StartTextEditor), new EventHandler(RemoveTextEditor), new DiaryObject("", 0, 0, 150, 150, 0, "text", ""));

            DiaryControlsPanel.Controls.Add(DiaryTextControl);
            DiaryTextControl.Show();
            DiaryTextControl.BringToFront();
        }

        /// <summary>
        /// Show a DiaryContainer, which is of type media, in a fullscreen overlay.
        /// </summary>
        public void ShowMediaFullscreen(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();

            CurrentDiaryObject = (DiaryContainer)sender;

            new DiaryMediaOverlay(this);
        }

        /// <summary>
        /// Remove a DiaryContainer, which is of type media, from the diary.
        /// </summary>
        public void RemoveMediaEditor(object sender, EventArgs e)
        {
            new DiaryLoadOverlay();

            // The DiaryObject is read before the control is removed, so its Link is still
            // available for the file delete below.
            DiaryObject diaryObject = ((DiaryContainer)sender).GetDiaryObject();
            RemoveDiaryControl((DiaryContainer)sender);
            // The deskspace is saved before the file is deleted, so the stored data no longer
            // points at the file when it goes.
            save(true);

            // The path is built by plain string concatenation; Link starts with its separator. A
            // file that a diary item still links to, copied there with the delete box unchecked,
            // stays.
            if (File.Exists(Program.config.SavePath + diaryObject.Link) && !Program.IsLinked(diaryObject.Link))
                File.Delete(Program.config.SavePath + diaryObject.Link);
        }

        /// <summary>
        /// Add an copy of a DiaryContainer to the main diary.
        /// </summary>
        public void AddDiaryControlToDiary(DiaryContainer container)
        {
            DiaryObject diaryObject = container.GetDiaryObject();
            // This writes X and Y on the deskspace item's own DiaryObject, before the copy is made
            // from it.
            diaryObject.X = 5;
            diaryObject.Y = 5;

            // The copy gets a new DiaryObject, but it is built with the same Link and Image values
            // as the original.
            var newDiaryObject = new DiaryObject(
                diaryObject.Link, diaryObject.X, diaryObject.Y, diaryObject.Width, diaryObject.Height, diaryObject.Opacity, diaryObject.Type, diaryObject.Comment, diaryObject.Image);

            // When the box is checked the item leaves this panel, which makes the action a move
            // instead of a copy. The deskspace itself is only stored again by a later save here,
            // such as the one on close.
            if (DeleteCheckBox.Checked)
            {
                RemoveDiaryControl(container);
                // The container has already left the panel at this point, so this call and the
                // move below have no visible effect here.
                container.BringToFront();
            }

            container.Location = new Point(5, 5);
            // Parent is the DiaryScreen, because the constructor adds this control to it. The new
            // control's handlers are bound to that screen, not to this overlay. Types other than
            // these four are not copied, but the diary is still saved.
            if (newDiaryObject.Type == "text")
            {
                ((DiaryScreen)Parent).AddDiaryControl(new DiaryTextControl(new EventHandler(((DiaryScreen)Parent).StartTextEditor), new EventHandler(((DiaryScreen)Parent).RemoveTextEditor), newDiaryObject));
            }
            else if (newDiaryObject.Type == "image")
            {
                ((DiaryScreen)Parent).AddDiaryControl(new DiaryImageControl(newDiaryObject, new EventHandler(((DiaryScreen)Parent).RemoveTextEditor), new EventHandler(((DiaryScreen)Parent).ShowImageFullscreen)));
            }
            else if (newDiaryObject.Type == "youtube")
            {
                ((DiaryScreen)Parent).AddDiaryControl(new DiaryImageControl(newDiaryObject, new EventHandler(((DiaryScreen)Parent).RemoveTextEditor), new EventHandler(((DiaryScreen)Parent).ShowYoutubeFullscreen)));
            }
            else if (newDiaryObject.Type == "media")
            {
                ((DiaryScreen)Parent).AddDiaryControl(new DiaryMediaControl(newDiaryObject, new EventHandler(((DiaryScreen)Parent).RemoveTextEditor), new EventHandler(((DiaryScreen)Parent).ShowMediaFullscreen)));
            }

            ((DiaryScreen)Parent).save(true);
        }

        #region UsedFromOtherFiles

        /// <summary>
        /// Add a DiaryContainer to the diary.
        /// </summary>
        public void AddDiaryControl(DiaryContainer container)
        {
            DiaryControlsPanel.Controls.Add(container);
            container.BringToFront();
        }

        /// <summary>
        /// Remove a DiaryContainer from the diary.
        /// </summary>
        public void RemoveDiaryControl(DiaryContainer container)
        {
            DiaryControlsPanel.Controls.Remove(container);
        }

        /// <summary>
        /// Save the current diary.
        /// Nothing is saved if the user has no active period.
        /// If SaveZip is passed as true, it will save the whole diary (so including the zip folder).
        /// </summary>
        public void save(bool saveZip)
        {
            CommonDeskspace commonDeskspace = Program.user.CommonDeskspace;

            if (Program.user.ActivePeriod >= 0)
            {
                // The list is rebuilt from scratch each time, in the order of the panel's Controls
                // collection. Nothing is written at all when ActivePeriod is negative.
                commonDeskspace.DiaryObjects.Clear();
                foreach (Control c in DiaryControlsPanel.Controls)
                {
                    // DragPanel is the only plain Panel placed in this collection. Every other
                    // child is cast to DiaryContainer, so adding any other kind of control here
                    // would throw.
                    if (c.GetType() != typeof(System.Windows.Forms.Panel))
                    {
                        DiaryContainer temp = (DiaryContainer)c;
                        commonDeskspace.DiaryObjects.Add(temp.GetDiaryObject());
                    }
                }
                Program.SaveUser(saveZip);
            }
        }

        /// <summary>
        /// Load the current diary.
        /// </summary>
        public void LoadCommonDeskspace()
        {
            CommonDeskspace commonDeskspace = Program.user.CommonDeskspace;

            // Clear also removes DragPanel, so it is added back first and stays below the items
            // that follow.
            DiaryControlsPanel.Controls.Clear();
            DiaryControlsPanel.Controls.Add(DragPanel);

            // Items whose Type is not one of these four strings are dropped from the view. Because
            // save rebuilds the list from the view, they are also lost on the next save.
            foreach (DiaryObject diaryObject in commonDeskspace.DiaryObjects)
            {
                if (diaryObject.Type == "text")
                {
                    AddDiaryControl(new DiaryTextControl(new EventHandler(StartTextEditor), new EventHandler(RemoveTextEditor), diaryObject));
                }
                else if (diaryObject.Type == "image")
                {
                    AddDiaryControl(new DiaryImageControl(diaryObject, new EventHandler(RemoveTextEditor), new EventHandler(ShowImageFullscreen)));
                }
                else if (diaryObject.Type == "youtube")
                {
                    AddDiaryControl(new DiaryImageControl(diaryObject, new EventHandler(RemoveTextEditor), new EventHandler(ShowYoutubeFullscreen)));
                }
                else if (diaryObject.Type == "media")
                {
                    // Reloaded media items delete their file on removal, as new ones do.
                    AddDiaryControl(new DiaryMediaControl(diaryObject, new EventHandler(RemoveMediaEditor), new EventHandler(ShowMediaFullscreen)));
                }
            }
        }

        #endregion
    }
}
