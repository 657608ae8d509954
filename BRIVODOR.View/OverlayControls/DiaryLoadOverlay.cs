using System;
using System.Windows.Forms;
using System.Drawing;
using _BRIVODOR.Model;
using _BRIVODOR.Controller;
using _BRIVODOR.View.Controls;
using _BRIVODOR.View.Arguments;
using _BRIVODOR.View.Screens;
using System.Threading;

namespace _BRIVODOR.View.OverlayControls
{
    /// <summary>
    /// Shows a maximized, borderless white form on the thread that creates it (the UI thread),
    /// then removes it after about half a second.
    /// </summary>
    public class DiaryLoadOverlay
    {
        /// <summary>
        /// The field is static, so each new instance replaces the form of the one before; each
        /// timer keeps its own form in its Tag.
        /// </summary>
        public static DiarySaveScreen saveform;

        public DiaryLoadOverlay()
        {
            // The form and its timer belong to the calling thread, so their messages are handled
            // by its message loop once the caller returns to it.
            saveform = new _BRIVODOR.View.Screens.DiarySaveScreen();
            saveform.WindowState = FormWindowState.Maximized;
            saveform.FormBorderStyle = FormBorderStyle.None;
            saveform.BackColor = Color.White;
            saveform.Show();

            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Tick += new EventHandler(t_Tick);
            t.Tag = saveform;
            t.Interval = 500;
            t.Enabled = true;
            t.Start();
        }

        /// <summary>
        /// Runs on the thread that created the timer, as a Windows Forms timer does. Stopping and
        /// disposing the timer here makes it fire only once. It removes the form it was started
        /// with, even when a later overlay has replaced saveform.
        /// </summary>
        static void t_Tick(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
            DiarySaveScreen form = (DiarySaveScreen)t.Tag;
            form.WindowState = FormWindowState.Normal;
            form.Size = new Size(0, 0);
            t.Stop();
            t.Dispose();
            form.Dispose();
        }
    }
}
