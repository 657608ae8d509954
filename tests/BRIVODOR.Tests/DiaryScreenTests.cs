/*
 * Exercises the diary screen of a one-day period for today: text, image, map snapshot, webcam,
 * media, YouTube and 3D editor items are added through the screen's button handlers, then checked
 * both among the screen's items and among today's DiaryDay objects. The constructor opens a fresh
 * period before each test. Today reads straight from the user's first period, so those checks see
 * the model rather than the controls. Dialogs are answered through App.Answer, whose returned list
 * is compared with the message texts expected, and each overlay is found as the screen's single
 * child of its type.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _BRIVODOR.Controller;
using _BRIVODOR.Model;
using _BRIVODOR.View;
using _BRIVODOR.View.Arguments;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.View.OverlayControls;
using _BRIVODOR.View.Screens;
using Xunit;

namespace BRIVODOR.Tests
{
    public class DiaryScreenTests
    {
        private static readonly DateTime Day = DateTime.Today;
        private readonly DiaryScreen screen;

        public DiaryScreenTests()
        {
            screen = App.OpenPeriod(Day, Day);
        }

        /// <summary>
        /// Assumes that the period just opened sits at index 0 of the user's periods.
        /// </summary>
        private static DiaryDay Today()
        {
            return Program.user.Period[0].getDay(Day);
        }

        /// <summary>
        /// Single fails if the overlay was not opened or was opened twice, so every lookup also
        /// checks that exactly one is shown.
        /// </summary>
        private T Overlay<T>() where T : Control
        {
            return screen.Controls.OfType<T>().Single();
        }

        /// <summary>
        /// The new item is the one that was not present before the click, and the cast fails unless
        /// the text button made a DiaryTextControl. The item's edit button opens the text overlay,
        /// and the overlay's own edit button stores the text and closes it, as the first test
        /// checks.
        /// </summary>
        private DiaryTextControl AddText(string text)
        {
            var before = App.Items(screen);
            App.Call(screen, "ButtonText_Click", null, EventArgs.Empty);
            DiaryTextControl item = (DiaryTextControl)App.Items(screen).Except(before).Single();
            item.EditButton_Click(null, EventArgs.Empty);
            DiaryTextOverlay overlay = Overlay<DiaryTextOverlay>();
            App.Field<System.Windows.Forms.TextBox>(overlay, "EditTextTextbox").Text = text;
            App.Call(overlay, "EditButton_Click", null, EventArgs.Empty);
            return item;
        }

        [Fact]
        public void TextItemIsEditedSavedAndRemovedAfterConfirmation()
        {
            DiaryTextControl item = AddText("a quiet day");
            Assert.Empty(screen.Controls.OfType<DiaryTextOverlay>());
            Assert.Equal("a quiet day", Assert.Single(Today().Objects).Comment);

            // Answering No to the RemoveText question leaves the object on the day; answering Yes
            // then removes both the control and the object.
            Assert.Equal(new[] { Program.language.RemoveText }, App.Answer(DialogResult.No, () => item.RemoveButton_Click(null, EventArgs.Empty)));
            Assert.Single(Today().Objects);
            App.Answer(DialogResult.Yes, () => item.RemoveButton_Click(null, EventArgs.Empty));
            Assert.Empty(App.Items(screen));
            Assert.Empty(Today().Objects);
        }

        [Fact]
        public void DateScrollerChoosesTheDayAndMovesThePointer()
        {
            // The period crosses a year boundary, so the scroller's day, month and year steps can
            // be tried at both of its ends.
            DiaryScreen diary = App.OpenPeriod(new DateTime(2019, 12, 31), new DateTime(2020, 1, 1));
            AddText("new year's eve");
            // The pointer's Left on 31 December is the reference: a later day must lie further
            // right, and going back must restore it exactly.
            Control pointer = App.Field<Control>(diary, "pointer");
            int eve = pointer.Left;

            // 1 January has no items, so the screen shows none after the change.
            diary.DateScroller_DateChanged(null, new DateChangedArguments(new DateTime(2020, 1, 1)));
            Assert.Empty(App.Items(diary));
            Assert.True(pointer.Left > eve);

            diary.DateScroller_DateChanged(null, new DateChangedArguments(new DateTime(2019, 12, 31)));
            Assert.Equal("new year's eve", Assert.Single(App.Items(diary)).GetDiaryObject().Comment);
            Assert.Equal(eve, pointer.Left);

            // A month or year step that would leave the period does not move the date.
            _BRIVODOR.View.Controls.DateScroller scroller = App.Field<_BRIVODOR.View.Controls.DateScroller>(diary, "DateScroller");
            // From 31 December, one more year would pass the period's end on 1 January, so the
            // date stays where it is.
            App.Call(scroller, "addyearbutton_Click", null, EventArgs.Empty);
            Assert.Equal(new DateTime(2019, 12, 31), scroller.GetCurrentDate());
            // One day forward reaches 1 January; a month back from there would fall before 31
            // December, so the date stays on 1 January.
            App.Call(scroller, "adddaybutton_Click", null, EventArgs.Empty);
            App.Call(scroller, "substractmonthbutton_Click", null, EventArgs.Empty);
            Assert.Equal(new DateTime(2020, 1, 1), scroller.GetCurrentDate());
        }

        [Fact]
        public void PeriodIsRenamedInTheTopBarAndBackSaves()
        {
            // A click on the label enables the name box, and a click on the screen disables it
            // again and stores its text as the period name.
            System.Windows.Forms.TextBox name = App.Field<System.Windows.Forms.TextBox>(screen, "PeriodNameTextbox");
            App.Call(screen, "periodNameLabel_Click", null, EventArgs.Empty);
            Assert.True(name.Enabled);
            name.Text = "Trip to the sea";
            App.Call(screen, "diaryScreen_Click", name, EventArgs.Empty);
            Assert.Equal("Trip to the sea", Program.user.Period[0].PeriodName);
            Assert.False(name.Enabled);

            AddText("sand");
            // The moment before Back is taken so that WaitForSave can be given it before the save
            // folder is read back.
            DateTime before = DateTime.UtcNow;
            App.Call(screen, "ButtonBack_Click", App.Field<Control>(screen, "ButtonBack"), EventArgs.Empty);
            Assert.Equal(Program.ActiveScreen.StartScreen, Program.activescreen);
            App.WaitForSave(before);
            // A new UserProcessor reads the user from the save folder, so the name and text are
            // checked as written to disk, not as held in memory.
            User saved = new UserProcessor().GetUser(App.SaveFolder);
            Assert.Equal("Trip to the sea", saved.Period[0].PeriodName);
            Assert.Equal("sand", saved.Period[0].getDay(Day).Objects[0].Comment);
        }

        [Fact]
        public void ImageFromAFileIsShownDarkenedDraggedAndRemoved()
        {
            string file = App.ImageFile();
            // The file dialog is answered OK with its FileName set to the file, in the way a user
            // picking that file would answer it.
            App.Answer(DialogResult.OK, () => App.Call(screen, "ButtonAfbeelding_Click", null, EventArgs.Empty), dialog => ((FileDialog)dialog).FileName = file);
            DiaryImageControl item = (DiaryImageControl)Assert.Single(App.Items(screen));
            DiaryObject image = Assert.Single(Today().Objects);
            Assert.Equal("image", image.Type);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)image.Image).GetPixel(5, 5).ToArgb());

            App.Call(item, "FullscreenButton_Click", null, EventArgs.Empty);
            DiaryImageOverlay overlay = Overlay<DiaryImageOverlay>();
            // Opening the full-screen overlay makes the item it came from the screen's current
            // diary object.
            Assert.Same(item, screen.CurrentDiaryObject);
            App.Call(overlay, "ImageFullscreenCancelButton_Click", null, EventArgs.Empty);
            Assert.Empty(screen.Controls.OfType<DiaryImageOverlay>());

            _BRIVODOR.View.Controls.DiaryPictureBox shown = App.Field<_BRIVODOR.View.Controls.DiaryPictureBox>(item, "DiaryObjectImage");
            // Red channel at the centre of the shown image before the change; after opacity 60 the
            // same pixel must be darker, while the object records 60.
            int red = ((Bitmap)shown.Image).GetPixel(shown.Image.Width / 2, shown.Image.Height / 2).R;
            App.Call(item, "OpacitySlider_SliderChanged", null, new SliderChangedArguments(60));
            Assert.Equal(60, image.Opacity);
            Assert.True(((Bitmap)shown.Image).GetPixel(shown.Image.Width / 2, shown.Image.Height / 2).R < red);

            // Dragged slowly to the right end and back to the left end, the slider reaches 0.
            _BRIVODOR.View.Controls.Slider slider = App.Field<_BRIVODOR.View.Controls.Slider>(item, "slider");
            App.Call(slider, "Container_MouseDown", slider.sliderbutton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            // The test relies on 120 steps of one pixel being more than the slider's travel, so
            // the button rests at each end in turn.
            for (int x = 0; x < 120; x++)
                App.Call(slider, "Container_MouseMove", slider.sliderbutton, new MouseEventArgs(MouseButtons.Left, 0, 1, 0, 0));
            for (int x = 0; x < 120; x++)
                App.Call(slider, "Container_MouseMove", slider.sliderbutton, new MouseEventArgs(MouseButtons.Left, 0, -1, 0, 0));
            App.Call(slider, "Container_MouseUp", slider.sliderbutton, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.Equal(0, image.Opacity);

            // A right-button press and release starts no drag.
            App.Call(item, "Container_MouseDown", item, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
            App.Call(item, "Container_MouseUp", item, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
            // This move comes with no button pressed and follows a right-button release, so the
            // item stays at (5,5), where the test expects it to start.
            App.Call(item, "Container_MouseMove", item, new MouseEventArgs(MouseButtons.None, 0, 60, 40, 0));
            Assert.Equal(new Point(5, 5), item.Location);

            App.Call(item, "Container_MouseDown", item, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            // Dragged from (10,10) to (60,40), the item moves by (50,30): from (5,5) to (55,35).
            // The object's X follows the control.
            App.Call(item, "Container_MouseMove", item, new MouseEventArgs(MouseButtons.Left, 1, 60, 40, 0));
            App.Call(item, "Container_MouseUp", item, new MouseEventArgs(MouseButtons.Left, 1, 60, 40, 0));
            Assert.Equal(new Point(55, 35), item.Location);
            Assert.Equal(55, image.X);

            App.Answer(DialogResult.Yes, () => item.RemoveButton_Click(null, EventArgs.Empty));
            Assert.Empty(Today().Objects);
        }

        [Fact]
        public void MapsSnapshotPutsAnImageOnTheDay()
        {
            // The overlay's edit button takes a map snapshot, stores it on the day as an image
            // object and closes the overlay.
            App.Call(screen, "ButtonWebsite_Click", null, EventArgs.Empty);
            App.Call(Overlay<DiaryWebsiteOverlay>(), "EditWebsiteEditButton_Click", null, EventArgs.Empty);
            Assert.Empty(screen.Controls.OfType<DiaryWebsiteOverlay>());
            Assert.Equal("image", Assert.Single(Today().Objects).Type);
        }

        [Fact]
        public void WebcamSnapshotPutsTheFrameOnTheDay()
        {
            App.Call(screen, "ButtonWebcam_Click", null, EventArgs.Empty);
            DiaryWebcamOverlay overlay = Overlay<DiaryWebcamOverlay>();
            PictureBox preview = App.Field<PictureBox>(overlay, "PictureBoxImage");
            // Pumps messages in steps of 100 ms, 50 times at most, until the first frame reaches
            // the preview; the frames are 640 by 320.
            for (int i = 0; i < 50 && preview.Image == null; i++) App.Pump(100);
            Assert.Equal(new Size(640, 320), preview.Image.Size);
            // Frames are shown by the UI thread, each one in place of the last, which is disposed.
            Image shown = preview.Image;
            // Sleeping without pumping messages shows no new frame; only pumping replaces it.
            System.Threading.Thread.Sleep(300);
            Assert.Same(shown, preview.Image);
            App.Pump(300);
            Assert.NotSame(shown, preview.Image);
            // Reading Width from a disposed GDI+ Image throws ArgumentException, which shows that
            // the replaced frame was disposed.
            Assert.Throws<ArgumentException>(() => shown.Width);

            App.Call(overlay, "ButtonSnapShot_Click", null, EventArgs.Empty);
            Assert.Empty(screen.Controls.OfType<DiaryWebcamOverlay>());
            // The snapshot also ends the capture, so the overlay's videoSource field is cleared.
            Assert.Null(App.Field<object>(overlay, "videoSource"));
            DiaryObject snapshot = Assert.Single(Today().Objects);
            Assert.Equal("image", snapshot.Type);
            Assert.NotNull(snapshot.Image);
        }

        [Fact]
        public void MediaIsCopiedPlayedAndDeletedWithItsItem()
        {
            string file = Path.Combine(App.NewFolder(), "song.mp3");
            // Three known bytes, so the copy's content can be compared byte for byte.
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            App.Answer(DialogResult.OK, () => App.Call(screen, "ButtonMedia_Click", null, EventArgs.Empty), dialog => ((FileDialog)dialog).FileName = file);
            DiaryMediaControl item = (DiaryMediaControl)Assert.Single(App.Items(screen));
            DiaryObject media = Assert.Single(Today().Objects);
            Assert.Equal("song.mp3", media.Comment);
            // The link is relative to the save path, since the player's URL below is SavePath
            // followed by Link.
            string copy = Path.Combine(App.SaveFolder, "brivodor", "save", "media", Path.GetFileName(media.Link.Replace('\\', '/')));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(copy));
            // Copying to an existing link returns false, because the file is already there.
            Assert.False(Program.mp.copyFile(file, Program.config.SavePath, media.Link));

            screen.ShowMediaFullscreen(item, EventArgs.Empty);
            DiaryMediaOverlay overlay = Overlay<DiaryMediaOverlay>();
            AxWMPLib.AxWindowsMediaPlayer player = null;
            // Polls for up to 20 times 100 ms until the overlay holds a player whose URL has been
            // set.
            for (int i = 0; i < 20 && (player == null || player.URL == ""); i++)
            {
                App.Pump(100);
                player = App.Field<AxWMPLib.AxWindowsMediaPlayer>(overlay, "wmPlayer");
            }
            Assert.Equal(Program.config.SavePath + media.Link, player.URL);
            App.Call(overlay, "ImageFullscreenCancelButton_Click", null, EventArgs.Empty);
            // Closing the overlay stops playback.
            Assert.Equal("stopped", player.playState);

            App.Answer(DialogResult.Yes, () => item.RemoveButton_Click(null, EventArgs.Empty));
            Assert.Empty(Today().Objects);
            // Removing this diary item also deletes its copied media file.
            Assert.False(File.Exists(copy));
        }

        [Fact]
        public void YoutubeVideoIsSearchedAddedAndViewed()
        {
            App.Call(screen, "ButtonYoutube_Click", null, EventArgs.Empty);
            DiaryYoutubeOverlay overlay = Overlay<DiaryYoutubeOverlay>();
            // With no video chosen, the edit button shows the failure message.
            Assert.Equal(new[] { Program.language.LabelAddYtVideoFailText }, App.Answer(DialogResult.OK, () => App.Call(overlay, "YoutubeEditButton_Click", null, EventArgs.Empty)));

            App.Field<System.Windows.Forms.TextBox>(overlay, "YoutubeTextBox").Text = "cat";
            App.Call(overlay, "YoutubeBrowseButton_Click", null, EventArgs.Empty);
            // The search fills this same list in place, so it is read again after the second
            // search below.
            var results = App.Field<System.Collections.Generic.List<Control>>(overlay, "youtubecontrols");
            Assert.Equal(3, results.Count);

            // A thumbnail click selects that result and shows its description; the edit button
            // then adds it as a youtube object whose comment is the video id.
            App.Call(overlay, "itemthumbnail_Click", results[0], EventArgs.Empty);
            Assert.Equal("Cats jumping, sleeping and falling off sofas.", App.Field<Label>(overlay, "descriptionlabel").Text);
            Assert.Equal(new[] { Program.language.LabelAddYtVideoSuccessText }, App.Answer(DialogResult.OK, () => App.Call(overlay, "YoutubeEditButton_Click", null, EventArgs.Empty)));
            DiaryObject video = Assert.Single(Today().Objects);
            Assert.Equal("youtube", video.Type);
            Assert.Equal("cat00000002", video.Comment);

            // A result whose thumbnail can't be downloaded is left out; the others still come.
            string catalog = App.NewFolder();
            File.Copy(App.ImageFile(), Path.Combine(catalog, "here.png"));
            // Only here.png is in the folder, so the result whose thumbnail is gone.png is dropped
            // even though it has more views.
            File.WriteAllText(Path.Combine(catalog, "videos.xml"), "<videos><video id='gone' views='9' thumbnail='gone.png'><title>cat gone</title></video>"
                + "<video id='here' views='1' thumbnail='here.png'><title>cat here</title></video></videos>");
            // The variable points the search at this folder; it is cleared in finally so that
            // later searches do not use it.
            Environment.SetEnvironmentVariable("BRIVODOR_YOUTUBE_CATALOG", catalog);
            try { App.Call(overlay, "YoutubeBrowseButton_Click", null, EventArgs.Empty); }
            finally { Environment.SetEnvironmentVariable("BRIVODOR_YOUTUBE_CATALOG", null); }
            Assert.Equal("here", ((Google.YouTube.Video)Assert.Single(results).Tag).VideoId);

            App.Call(overlay, "CancelYoutubeButton_Click", null, EventArgs.Empty);
            // The screen's only item is the video added above, and its full-screen button opens
            // the view overlay.
            App.Call(App.Items(screen).Single(), "FullscreenButton_Click", null, EventArgs.Empty);
            Assert.Single(screen.Controls.OfType<DiaryYoutubeViewOverlay>());
        }

        [Fact]
        public void EditorWorldIsAddedReopenedAndDeletedInTheChosenFolder()
        {
            string editor = Path.Combine(App.SaveFolder, "brivodor", "save", "editor");
            App.Call(screen, "ButtonEditor_Click", null, EventArgs.Empty);
            DiarySelect3dOverlay overlay = Overlay<DiarySelect3dOverlay>();
            var worlds = App.Field<System.Collections.Generic.List<Control>>(overlay, "worldeditorcontrols");
            // With no world name the edit button shows this literal message and adds nothing.
            Assert.Equal(new[] { "No world name has been entered!" }, App.Answer(DialogResult.OK, () => App.Call(overlay, "Select3dEditButton_Click", null, EventArgs.Empty)));

            App.Field<System.Windows.Forms.TextBox>(overlay, "AddWorldTextBox").Text = "My World";
            App.Call(overlay, "Select3dEditButton_Click", null, EventArgs.Empty);
            // Naming a world adds a snapshot image object, commented viz, to the day, and saves
            // the world file under editor.
            DiaryObject snapshot = Assert.Single(Today().Objects);
            Assert.Equal("viz", snapshot.Comment);
            // A pixel near the top-right corner with blue above 200 and red below 160 shows that
            // the snapshot holds the editor's scene.
            Color sky = ((Bitmap)snapshot.Image).GetPixel(snapshot.Image.Width - 5, 5);
            Assert.True(sky.B > 200 && sky.R < 160, "the editor's scene: " + sky);
            App.Call(App.Items(screen).Single(), "FullscreenButton_Click", null, EventArgs.Empty);
            DiaryImageOverlay view = Overlay<DiaryImageOverlay>();
            // The overlay shows the very Image object stored on the day.
            Assert.Same(snapshot.Image, App.Field<PictureBox>(view, "ImageFullscreenPictureBox").Image);
            App.Call(view, "ImageFullscreenCancelButton_Click", null, EventArgs.Empty);
            Control world = Assert.Single(worlds);
            // The world's file name is five digits, a dash and the name with its space made an
            // underscore.
            Assert.Matches(@"^\d{5}-My_World$", Path.GetFileName(Assert.Single(Directory.GetFiles(editor))));
            // The snapshot kept for the world did not overwrite it.
            Assert.StartsWith("world=", File.ReadAllText(Directory.GetFiles(editor)[0]));
            // One thumbnail is kept under editor/thumb, and the world's control shows it; pixel
            // (195,100) gets the same colour test.
            Assert.Single(Directory.GetFiles(Path.Combine(editor, "thumb")));
            Color thumbSky = ((Bitmap)((_BRIVODOR.View.Controls.DiaryPictureBox)world).Image).GetPixel(195, 100);
            Assert.True(thumbSky.B > 200 && thumbSky.R < 160, "the world's thumbnail: " + thumbSky);

            // Clicking the world's thumbnail reopens it, which adds a second snapshot to the day
            // but no second world.
            App.Call(overlay, "itemthumbnail_Click", world, EventArgs.Empty);
            Assert.Equal(2, Today().Objects.Count);
            Assert.Single(worlds);

            // The remove button shows a solid square on the thumbnail.
            Assert.Equal(255, ((Bitmap)((PictureBox)worlds[0].Controls[0]).Image).GetPixel(15, 15).A);
            // Yes to the delete question removes the world's control and every file under editor,
            // the thumbnail included.
            App.Answer(DialogResult.Yes, () => App.Call(overlay, "deletebutton_Click", worlds[0].Controls[0], EventArgs.Empty));
            Assert.Empty(worlds);
            Assert.Empty(Directory.GetFiles(editor, "*", SearchOption.AllDirectories));

            // In the default folder, where the editor leaves its snapshots, the picture kept for a
            // world is not taken for a snapshot when a world is opened again.
            string old = Path.Combine(Program.appPath, "brivodor", "save", "editor", "12345-Old.brivodor");
            // Pointing SavePath at appPath puts the world in the default folder; the path and the
            // file are restored in finally.
            Program.config.SavePath = Program.appPath;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(old));
                File.WriteAllText(old, "world");
                App.Call(overlay, "OpenEditorWorld", old);
                App.Call(overlay, "OpenEditorWorld", old);
                // Each opening adds one snapshot, so the two already on the day plus two more make
                // 4.
                Assert.Equal(4, Today().Objects.Count);
            }
            finally
            {
                Program.config.SavePath = App.SaveFolder;
                File.Delete(old);
            }
        }
    }
}
