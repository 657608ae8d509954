/*
 * Runs the controller classes against real files in fresh temporary folders from App.NewFolder, so
 * these tests share no saved state. The save test writes through UserProcessor.SetUser, which
 * saves on a background thread, so it polls the file system and then waits a little longer before
 * reading back. Its checks cover the encrypted save and the pictures that come back after a load.
 * The other tests cover the model's Clone, the sessions, language, config and settings files,
 * editor world listing and the YouTube search over the catalog of the GData stub. The last test
 * goes through App.Start, because building a StartupScreen needs the Program state it sets up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using _BRIVODOR.Controller;
using _BRIVODOR.Model;
using _BRIVODOR.View;
using _BRIVODOR.View.DiaryControls;
using Xunit;

namespace BRIVODOR.Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// A solid 32x24 picture: after a save and load, the tests read one pixel's red or blue
        /// channel to tell which picture came back, and they check the size to see that it is kept.
        /// </summary>
        private static Bitmap Picture(Color color)
        {
            Bitmap bitmap = new Bitmap(32, 24);
            using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
            return bitmap;
        }

        [Fact]
        public void UserIsSavedEncryptedAndLoadedAgain()
        {
            string folder = App.NewFolder();
            UserProcessor up = new UserProcessor();
            // A folder with no save in it still gives a user, one with an empty name.
            Assert.Equal("", up.GetUser(folder).Name);

            User user = new User { Name = "Anna", Birthdate = new DateTime(1980, 5, 3), Session = 2, TotalSessions = 4 };
            user.CommonDeskspace.add(new DiaryObject("desk1", 5, 6, 150, 175, 0, "image", "", Picture(Color.Blue)));
            DiaryDay day = new DiaryDay(new DateTime(2024, 3, 5));
            day.add(new DiaryObject("", 10, 20, 150, 150, 30, "text", "a quiet day"));
            day.add(new DiaryObject("img1", 40, 50, 160, 170, 0, "image", "viz", Picture(Color.Red)));
            // The same picture on a second day, as a notepad item copied twice into the diary.
            DiaryDay later = new DiaryDay(new DateTime(2024, 3, 7));
            later.add(new DiaryObject("img1", 40, 50, 160, 170, 0, "image", "viz", Picture(Color.Red)));
            // The middle day, 6 March, has no objects, so the load further down finds only two
            // days.
            user.add(new TimePeriod(new DateTime(2024, 3, 1), new DateTime(2024, 3, 9), "Holiday", new List<DiaryDay> { day, new DiaryDay(new DateTime(2024, 3, 6)), later }));

            // One call, right after the save thread started, is enough.
            string xml = Path.Combine(folder, "brivodor", "save", "save.xml");
            // The save runs on another thread, so the loop waits up to 50 x 100 ms for save.xml to
            // appear, and the extra 500 ms lets that write finish.
            up.SetUser(user, true);
            for (int i = 0; i < 50 && !File.Exists(xml); i++) Thread.Sleep(100);
            Thread.Sleep(500);
            Assert.Contains("EncryptedData", File.ReadAllText(xml));
            Assert.DoesNotContain("Anna", File.ReadAllText(xml));
            Assert.True(File.Exists(Path.Combine(folder, "brivodor", "save", "save.zip")));

            // A new UserProcessor reads the file, so nothing kept in up can make the test pass.
            User loaded = new UserProcessor().GetUser(folder);
            // Loading leaves the file on disk encrypted.
            Assert.Contains("EncryptedData", File.ReadAllText(xml));
            Assert.Equal("Anna", loaded.Name);
            Assert.Equal(new DateTime(1980, 5, 3), loaded.Birthdate);
            Assert.Equal(2, loaded.Session);
            Assert.Equal(4, loaded.TotalSessions);
            TimePeriod period = Assert.Single(loaded.Period);
            Assert.Equal("Holiday", period.PeriodName);
            Assert.Equal(new DateTime(2024, 3, 9), period.To);
            // Days without objects are not kept.
            Assert.Equal(2, period.Days.Count);
            DiaryDay loadedDay = period.Days[0];
            // DiaryObject.Equals leaves the image out, so the pictures are checked one by one
            // below.
            Assert.Equal(day, loadedDay);
            Image image = loadedDay.Objects[1].Image;
            Assert.Equal(new Size(32, 24), image.Size);
            Assert.True(((Bitmap)image).GetPixel(10, 10).R > 200);
            // The later day's picture has the same link, img1, as the earlier one, and it must
            // still load as the red picture.
            Assert.True(((Bitmap)period.Days[1].Objects[0].Image).GetPixel(10, 10).R > 200);
            DiaryObject desk = Assert.Single(loaded.CommonDeskspace.DiaryObjects);
            Assert.Equal("desk1", desk.Link);
            Assert.True(((Bitmap)desk.Image).GetPixel(10, 10).B > 200);

            // The loaded pictures are saved again; with no periods left the notepad's still is.
            loaded.Period.Clear();
            // This is UTC because the loop compares it with GetLastWriteTimeUtc; the loop waits
            // until save.xml is newer than this second call.
            DateTime before = DateTime.UtcNow;
            up.SetUser(loaded, true);
            for (int i = 0; i < 50 && File.GetLastWriteTimeUtc(xml) < before; i++) Thread.Sleep(100);
            Thread.Sleep(500);
            User again = new UserProcessor().GetUser(folder);
            Assert.Empty(again.Period);
            // The notepad picture survives a second round, so pictures that were loaded can be
            // saved again.
            Assert.True(((Bitmap)Assert.Single(again.CommonDeskspace.DiaryObjects).Image).GetPixel(10, 10).B > 200);
        }

        [Fact]
        public void FontsAreFittedToTheWidthButNotBelowAPoint()
        {
            // Three hundred W's in 40 pixels must shrink the font below the starting 12 but keep
            // it above zero, while one W in 400 pixels keeps exactly 12.
            Font fitted = TextProcessor.FitString(new string('W', 300), 40, 12);
            Assert.True(fitted.Size > 0 && fitted.Size < 12);
            Assert.Equal(12, TextProcessor.FitString("W", 400, 12).Size);
        }

        [Fact]
        public void CloneGivesTheExportItsOwnCopy()
        {
            User user = new User { Name = "Anna" };
            user.add(new TimePeriod(DateTime.Today, DateTime.Today, "Holiday", new List<DiaryDay> { new DiaryDay(DateTime.Today) }));
            user.Period[0].Days[0].add(new DiaryObject("", 0, 0, 150, 150, 0, "text", "one"));
            // The copy gets its own periods, days and objects, so every change made below to the
            // copy leaves user as it was.
            User copy = user.Clone();
            copy.Name = "Bob";
            copy.Period[0].PeriodName = "Other";
            copy.Period[0].Days[0].Objects[0].Comment = "changed";
            copy.add(new TimePeriod());

            Assert.Equal("Anna", user.Name);
            Assert.Equal("Holiday", user.Period[0].PeriodName);
            Assert.Equal("one", user.Period[0].Days[0].Objects[0].Comment);
            Assert.Single(user.Period);
        }

        [Fact]
        public void SessionsAreReadFromTheSessionsFile()
        {
            string folder = App.NewFolder();
            // A folder with no Sessions folder gives an empty list.
            Assert.Empty(new SessionProcessor().ReadSessionFromFile(folder));
            Directory.CreateDirectory(Path.Combine(folder, "Sessions"));
            File.WriteAllText(Path.Combine(folder, "Sessions", "sessions.xml"), "<sessions><session>Start</session><session>Middle</session><session></session></sessions>");

            List<Session> sessions = new SessionProcessor().ReadSessionFromFile(folder);
            Assert.Equal(new[] { "Start", "Middle", "" }, sessions.Select(s => s.Description));
            // Numbers start at 1 in file order, and the empty third element still counts as a
            // session with description "".
            Assert.Equal(new[] { 1, 2, 3 }, sessions.Select(s => s.Number));
        }

        [Fact]
        public void LanguageFilesGiveTextsMonthsAndSessions()
        {
            // Program.Path holds exactly two language files, English and Nederlands.
            LanguageProcessor lp = new LanguageProcessor(Program.Path);
            Assert.Equal(new[] { "English", "Nederlands" }, lp.LanguagesList.Keys.OrderBy(k => k));

            Language dutch = lp.ReadLanguageFromFile("Nederlands");
            Assert.Equal("Nederlands", dutch.Lang);
            Assert.Equal("Opslaan", dutch.ButtonSaveText);
            Assert.Equal("Gegevens opslaan in: ", dutch.LabelSaveToText);
            // MonthName is zero-based, so index 2 is March.
            Assert.Equal("maart", dutch.MonthName[2]);
            Assert.Equal(4, dutch.SessionNames.Count);

            // Every text the English file sets is the one the program has built in.
            Language english = lp.ReadLanguageFromFile("English");
            Language builtIn = new Language();
            // Every string property except Lang is compared, so a text the English file sets
            // differently from the built-in default fails here.
            foreach (var property in typeof(Language).GetProperties().Where(p => p.PropertyType == typeof(string) && p.Name != "Lang"))
                Assert.Equal(property.GetValue(builtIn), property.GetValue(english));

            // An unknown language gives Lang "Default", and a folder without language files gives
            // an empty list.
            Assert.Equal("Default", lp.ReadLanguageFromFile("Klingon").Lang);
            Assert.Empty(new LanguageProcessor(App.NewFolder()).LanguagesList);
        }

        [Fact]
        public void ConfigIsSavedAndReadBack()
        {
            string folder = App.NewFolder();
            ConfigProcessor cp = new ConfigProcessor();
            // With no config file, the language comes back as English.
            Assert.Equal("English", cp.ReadConfigFromFile(folder).Language);

            cp.SaveConfig(folder, new Config { Language = "Nederlands", Sessions = 4 });
            Config config = cp.ReadConfigFromFile(folder);
            Assert.Equal("Nederlands", config.Language);
            Assert.Equal(4, config.Sessions);
        }

        [Fact]
        public void SettingsAreWrittenOnceAndTheirLanguageUpdated()
        {
            string folder = App.NewFolder();
            string settings = Path.Combine(folder, "brivodor", "save", "settings.ini");
            GraphicsProcessor gp = new GraphicsProcessor();

            // On a first run the save folder is made for the file.
            gp.SetSettings(folder, "English");
            // The second call leaves the file as it is: the language stays English.
            gp.SetSettings(folder, "Nederlands");
            Assert.Equal(new[] { "lang=English", "menus=True", "mousespeed=5" }, File.ReadAllLines(settings));

            // The third argument is the language written; here it already matches, so lang=English
            // stays.
            gp.UpdateSettings(folder, "English", "English");
            Assert.Equal("lang=English", File.ReadAllLines(settings)[0]);
            gp.UpdateSettings(folder, "English", "Nederlands");
            Assert.Equal(new[] { "lang=Nederlands", "menus=True", "mousespeed=5" }, File.ReadAllLines(settings));

            File.Delete(settings);
            // With the file deleted, UpdateSettings writes it again with the third argument's
            // language.
            gp.UpdateSettings(folder, "Nederlands", "English");
            Assert.Equal("lang=English", File.ReadAllLines(settings)[0]);
        }

        [Fact]
        public void EditorWorldsAreListedWithTheirThumbnails()
        {
            string folder = App.NewFolder();
            // This first call must create the editor folder and its thumb folder, since the lines
            // below write into both without creating them.
            Assert.Empty(EditorProcessor.GetEditorWorlds(folder));
            string editor = Path.Combine(folder, "brivodor", "save", "editor");
            File.WriteAllText(Path.Combine(editor, "12345-My_World"), "world");
            File.WriteAllText(Path.Combine(editor, "54321-No_Thumb"), "world");
            // editor.ini is not listed as a world; only the two numbered files are.
            File.WriteAllText(Path.Combine(editor, "editor.ini"), "settings");
            Picture(Color.Green).Save(Path.Combine(editor, "thumb", "12345-My_World.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);

            // Keys are paths that may use backslashes, so they are turned into slashes before the
            // file name is taken, which works on either separator.
            var worlds = EditorProcessor.GetEditorWorlds(folder).ToDictionary(w => Path.GetFileName(w.Key.Replace('\\', '/')), w => w.Value);
            Assert.Equal(new[] { "12345-My_World", "54321-No_Thumb" }, worlds.Keys.OrderBy(k => k));
            Assert.Equal(new Size(32, 24), worlds["12345-My_World"].Size);
            // A world with no thumbnail gets a 1x1 image instead.
            Assert.Equal(new Size(1, 1), worlds["54321-No_Thumb"].Size);
        }

        [Fact]
        public void YoutubeSearchGivesMatchesByViewCountUpToTheAmount()
        {
            YoutubeProcessor yp = new YoutubeProcessor();
            Thread.Sleep(500);
            // The GData stub searches its local catalog, matching each keyword against the title
            // or description without regard to case. The results are expected highest views first,
            // so sea00000001 matches through its text, a limit of 2 cuts the list, and cat piano
            // needs both words.
            Assert.Equal(new[] { "cat00000002", "sea00000001", "cat00000001" }, yp.Search("cat", 50).Entries.Select(v => v.VideoId));
            Assert.Equal(new[] { "cat00000002", "sea00000001" }, yp.Search("CAT", 2).Entries.Select(v => v.VideoId));
            Assert.Equal(new[] { "cat00000001" }, yp.Search("cat piano", 50).Entries.Select(v => v.VideoId));
            Assert.Empty(yp.Search("zebra", 50).Entries);
        }

        [Fact]
        public void WindowsCallsGiveRoundedRegionsAndTheStartScreen()
        {
            // Each corner is rounded with a 20x20 ellipse, so (1,1) and (98,48) fall outside the
            // region while the centre and (10,25) are inside.
            Region region = Region.FromHrgn(Program.CreateRoundRectRgn(0, 0, 100, 50, 20, 20));
            Assert.True(region.IsVisible(50, 25));
            Assert.True(region.IsVisible(10, 25));
            Assert.False(region.IsVisible(1, 1));
            Assert.False(region.IsVisible(98, 48));

            // App.Start sets up the config, language and screens of Program that the StartupScreen
            // below needs.
            App.Start();
            // The start screen hides the taskbar through user32, which the stand-in maps.
            using (new _BRIVODOR.View.Screens.StartupScreen()) { }
            // A 150x150 text item gets a rounded region: its corner at (0,0) is cut away and a
            // point near its centre stays inside.
            DiaryTextControl item = new DiaryTextControl(null, null, new DiaryObject("", 0, 0, 150, 150, 0, "text", ""));
            Assert.True(item.Region.IsVisible(75, 80));
            Assert.False(item.Region.IsVisible(0, 0));
        }
    }
}
