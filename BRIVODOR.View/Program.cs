using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Linq;
using _BRIVODOR.View.Screens;
using _BRIVODOR.View.Controls;
using _BRIVODOR.View.Arguments;
using _BRIVODOR.Model;
using _BRIVODOR.Controller;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;
using Timer = System.Windows.Forms.Timer;

namespace _BRIVODOR.View
{
    /// <summary>
    /// Holds the shared screens, user state and processors that every screen reaches through static
    /// fields.
    /// </summary>
    static class Program
    {
        public static readonly string Path = Directory.GetParent(Application.ExecutablePath).ToString();
        public static readonly string appPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

        //SCREENS
        public static StartupScreen startupscreen;
        public static DiaryScreen diaryscreen;
        public static HelpScreen helpScreen;
        public static BackScreen backScreen;
        public static VersionScreen versionScreen;

        public static ActiveScreen activescreen = ActiveScreen.StartScreen;
        public enum ActiveScreen { StartScreen, DiaryScreen };
        //USER
        public static User user;
        public static List<Session> sessions;
        public static Config config;
        public static Language language;

        //PROCESSORS
        public static UserProcessor up = new UserProcessor();
        public static ImageProcessor ip = new ImageProcessor();
        public static LanguageProcessor lp = new LanguageProcessor(Path);
        public static SessionProcessor sp = new SessionProcessor();
        public static ConfigProcessor cp = new ConfigProcessor();
        public static GraphicsProcessor gp = new GraphicsProcessor();
        public static YoutubeProcessor yp = new YoutubeProcessor();
        public static MediaProcessor mp = new MediaProcessor();

        public static Thread versionthread;

        /// <summary>
        /// Layout offsets relative to a 1040x740 baseline. Controls add them to their fixed sizes.
        /// </summary>
        public static int widthoffset = 0, heightoffset = 0;

        public static readonly BaseControl.ControlTheme buttonTheme = BaseControl.ControlTheme.ButtonBlackBorder;
        public static Color basescreenbackcolor = System.Drawing.ColorTranslator.FromHtml("#DCDCDC");
        public static Color diarybackscreencolor = System.Drawing.ColorTranslator.FromHtml("#3D5266");

        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        public static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect, // x-coordinate of upper-left corner
            int nTopRect, // y-coordinate of upper-left corner
            int nRightRect, // x-coordinate of lower-right corner
            int nBottomRect, // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
        );

        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// The rounded rectangle from (0, 0) as a Region; the handle CreateRoundRectRgn makes is
        /// freed once Region.FromHrgn has copied it.
        /// </summary>
        public static Region RoundedRegion(int width, int height, int ellipse)
        {
            IntPtr handle = CreateRoundRectRgn(0, 0, width, height, ellipse, ellipse);
            Region region = Region.FromHrgn(handle);
            DeleteObject(handle);
            return region;
        }

        /// <summary>
        /// Adds up the Location of the control and of every ancestor. For a top-level form this is
        /// just its own Location.
        /// </summary>
        public static Point LocationOnClient(Control c)
        {
            Point point = c.Location;

            while (c.Parent != null)
            {
                c = c.Parent;
                point.Offset(c.Location);
            }
            return point;
        }

        public static void SwitchToStartScreen()
        {
            activescreen = ActiveScreen.StartScreen;
            startupscreen.InitStartScreen();
            // The target screen is initialised now and brought to the front 300 ms later by the
            // tick handler.
            Timer starttimer = new Timer();
            starttimer.Interval = 300;
            starttimer.Tick += new EventHandler(starttimer_Tick);
            starttimer.Enabled = true;
            starttimer.Start();
        }

        private static void starttimer_Tick(System.Object sender, System.EventArgs e)
        {
            Timer t = (Timer)sender;
            // The timer is stopped on its first tick, so the swap happens only once per switch.
            t.Stop();
            diaryscreen.SendToBack();
            startupscreen.BringToFront();
        }

