using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _BRIVODOR.Model;
using _BRIVODOR.View;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.View.OverlayControls;
using _BRIVODOR.View.Screens;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRIVODOR.Tests
{
    /// <summary>
    /// Joins the program's parts as Program.Main does after the version choice, with the save
    /// folder in a fresh temporary folder; the tests share it, one at a time.
    /// </summary>
    static class App
    {
        public static string SaveFolder;

        public static void Start()
        {
            // Lets the timers of the last switch between screens run while its user is still there.
            Pump();
            if (Program.startupscreen == null || new Form[] { Program.startupscreen, Program.diaryscreen, Program.backScreen, Program.helpScreen }.Any(f => f.IsDisposed))
            {
                SaveFolder = SaveFolder ?? NewFolder();
                Program.config = Program.cp.ReadConfigFromFile(Program.appPath);
                Program.config.SavePath = SaveFolder;
                Program.language = Program.lp.ReadLanguageFromFile(Program.config.Language);
                Program.config.Sessions = Program.language.SessionNames.Count();
                Program.sessions = Program.sp.MakeSessions(Program.language.SessionNames);
                Program.user = Program.up.GetUser(Program.config.SavePath);
                Program.startupscreen = new StartupScreen();
                Program.diaryscreen = new DiaryScreen();
                Program.backScreen = new BackScreen();
                Program.helpScreen = new HelpScreen(Program.Path);
            }
            Program.user = new User();
            Program.SwitchToStartScreen();
        }

        /// <summary>
        /// A new user with one period, opened in the DiaryScreen as a click on it does.
        /// </summary>
        public static DiaryScreen OpenPeriod(DateTime from, DateTime to)
        {
            Start();
            Program.user.add(new TimePeriod(from, to, "Holiday", new List<DiaryDay>()));
            Program.user.ActivePeriod = 0;
            Program.SwitchToDiaryScreen();
            Pump();
            return Program.diaryscreen;
        }

        /// <summary>
        /// Runs the message loop for a while, so the program's timers tick.
        /// </summary>
        public static void Pump(int milliseconds = 400)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Settle();
        }

        /// <summary>
        /// The diary items on the panel of a DiaryScreen or of the Notepad.
        /// </summary>
        public static List<DiaryContainer> Items(Control screen)
        {
            return Field<Control>(screen, "DiaryControlsPanel").Controls.OfType<DiaryContainer>().ToList();
        }

        public static string ImageFile()
        {
            string file = Path.Combine(NewFolder(), "photo.png");
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(64, 48))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                    g.Clear(System.Drawing.Color.Red);
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            return file;
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "brivodor-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static object Call(object target, string method, params object[] args)
        {
            Settle();
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            finally { Settle(); }
        }

        /// <summary>
        /// Waits until the loading notice that the last step showed is gone: its timer ticks in the
        /// test thread's message loop.
        /// </summary>
        public static void Settle()
        {
            for (int i = 0; i < 250 && DiaryLoadOverlay.saveform != null && !DiaryLoadOverlay.saveform.IsDisposed; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public static T StaticField<T>(Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// Runs the action and answers each modal dialog it opens (message boxes, file and folder
        /// dialogs) with the answer, after letting fill fill in a file or folder dialog; returns the
        /// texts shown.
        /// </summary>
        public static List<string> Answer(DialogResult answer, Action action, Action<CommonDialog> fill = null)
        {
            List<string> texts = new List<string>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    FieldInfo owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                    texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    if (owner != null && fill != null) fill((CommonDialog)owner.GetValue(form));
                    form.DialogResult = answer;
                }
            };
            Settle();
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); Settle(); }
            return texts;
        }

        /// <summary>
        /// Waits for the background save thread to write save.xml.
        /// </summary>
        public static string WaitForSave(DateTime after)
        {
            string file = Path.Combine(SaveFolder, "brivodor", "save", "save.xml");
            for (int i = 0; i < 100 && !(File.Exists(file) && File.GetLastWriteTimeUtc(file) >= after); i++)
                System.Threading.Thread.Sleep(100);
            System.Threading.Thread.Sleep(300);
            return file;
        }
    }
}
