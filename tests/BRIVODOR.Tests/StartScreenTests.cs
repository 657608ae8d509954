/*
 * Drives the start screen and the version screen through their private handlers: where data is
 * saved, personal data, ordered session checkboxes, adding, removing and opening periods, changing
 * the language, the save-as copy and help. The constructor calls App.Start and takes
 * Program.startupscreen, so each test begins on that screen and works on the program's user and
 * config. App.Answer answers the message boxes, and the list it returns is compared with the
 * language texts expected, so each check also proves which message, if any, was shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using _BRIVODOR.Model;
using _BRIVODOR.View;
using _BRIVODOR.View.Controls;
using _BRIVODOR.View.Screens;
using Xunit;

namespace BRIVODOR.Tests
{
    public class StartScreenTests
    {
        private readonly StartupScreen screen;

        public StartScreenTests()
        {
            App.Start();
            screen = Program.startupscreen;
        }

        /// <summary>
        /// Reports whether a choice on the version screen pulses monitorobject. A second thread
        /// plays the part of Main and waits on it for at most 5 s. The loop waits until that thread
        /// holds the lock, and the empty lock can only be taken once Monitor.Wait has let it go, so
        /// choose runs only while the thread is really waiting and no pulse is missed. Returns
        /// false if the wait times out.
        /// </summary>
        private static bool ReleasesMain(VersionScreen version, Action choose)
        {
            bool released = false, waiting = false;
            Thread main = new Thread(() =>
            {
                lock (version.monitorobject)
                {
                    waiting = true;
                    released = Monitor.Wait(version.monitorobject, 5000);
                }
            });
            main.Start();
            while (!waiting) Thread.Sleep(10);
            lock (version.monitorobject) { }
            choose();
            main.Join();
            return released;
        }

        [Fact]
        public void VersionChoicesSetWhereTheDataLives()
        {
            VersionScreen version = new VersionScreen();
            // A new Config takes the user's application data folder as its save path.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), new Config().SavePath);

            // The home version sets the save path, here the test save folder, and releases Main.
            Assert.True(ReleasesMain(version, () => App.Call(version, "HomeVersionButton_Click", null, EventArgs.Empty)));
            Assert.Equal(App.SaveFolder, Program.config.SavePath);

            string picked = App.NewFolder();
            try
            {
                // The clinic version asks for a folder; OK with a picked path stores that path and
                // releases Main.
                Assert.True(ReleasesMain(version, () => App.Answer(DialogResult.OK,
                    () => App.Call(version, "ClinicVersionButton_Click", null, EventArgs.Empty),
                    dialog => ((FolderBrowserDialog)dialog).SelectedPath = picked)));
                Assert.Equal(picked, Program.config.SavePath);

                // Cancelling the folder dialog keeps the path and keeps Main waiting.
                Assert.False(ReleasesMain(version, () => App.Answer(DialogResult.Cancel,
                    () => App.Call(version, "ClinicVersionButton_Click", null, EventArgs.Empty))));
                Assert.Equal(picked, Program.config.SavePath);
            }
            finally { Program.config.SavePath = App.SaveFolder; }
        }

        [Fact]
        public void PersonalDataIsSavedWithThePickedDateOrAMessage()
        {
            App.Field<_BRIVODOR.View.Controls.TextBox>(screen, "TextboxNaam").Text = "Anna";
            // A box that still shows its placeholder counts as no date: saving shows the date
            // error and leaves Birthdate at 1 January 2000.
            App.Field<_BRIVODOR.View.Controls.TextBox>(screen, "TextboxGeboortejaar").Text = Program.language.TextBoxGeboortejaarText;

            List<string> shown = App.Answer(DialogResult.OK, () => App.Call(screen, "ButtonSave_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { Program.language.MessageBdateErrorText }, shown);
            Assert.Equal(new DateTime(2000, 1, 1), Program.user.Birthdate);

            // A click on the disabled box goes to its parent, as under Mono: that opens the picker.
            Control box = App.Field<_BRIVODOR.View.Controls.TextBox>(screen, "TextboxGeboortejaar");
            DateScroller picker = App.Field<DateScroller>(screen, "DateScroller");
            App.Call(box.Parent, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 100, 10, 0));
            // Confirming a date in the picker saves the name and the date, and the box shows the
            // date as day-month-year, 03-05-1980.
            picker.SetCurrentDate(new DateTime(1980, 5, 3), true);
            shown = App.Answer(DialogResult.OK, () => App.Call(screen, "SaveDateButton_Click", null, EventArgs.Empty));

            Assert.Equal(new[] { Program.language.MessageSaveConfirmText }, shown);
            Assert.Equal("Anna", Program.user.Name);
            Assert.Equal(new DateTime(1980, 5, 3), Program.user.Birthdate);
            Assert.Equal("03-05-1980", box.Text);

            // Opened again, the picker starts at the saved date.
            picker.SetCurrentDate(new DateTime(1990, 1, 1), true);
            App.Call(box.Parent, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 100, 10, 0));
            Assert.Equal(new DateTime(1980, 5, 3), picker.GetCurrentDate());
        }

        /// <summary>
        /// Walks the repeater's control tree depth first and collects every checkbox in visiting
        /// order; find starts as null so the lambda can call itself.
        /// </summary>
        private CheckBox[] SessionBoxes()
        {
            List<CheckBox> boxes = new List<CheckBox>();
            Action<Control> find = null;
            find = c => { foreach (Control child in c.Controls) { if (child is CheckBox) boxes.Add((CheckBox)child); find(child); } };
            find(App.Field<SessionRepeater>(screen, "SessionRepeater"));
            return boxes.ToArray();
        }

        [Fact]
        public void SessionsAreCheckedInOrderAndExportShowsAfterTheLast()
        {
            CheckBox[] boxes = SessionBoxes();
            // There is one box per session name, and the user's TotalSessions matches that count.
            Assert.Equal(Program.language.SessionNames.Count, boxes.Length);
            Assert.Equal(boxes.Length, Program.user.TotalSessions);

            // A later session can't be checked before the next one, and needs no confirmation.
            Assert.Empty(App.Answer(DialogResult.Yes, () => boxes[2].Checked = true));
            Assert.False(boxes[2].Checked);

            // Answering No keeps the session open.
            Assert.Equal(new[] { Program.language.QSessionCompleted }, App.Answer(DialogResult.No, () => boxes[0].Checked = true));
            Assert.False(boxes[0].Checked);
            Assert.Equal(0, Program.user.Session);

            // Checking the boxes in order, with Yes each time, raises Session by one per box up to
            // the count; after the last one the export button is added to the screen.
            foreach (CheckBox box in boxes)
                App.Answer(DialogResult.Yes, () => box.Checked = true);
            Assert.Equal(boxes.Length, Program.user.Session);
            Control export = App.Field<Control>(screen, "exportButton");
            Assert.Contains(export, screen.Controls.Cast<Control>());
            Assert.Equal(Program.language.ButtonExportText, export.Text);

            // Only the last checked session can be unchecked; that hides Export again.
            Assert.Empty(App.Answer(DialogResult.Yes, () => boxes[0].Checked = false));
            Assert.Equal(boxes.Length, Program.user.Session);
            Assert.Equal(new[] { Program.language.QSessionUnCheckText }, App.Answer(DialogResult.Yes, () => boxes[boxes.Length - 1].Checked = false));
            Assert.Equal(boxes.Length - 1, Program.user.Session);
            Assert.DoesNotContain(export, screen.Controls.Cast<Control>());
        }

        /// <summary>
        /// Fills in the description and both date scrollers, then clicks add, answering any message
        /// OK; returns the texts shown, which is empty on success.
        /// </summary>
        private List<string> AddPeriod(string description, DateTime from, DateTime to)
        {
            App.Field<_BRIVODOR.View.Controls.TextBox>(screen, "TextboxDescription").Text = description;
            App.Field<DateScroller>(screen, "DateScrollerFrom").SetCurrentDate(from, true);
            App.Field<DateScroller>(screen, "DateScrollerTo").SetCurrentDate(to, true);
            return App.Answer(DialogResult.OK, () => App.Call(screen, "ButtonAddPeriod_Click", null, EventArgs.Empty));
        }

        [Fact]
        public void PeriodsNeedADescriptionAndFromNotAfterTo()
        {
            // The placeholder counts as no description, just like an empty box, and a From day
            // after To gives DateFailureText; none of these three adds a period.
            Assert.Equal(new[] { Program.language.ErrorPeriodNameText }, AddPeriod(Program.language.TextboxDescriptionWrapperText, DateTime.Today, DateTime.Today));
            Assert.Equal(new[] { Program.language.ErrorPeriodNameText }, AddPeriod("", DateTime.Today, DateTime.Today));
            Assert.Equal(new[] { Program.language.DateFailureText }, AddPeriod("Holiday", DateTime.Today.AddDays(1), DateTime.Today));
            Assert.Empty(Program.user.Period);

            // The dates the screen starts with, today and today, make a one-day period.
            Program.SwitchToStartScreen();
            // Only the description is set here, so the dates are whatever the switch above left in
            // the scrollers.
            App.Field<_BRIVODOR.View.Controls.TextBox>(screen, "TextboxDescription").Text = "Holiday";
            Assert.Empty(App.Answer(DialogResult.OK, () => App.Call(screen, "ButtonAddPeriod_Click", null, EventArgs.Empty)));

            TimePeriod period = Assert.Single(Program.user.Period);
            Assert.Equal("Holiday", period.PeriodName);
            Assert.Equal(DateTime.Today, period.From);
            Assert.Equal(period.From, period.To);
            // After a successful add the description box goes back to its placeholder.
            Assert.Equal(Program.language.TextboxDescriptionWrapperText, App.Field<_BRIVODOR.View.Controls.TextBox>(screen, "TextboxDescription").Text);
        }

        /// <summary>
        /// The period table is the repeater's first control; each row's controls carry the period
        /// index in Tag, and which picks the kind of control, the remove button or the label.
        /// </summary>
        private Control PeriodControl(Func<Control, bool> which, int index)
        {
            Control table = App.Field<PeriodRepeater>(screen, "PeriodRepeater").Controls[0];
            return table.Controls.Cast<Control>().Where(which).Single(c => Convert.ToInt32(c.Tag) == index);
        }

        [Fact]
        public void PeriodsAreRemovedAfterConfirmationAndOpenInTheDiary()
        {
            AddPeriod("First", DateTime.Today, DateTime.Today);
            AddPeriod("Second", DateTime.Today, DateTime.Today);
            Func<Control, bool> remove = c => c.Text == Program.language.ButtonDeleteText;

            // No keeps both periods; Yes removes period 0 and leaves Second at index 0.
            Assert.Equal(new[] { Program.language.RemoveText }, App.Answer(DialogResult.No, () => App.Call(App.Field<PeriodRepeater>(screen, "PeriodRepeater"), "removebutton_Click", PeriodControl(remove, 0), EventArgs.Empty)));
            Assert.Equal(2, Program.user.Period.Count);
            App.Answer(DialogResult.Yes, () => App.Call(App.Field<PeriodRepeater>(screen, "PeriodRepeater"), "removebutton_Click", PeriodControl(remove, 0), EventArgs.Empty));
            Assert.Equal("Second", Assert.Single(Program.user.Period).PeriodName);

            // The label is told apart from the remove button by having child controls; clicking it
            // opens period 0 in the diary, whose name box then shows Second.
            App.Call(App.Field<PeriodRepeater>(screen, "PeriodRepeater"), "periodlabel_Click", PeriodControl(c => !remove(c) && c.Controls.Count > 0, 0), EventArgs.Empty);
            Assert.Equal(0, Program.user.ActivePeriod);
            Assert.Equal(Program.ActiveScreen.DiaryScreen, Program.activescreen);
            Assert.Equal("Second", App.Field<_BRIVODOR.View.Controls.TextBox>(Program.diaryscreen, "PeriodNameTextbox").Text);
        }

        [Fact]
        public void LanguageChangeWritesConfigAndSettings()
        {
            // Both files are deleted in finally, and Language is set back to English so that later
            // tests start in English.
            string config = Path.Combine(Program.appPath, "brivodor", "config", "config.cfg");
            string settings = Path.Combine(Program.appPath, "brivodor", "save", "settings.ini");
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            Program.gp.SetSettings(Program.appPath, Program.language.Lang);
            ComboBox languages = App.Field<ComboBox>(screen, "languageComboBox");
            Assert.Contains("Nederlands", languages.Items.Cast<object>().Select(o => o.ToString()));
            try
            {
                // SaveOptionsButton_Click's steps, without the restart it ends with.
                Assert.False((bool)App.Call(screen, "LanguageChanged", "English"));
                Assert.True((bool)App.Call(screen, "LanguageChanged", "Nederlands"));
                Program.gp.UpdateSettings(Program.appPath, Program.language.Lang, "Nederlands");

                Assert.Equal("Nederlands", Program.cp.ReadConfigFromFile(Program.appPath).Language);
                // After SetSettings and UpdateSettings, settings.ini holds exactly these three
                // lines, with lang now Nederlands.
                Assert.Equal(new[] { "lang=Nederlands", "menus=True", "mousespeed=5" }, File.ReadAllLines(settings));
                // Reading the Nederlands language file yields its own shutdown button text.
                Assert.Equal("Afsluiten", Program.lp.ReadLanguageFromFile("Nederlands").ButtonShutdownText);
            }
            finally
            {
                Program.config.Language = "English";
                File.Delete(config);
                File.Delete(settings);
            }
        }

        [Fact]
        public void SaveAsCopiesTheSaveFolderOnceAfterConfirmation()
        {
            // A saved user must be in the save folder before it can be copied; WaitForSave is
            // given the moment taken just before the save.
            Program.user.Name = "Anna";
            DateTime before = DateTime.UtcNow;
            Program.SaveUser(false);
            App.WaitForSave(before);
            string target = App.NewFolder();
            App.Field<System.Windows.Forms.TextBox>(screen, "exportSaveTextBox").Text = target;

            // The question names the target folder; No copies nothing.
            Assert.Equal(new[] { Program.language.LabelSaveToText + target + "?" }, App.Answer(DialogResult.No, () => App.Call(screen, "exportSaveButton_Click", null, EventArgs.Empty)));
            Assert.False(Directory.Exists(Path.Combine(target, "brivodor")));

            List<string> shown = App.Answer(DialogResult.Yes, () => App.Call(screen, "exportSaveButton_Click", null, EventArgs.Empty));
            Assert.Equal(Program.language.MessageExportSuccessText, shown.Last());
            Assert.Equal("Anna", new _BRIVODOR.Controller.UserProcessor().GetUser(target).Name);

            // The files are there already: the copy is refused.
            shown = App.Answer(DialogResult.Yes, () => App.Call(screen, "exportSaveButton_Click", null, EventArgs.Empty));
            // A second copy into the same target fails because brivodor is already there.
            Assert.Equal(Program.language.MessageExportFailText, shown.Last());
            // Copying into a folder that does not exist returns false.
            Assert.False(_BRIVODOR.Controller.UserProcessor.copySaveFolder(App.SaveFolder, Path.Combine(target, "missing")));
        }

        [Fact]
        public void HelpShowsThePageOfTheLanguage()
        {
            // Opens the help screen; finally hides it again so that later tests do not find it
            // visible.
            App.Call(screen, "helpButton_Click", null, EventArgs.Empty);
            try
            {
                Assert.True(Program.helpScreen.Visible);
                // Whole on the screen, 20 px in from its right edge.
                Assert.Equal(Screen.PrimaryScreen.WorkingArea.Width - 20, Program.helpScreen.Right);
                Assert.True(Program.helpScreen.Left >= 0);
                // Mono's WebBrowser has no engine and keeps no Url: the page it is given must exist.
                Assert.True(File.Exists(Path.Combine(Program.Path, "Editor", "help", "English", "index.html")));
            }
            finally { Program.helpScreen.Hide(); }
        }
    }
}