        public static void SwitchToDiaryScreen()
        {
            activescreen = ActiveScreen.DiaryScreen;
            diaryscreen.InitDiaryScreen();
            Timer diarytimer = new Timer();
            diarytimer.Interval = 300;
            diarytimer.Tick += new EventHandler(diarytimer_Tick);
            diarytimer.Enabled = true;
            diarytimer.Start();
        }

        private static void diarytimer_Tick(System.Object sender, System.EventArgs e)
        {
            Timer t = (Timer)sender;
            t.Stop();
            startupscreen.SendToBack();
            diaryscreen.BringToFront();
        }

        /// <summary>
        /// Dit is het startpunt van de applicatie.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Schakel alle visuele stijlen in, zodat elementen er in het nieuwe
            // .NET Framework 2.0-uiterlijk uitzien.
            Application.EnableVisualStyles();

            // Update de standaard text renderer om te werken met het nieuwe
            // .NET Framework 2.0-uiterlijk. Zonder deze opdrachtregel zullen de
            // tekstelementen er anders uit zien.
            Application.SetCompatibleTextRenderingDefault(false);

            //Load config file
            config = cp.ReadConfigFromFile(appPath);
            language = lp.ReadLanguageFromFile(config.Language);

            //Load settings
            gp.SetSettings(appPath, config.Language);

            //Set sessions
            config.Sessions = language.SessionNames.Count();
            sessions = sp.MakeSessions(language.SessionNames);

            //Set up the versionscreen
            versionScreen = new VersionScreen();
            // WinForms UI, including FolderBrowserDialog, needs an STA thread.
            versionthread = new Thread(new ThreadStart(versionScreen.Display));
            versionthread.SetApartmentState(ApartmentState.STA);

            versionthread.Start();

            lock (versionScreen.monitorobject)
            {
                // Wait releases the lock and blocks until a version button pulses the monitor.
                System.Threading.Monitor.Wait(versionScreen.monitorobject);
            }

            //Load Loadscreen Screen
            LoadScreen.ShowLoadScreen();

            // Worked example: a 1920x1080 screen gives widthoffset 880 and heightoffset 340.
            // Screens of 800x600 or smaller get a fixed shrink instead.
            if(Screen.PrimaryScreen.Bounds.Width <= 800 && (Screen.PrimaryScreen.Bounds.Height <= 600))
            {
                widthoffset = -240;
                heightoffset = -140;
            }
            else
            {
                widthoffset = Screen.PrimaryScreen.Bounds.Width - 1040;
                heightoffset = Screen.PrimaryScreen.Bounds.Height - 740;
            }

            //Load User
            user = up.GetUser(config.SavePath);

            // When nothing is saved at SavePath, the user starts as a new user.
            if (user == null) user = new User();

            //Load Start Screen
            startupscreen = new StartupScreen();
            // The load screen stays up until the start screen is first shown.
            startupscreen.Shown += new EventHandler(LoadScreen.HideLoadScreen);
            startupscreen.Show();

            //Load Diary Screen
            diaryscreen = new DiaryScreen();
            diaryscreen.Show();

            //Load Backscreen
            backScreen = new BackScreen();
            backScreen.Show();

            //Load Help Screen
            helpScreen = new HelpScreen(Path);

            //Load views
            SwitchToStartScreen();

            // Message loop with no main form. Closing a screen does not end the application.
            Application.Run();
            SaveScreen.CloseSaveScreen();
        }

        public static void SaveUser(bool saveZip)
        {
            up.SetUser(user, saveZip);
        }

        /// <summary>
        /// Whether an item of the notepad or of any day links to the file; a media file that one
        /// still links to is not deleted with another item.
        /// </summary>
        public static bool IsLinked(string link)
        {
            return user.CommonDeskspace.DiaryObjects.Any(o => o.Link == link) || user.Period.Any(p => p.Days.Any(d => d.Objects.Any(o => o.Link == link)));
        }


    }
}
