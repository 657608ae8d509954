/*
 * Drives the shared notepad panel of a diary screen through its button and drag handlers, and
 * checks where each note ends up: in the user's notepad objects, on today's diary day, or in both.
 * The screen field is opened once for each test instance, but desk is set only after the notepad
 * button has been clicked, so both helpers below must run after that click. AddNote makes the
 * notes, DragOntoTheDottedPanel moves them, and the delete checkbox decides whether a drag moves a
 * note or copies it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _BRIVODOR.Model;
using _BRIVODOR.View;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.View.OverlayControls;
using _BRIVODOR.View.Screens;
using Xunit;

namespace BRIVODOR.Tests
{
    public class DeskspaceTests
    {
        private readonly DiaryScreen screen = App.OpenPeriod(DateTime.Today, DateTime.Today);
        private DiaryCommonDeskspace desk;

        /// <summary>
        /// The new note is the one item present after the text button click that was not there
        /// before; Single fails if the click added no item or more than one. The overlay's textbox
        /// is then filled and its edit button clicked, which stores the text as the comment of the
        /// note's object.
        /// </summary>
        private DiaryContainer AddNote(string text)
        {
            var before = App.Items(desk);
            App.Call(desk, "ButtonText_Click", null, EventArgs.Empty);
            DiaryContainer note = App.Items(desk).Except(before).Single();
            desk.StartTextEditor(note, EventArgs.Empty);
            DiaryTextOverlay overlay = desk.Controls.OfType<DiaryTextOverlay>().Single();
            App.Field<System.Windows.Forms.TextBox>(overlay, "EditTextTextbox").Text = text;
            App.Call(overlay, "EditButton_Click", null, EventArgs.Empty);
            return note;
        }

        /// <summary>
        /// Places the note 10 px inside the drag panel's top-left corner and raises a left mouse-up
        /// there, which the test relies on to count as a drop onto that panel.
        /// </summary>
        private void DragOntoTheDottedPanel(DiaryContainer note)
        {
            Panel drag = desk.DragPanel;
            note.SetPosition(new Point(drag.Left + 10, drag.Top + 10));
            App.Call(note, "Container_MouseUp", note, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        [Fact]
        public void NotepadItemsAreKeptAndCopiedIntoTheDiaryByDragging()
        {
            App.Call(screen, "ButtonCommonDesktop_Click", null, EventArgs.Empty);
            desk = screen.Controls.OfType<DiaryCommonDeskspace>().Single();
            DiaryContainer kept = AddNote("kept on the notepad");
            DiaryContainer moved = AddNote("moved to the diary");
            // The comments are sorted, so the check does not depend on the order in which the
            // notepad stores its objects.
            Assert.Equal(new[] { "kept on the notepad", "moved to the diary" }, Program.user.CommonDeskspace.DiaryObjects.Select(o => o.Comment).OrderBy(c => c));

            // With "delete after copy" checked the note leaves the notepad.
            DragOntoTheDottedPanel(moved);
            Assert.DoesNotContain(moved, App.Items(desk));
            Assert.Equal("moved to the diary", Assert.Single(App.Items(screen)).GetDiaryObject().Comment);

            // With the box unchecked the next drag is a copy: the note stays on the notepad, and
            // the day then holds both comments.
            App.Field<CheckBox>(desk, "DeleteCheckBox").Checked = false;
            DragOntoTheDottedPanel(kept);
            Assert.Contains(kept, App.Items(desk));
            Assert.Equal(new[] { "kept on the notepad", "moved to the diary" }, Program.user.Period[0].getDay(DateTime.Today).Objects.Select(o => o.Comment).OrderBy(c => c));

            // A media file copied into the diary stays when its notepad item is removed.
            string song = Path.Combine(App.NewFolder(), "song.mp3");
            // One byte is enough here, because only the copy's presence under the save folder's
            // media folder is checked.
            File.WriteAllBytes(song, new byte[] { 1 });
            var items = App.Items(desk);
            App.Answer(DialogResult.OK, () => App.Call(desk, "ButtonMedia_Click", null, EventArgs.Empty), dialog => ((FileDialog)dialog).FileName = song);
            DiaryContainer media = App.Items(desk).Except(items).Single();
            DragOntoTheDottedPanel(media);
            // Removing the notepad item must leave the copy that the diary's object links to.
            desk.RemoveMediaEditor(media, EventArgs.Empty);
            // Backslashes become slashes so that GetFileName also finds the file name on platforms
            // whose separator is a slash.
            Assert.True(File.Exists(Path.Combine(App.SaveFolder, "brivodor", "save", "media", Path.GetFileName(media.GetDiaryObject().Link.Replace('\\', '/')))));

            // Cancel closes the panel; only the kept note remains, because the moved note left on
            // its drag and the media item was removed.
            App.Call(desk, "CommonDeskspaceCancelButton_Click", null, EventArgs.Empty);
            Assert.Empty(screen.Controls.OfType<DiaryCommonDeskspace>());
            Assert.Equal("kept on the notepad", Assert.Single(Program.user.CommonDeskspace.DiaryObjects).Comment);

            // The notepad is the same in every period.
            App.Call(screen, "ButtonCommonDesktop_Click", null, EventArgs.Empty);
            // The panel is looked up again because the cancelled one is no longer among the
            // screen's controls.
            desk = screen.Controls.OfType<DiaryCommonDeskspace>().Single();
            Assert.Equal("kept on the notepad", Assert.Single(App.Items(desk)).GetDiaryObject().Comment);
        }
    }
}
