/*
 * A white overlay the size of its parent that lists saved 3D editor worlds as 200-pixel
 * thumbnails, with a name field and button to create a world and a button to close. Clicking a
 * thumbnail, or creating a world, starts the external editor on that world's path and blocks until
 * it exits. Any .jpg snapshots the editor leaves are then stored as the world's thumbnail, added
 * to the parent as diary image controls and saved, and the list is rebuilt. The constructor
 * attaches the overlay to its parent; closing removes and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Drawing.Drawing2D;

using _BRIVODOR.Model;
using _BRIVODOR.Controller;
using _BRIVODOR.View.Controls;
using _BRIVODOR.View.DiaryControls;

using Panel = _BRIVODOR.View.Controls.Panel;
using Button = _BRIVODOR.View.Controls.Button;
using Label = _BRIVODOR.View.Controls.Label;
using TextBox = _BRIVODOR.View.Controls.TextBox;

namespace _BRIVODOR.View.OverlayControls
{
    public class DiarySelect3dOverlay : Control
    {
        /// <summary>
        /// Holds the tiles that LoadEditorWorlds disposes and clears; every entry is a
        /// DiaryPictureBox, the type that disposal casts to.
        /// </summary>
        List<Control> worldeditorcontrols = new List<Control>();

        private Panel PanelOverlay;
        private Panel EditorWorldBrowserBorders;
        private Button EditorWorldCancelButton;
        private Button EditorWorldEditButton;
        private Label EditorWorldBrowserLabel;

        private System.Windows.Forms.Panel worldeditorcontainer;

        private TextBox AddWorldTextBox;
        private Panel AddWorldTextBoxBorders;

        /// <summary>
        /// The host screen: the overlay adds itself to it, and OpenEditorWorld casts it to
        /// DiaryScreen or DiaryCommonDeskspace.
        /// </summary>
        private Control parent;

        public DiarySelect3dOverlay(Control parent)
        {
            this.BackColor = Color.White;
            this.parent = parent;
            this.DoubleBuffered = true;
            // All layout follows this size. For a 1000 by 700 parent: Close at (830, 650), Add
            // World at (670, 650), and the name box, 620 wide, at (30, 652) inside its 640 by 30
            // frame at (20, 650).
            this.Size = parent.Size;
            this.Controls.Add(this.PanelOverlay = new Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(this.Size.Width, this.Size.Height), new Point(0, 0), Color.Transparent));
            this.PanelOverlay.Controls.Add(this.EditorWorldCancelButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(this.PanelOverlay.Size.Width - 170, this.PanelOverlay.Size.Height - 50), Color.White, Program.language.ButtonCloseText, new EventHandler(CancelSelect3dButton_Click)));
            this.PanelOverlay.Controls.Add(this.EditorWorldEditButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(this.PanelOverlay.Size.Width - 330, this.PanelOverlay.Size.Height - 50), Color.White, "Add World", new EventHandler(Select3dEditButton_Click)));

            this.PanelOverlay.Controls.Add(this.AddWorldTextBox = new TextBox(true, new Size(this.Size.Width - 380, 26), new Point(30, this.PanelOverlay.Size.Height - 48), BorderStyle.None));
            this.AddWorldTextBox.KeyDown += new KeyEventHandler(EditorWorldTextBox_KeyDown);
            this.AddWorldTextBox.Font = new Font("Arial", 16f, FontStyle.Regular);

            // Added after the text box, the frame is behind it in z-order, so the box shows inside
            // it with a 10-pixel left margin and a 2-pixel top margin.
            this.PanelOverlay.Controls.Add(this.AddWorldTextBoxBorders = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(this.Size.Width - 360, 30), new Point(20, this.PanelOverlay.Size.Height - 50), Color.White));

            this.worldeditorcontainer = new System.Windows.Forms.Panel();
            int w = this.PanelOverlay.Size.Width;
            int x = w - 45;
            // x is the width less 45. For width 1000 the browser frame is 960 by 615 at (20, 20),
            // and the scrolling tile container inside it is 945 by 565 at (10, 40), below the
            // 30-high heading label.
            this.worldeditorcontainer.Size = new System.Drawing.Size(x - 10, this.Size.Height - 135);
            this.worldeditorcontainer.AutoScroll = true;
            this.worldeditorcontainer.Location = new Point(10, 40);
            this.PanelOverlay.Controls.Add(this.EditorWorldBrowserBorders = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(x + 5, this.Size.Height - 85), new Point(20, 20), Color.White));
            this.EditorWorldBrowserBorders.Controls.Add(this.EditorWorldBrowserLabel = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.Top, new Size(this.EditorWorldBrowserBorders.Width, 30), new Point(0, 0), Color.White, BaseControl.ControlTextAlign.Left, "3D Editor Worlds", this.BackColor));

            this.EditorWorldBrowserBorders.Controls.Add(this.worldeditorcontainer);

            this.PanelOverlay.SetBackColor(Color.White);
            this.EditorWorldBrowserBorders.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            this.EditorWorldCancelButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            this.EditorWorldBrowserLabel.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            this.EditorWorldEditButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            this.AddWorldTextBoxBorders.SetBackColor(ColorTranslator.FromHtml("#3D5266"));

            // Runs after the container is sized, because AddEditorWorld lays out tiles from its
            // width.
            this.LoadEditorWorlds();

            // Constructing the overlay is enough to show it: it attaches itself to the parent and
            // comes to the front.
            this.parent.Controls.Add(this);
            this.BringToFront();
        }

        private void EditorWorldTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is swallowed with no other effect; a world is created only with the Add World
            // button.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void LoadEditorWorlds()
        {
            // Both collections must be emptied together, because AddEditorWorld places each tile
            // from worldeditorcontrols.Count. The old tiles and their thumbnails are disposed.
            worldeditorcontrols.ForEach(c => { ((DiaryPictureBox)c).Image?.Dispose(); c.Dispose(); });
            worldeditorcontrols.Clear();
            worldeditorcontainer.Controls.Clear();

            // GetEditorWorlds yields pairs of world path and image; tiles follow its enumeration
            // order.
            foreach (var x in _BRIVODOR.Controller.EditorProcessor.GetEditorWorlds(Program.config.SavePath))
            {
                AddEditorWorld(x.Key, x.Value);
            }
        }

        private void AddEditorWorld(string editorWorldPath, System.Drawing.Image editorWorldImage)
        {
            DiaryPictureBox thumbnail = new DiaryPictureBox();
            thumbnail.Click += new EventHandler(this.itemthumbnail_Click);
            thumbnail.Tag = editorWorldPath;

            // The column count is how many 200-pixel tiles fit in the container width less 20,
            // with tiles placed every 210 pixels. For width 945: 925 % 200 = 125, so 4 columns,
            // and the sixth tile (Count 5) goes to column 1, row 1, at (210, 210). Below a width
            // of 220 the column count is 0 and the modulo throws DivideByZeroException.
            int leftover = (this.worldeditorcontainer.Width - 20) % 200;
            int dimx = ((this.worldeditorcontainer.Width - 20) - leftover) / 200;
            int column = worldeditorcontrols.Count % dimx;
            int row = (worldeditorcontrols.Count - column) / dimx;
            thumbnail.Location = new Point(210 * column, row * 210);
            thumbnail.BringToFront();
            thumbnail.Size = new Size(200, 200);

            System.IO.FileInfo file = new System.IO.FileInfo(editorWorldPath);
            // For "12345-My_World.brivodor" only the part after the first hyphen is kept, giving "My
            // World". A second hyphen cuts the name there.
            string worldName = "";
            if (file.Name.Contains('-')) worldName = file.Name.Split('-')[1].Replace("_", " ").Replace(".brivodor", "");
            else worldName = file.Name.Replace("_", " ").Replace(".brivodor", "");

            // If GetEditorImage throws, a 1 by 1 bitmap takes its place and the tile is still
            // listed.
            try { thumbnail.Image = Program.ip.GetEditorImage(editorWorldImage, worldName); }
            catch { thumbnail.Image = new System.Drawing.Bitmap(1,1); }

            System.Windows.Forms.PictureBox deletebutton = new System.Windows.Forms.PictureBox();
            deletebutton.Size = new Size(30, 30);
            deletebutton.SizeMode = PictureBoxSizeMode.Zoom;
            // Tag holds the file name only, while the thumbnail's Tag holds the full path;
            // deletebutton_Click rebuilds the path under Program.config.SavePath. At (160, 10) the
            // 30-pixel button ends 10 pixels inside the tile's right edge.
            deletebutton.Tag = file.Name;
            deletebutton.Click += new EventHandler(this.deletebutton_Click);
            deletebutton.Image = Program.ip.LoadImage(Program.Path + "\\Icons\\removeicon.png");
            deletebutton.Location = new Point(160, 10);

            thumbnail.Controls.Add(deletebutton);

            worldeditorcontrols.Add(thumbnail);
            this.worldeditorcontainer.Controls.Add(thumbnail);
            thumbnail.BringToFront();
        }

        private void deletebutton_Click(object sender, EventArgs e)
        {
            // A No answer leaves the files and the list untouched.
            if (System.Windows.Forms.MessageBox.Show(Program.language.RemoveText, Program.language.RemoveTitle, System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    // Removes the world file and its "<name>.jpg" thumbnail where LoadEditorWorlds
                    // lists them. Errors are ignored and the list is reloaded either way.
                    string filename = (string)((System.Windows.Forms.PictureBox)sender).Tag;
                    if (System.IO.File.Exists(Program.config.SavePath + "\\brivodor\\save\\editor\\" + filename)) { System.IO.File.Delete(Program.config.SavePath + "\\brivodor\\save\\editor\\" + filename); }
                    string thumbnailPath = _BRIVODOR.Controller.EditorProcessor.GetThumbnailPath(Program.config.SavePath, filename);
                    if (System.IO.File.Exists(thumbnailPath)) { System.IO.File.Delete(thumbnailPath); }
                }
                catch { }
                this.LoadEditorWorlds();
            }
        }

        private void itemthumbnail_Click(object sender, EventArgs e)
        {
            // The Tag is the full world path set in AddEditorWorld; clicks on the delete button
            // child do not raise this Click.
            string file = (string)((Control)sender).Tag;
            OpenEditorWorld(file);
        }

        private void OpenEditorWorld(string path)
        {
            // Any exception, from starting the editor through saving the diary, ends the method
            // silently and skips the reload.
            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                // The path is quoted so a path with spaces reaches the editor as one argument;
                // WaitForExit blocks this thread, and with it the UI, until the editor closes.
                process.StartInfo = new System.Diagnostics.ProcessStartInfo(Program.Path + "/Editor/editor_stage.exe", "\"" + path + "\"");
                process.Start();
                process.WaitForExit();
                process.Dispose();

                // Every .jpg in the editor save folder counts as a snapshot from this session.
                // Each one is saved as the world's thumbnail, inserted into the diary as an image
                // and then deleted, so it is not picked up again.
                List<String> allFiles = System.IO.Directory.GetFiles(Program.appPath + "\\brivodor\\save\\editor\\", "*.jpg", System.IO.SearchOption.TopDirectoryOnly).ToList();
                // The scan uses Program.appPath, while worlds and thumbnails are read and written
                // under Program.config.SavePath.
                foreach (string file in allFiles)
                {
                    if (System.IO.File.Exists(file))
                    {
                        // img is disposed at the end of this block, after a resized copy has gone
                        // into a new DiaryObject with a fresh Guid, and before the snapshot file
                        // is deleted.
                        using (var img = Program.ip.LoadImage(file))
                        {
                            // Saved through System.IO, which takes the backslash path under Mono as well,
                            // where GetEditorWorlds looks for the thumbnail: never over the world
                            // itself, whatever its name, nor in the folder scanned for snapshots.
                            using (var beside = System.IO.File.Create(_BRIVODOR.Controller.EditorProcessor.GetThumbnailPath(Program.config.SavePath, new System.IO.FileInfo(path).Name)))
                                img.Save(beside, System.Drawing.Imaging.ImageFormat.Jpeg);

                            // The exact type is compared, so only a DiaryScreen itself takes this
                            // branch; any other parent is cast to DiaryCommonDeskspace, and a
                            // failed cast is caught by the outer catch, which stops the loop.
                            if (parent.GetType() == typeof(_BRIVODOR.View.Screens.DiaryScreen))
                            {
                                ((_BRIVODOR.View.Screens.DiaryScreen)parent).AddDiaryControl(new DiaryImageControl(new DiaryObject(Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "image", "viz", Program.ip.GetResizedImage(img, new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), false, false)), new EventHandler(((_BRIVODOR.View.Screens.DiaryScreen)parent).RemoveTextEditor), new EventHandler(((_BRIVODOR.View.Screens.DiaryScreen)parent).ShowImageFullscreen)));
                            }
                            else
                            {
                                ((DiaryCommonDeskspace)parent).AddDiaryControl(new DiaryImageControl(new DiaryObject(Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "image", "viz", Program.ip.GetResizedImage(img, new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), false, false)), new EventHandler(((DiaryCommonDeskspace)parent).RemoveTextEditor), new EventHandler(((DiaryCommonDeskspace)parent).ShowImageFullscreen)));
                            }

                            // The parent is saved once per snapshot, right after each image is
                            // added.
                            if (parent.GetType() == typeof(_BRIVODOR.View.Screens.DiaryScreen))
                            {
                                ((_BRIVODOR.View.Screens.DiaryScreen)parent).save(true);
                            }
                            else
                            {
                                ((DiaryCommonDeskspace)parent).save(true);
                            }
                        }
                        System.IO.File.Delete(file);
                    }
                }

                // Rebuilds the tiles so a new world and its fresh thumbnail appear.
                this.LoadEditorWorlds();
            }
            catch { }
        }

        private void Select3dEditButton_Click(object sender, EventArgs e)
        { 
            // random.Next(9) returns 0 to 8, so each of the five characters can come from any of
            // the nine entries; a new Random is made on each click.
            string[] arr = new string[] { "1", "2", "4", "5", "6", "7", "8", "9", "0"};
            Random random = new Random();
            string id = arr[random.Next(9)] + arr[random.Next(9)] + arr[random.Next(9)] + arr[random.Next(9)] + arr[random.Next(9)];

            string worldname = AddWorldTextBox.Text;
            // Only an exactly empty name is refused; a name made of spaces still passes.
            if (worldname != "")
            { 
                // Spaces become underscores and no extension is added: id 40917 and name "My
                // World" give SavePath\brivodor\save\editor\40917-My_World.
                string path = Program.config.SavePath + "\\brivodor\\save\\editor\\" + id + "-" + worldname.Replace(" ", "_");
                OpenEditorWorld(path);
            }
            else
            {
                MessageBox.Show("No world name has been entered!");
            }
        }

        private void CancelSelect3dButton_Click(object sender, EventArgs e)
        {
            // A DiaryLoadOverlay is constructed and no reference to it is kept.
            new DiaryLoadOverlay();
            // Removing the overlay from parent is what closes it; then it is disposed.
            parent.Controls.Remove(this);
            this.Dispose();
        }
    }
}
