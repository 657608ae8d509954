/*
 * Shows a borderless, centered splash form on its own background thread with a BackScreen behind
 * it, and closes both once loading is declared finished. ShowLoadScreen starts that thread's
 * message loop. HideLoadScreen stops Program.versionthread and, after 1.5 seconds, clears the
 * shared static apprunning flag. A 100 ms timer on the splash thread polls that flag and closes
 * the form once it is false.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using _BRIVODOR.View.Controls;
using static _BRIVODOR.Controller.ImageProcessor;
using _BRIVODOR.Controller;

namespace _BRIVODOR.View.Screens
{
    public class LoadScreen : Form
    {
        private static Thread LoadScreenThread;
        /// <summary>
        /// Shared between threads: timer_Tick sets it false and t_Tick reads it on the splash
        /// thread.
        /// </summary>
        public static bool apprunning = true;
        private static LoadScreen loadscreen;
        private System.Timers.Timer tmrFade;


        public LoadScreen()
        {
            Width = 500;
            Height = 100;
            this.StartPosition = FormStartPosition.Manual;
            // Centers the form on the primary screen; a 1920 by 1080 screen gives (710, 490).
            this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - Width) / 2, (Screen.PrimaryScreen.Bounds.Height - Height) / 2);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;

            this.TopMost = true;

            this.Region = Program.RoundedRegion(Width, Height, 20);

            // A single 499 by 99 button fills the form and shows the loading text.
            _BRIVODOR.View.Controls.Button loadingButton = new _BRIVODOR.View.Controls.Button(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(499, 99), new Point(0, 0), Color.White, Program.language.LabelLoadingText, null, ControlIcon.Message, 44, Program.basescreenbackcolor);
            this.Controls.Add(loadingButton);

            this.Show();
            this.ShowForm();
        }

        public void ShowForm()
        {
            this.BringToFront();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x80;
                cp.Style &= ~0x02000000; // Turn off WS_CLIPCHILDREN
                return cp;
            }
        }

        public static void ShowLoadScreen()
        {
            // Both forms are created and run on this thread, so it owns loadscreen and back.
            LoadScreenThread = new Thread(new ThreadStart(() =>
            {
                loadscreen = new LoadScreen();

                BackScreen back = new BackScreen();
                back.ShowInTaskbar = false;
                back.TopMost = true;
                back.Show();

                loadscreen.TopMost = true;
                loadscreen.Show();

                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
                t.Tick += new EventHandler(t_Tick);
                t.Interval = 100;
                t.Enabled = true;
                t.Start();

                // Blocks until loadscreen closes, which t_Tick triggers.
                Application.Run(loadscreen);
                // The white screen behind the splash belongs to this thread as well.
                back.Close();
            }));

            // As a background thread it does not keep the process alive on exit.
            LoadScreenThread.IsBackground = true;
            LoadScreenThread.Start();
        }

        public static void HideLoadScreen(object sender, EventArgs e)
        {
            Program.versionthread.Abort();
            // This WinForms timer ticks on the calling thread's message loop, so HideLoadScreen
            // has to be called on a UI thread.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Tick += new EventHandler(timer_Tick);
            t.Interval = 1500;
            t.Enabled = true;
            t.Start();
        }

        private static void timer_Tick(object sender, EventArgs e)
        {
            apprunning = false;
            ((System.Windows.Forms.Timer)sender).Stop();
            ((System.Windows.Forms.Timer)sender).Dispose();
        }

        private static void t_Tick(object sender, EventArgs e)
        {
            // Only the tick after apprunning turns false closes the form and disposes this timer;
            // earlier ticks do nothing.
            if (apprunning == false)
            {
                loadscreen.Close();
                System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
                t.Stop();
                t.Dispose();
            }
        }
    }
}
