/*
 * Shows a small top-most saving notice, centred on the primary screen, together with a BackScreen.
 * Both run on a background thread with its own message loop, so the notice keeps responding while
 * the calling thread works. The static fields carry the thread and the forms from ShowSaveScreen
 * to CloseSaveScreen, which must be called after it. A second ShowSaveScreen overwrites those
 * fields.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using _BRIVODOR.View.Controls;
using static _BRIVODOR.Controller.ImageProcessor;

namespace _BRIVODOR.View.Screens
{
    public class SaveScreen : System.Windows.Forms.Form
    {
        static Thread SaveScreenThread;
        static SaveScreen savescreen;
        static BackScreen bs;

        public SaveScreen()
        {
            Width = 500;
            Height = 100;
            StartPosition = FormStartPosition.Manual;
            // For a 1920 by 1080 primary screen this gives (710, 490), the top-left corner that
            // centres the 500 by 100 window.
            Location = new Point((Screen.PrimaryScreen.Bounds.Width - Width) / 2, (Screen.PrimaryScreen.Bounds.Height - Height) / 2);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            Region = Program.RoundedRegion(Width, Height, 20);
           // Sized 499 by 99, one pixel inside the form, this button serves only as the label that
           // carries the saving text and icon.
           _BRIVODOR.View.Controls.Button label = new _BRIVODOR.View.Controls.Button(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(Width - 1, Height - 1), new Point(0, 0),Color.White,
                Program.language.LabelSavingText,null,ControlIcon.Refresh48,44,Program.basescreenbackcolor);

            Controls.Add(label);
            
            Show();
        }

        public static void ShowSaveScreen()
        {
            // Both forms are created on this thread so that its Application.Run loop owns their
            // window handles, and that loop ends when savescreen closes.
            SaveScreenThread = new Thread(new ThreadStart(delegate()
            {
               
                    savescreen = new SaveScreen();
                    bs = new BackScreen();
                    bs.TopMost = true;
                    bs.Show();
                savescreen.TopMost = true;
                    Application.Run(savescreen);
                
            }));
            // As a background thread, it cannot keep the process alive on its own.
            SaveScreenThread.IsBackground = true;
            SaveScreenThread.Start();
        }

        /// <summary>
        /// Closes the notice on its own thread and waits for that thread to end, so that no window
        /// is still being made when the process exits. Does nothing when no notice was shown.
        /// </summary>
        public static void CloseSaveScreen()
        {
            if (SaveScreenThread == null) return;
            SpinWait.SpinUntil(() => savescreen != null || !SaveScreenThread.IsAlive);
            if (SaveScreenThread.IsAlive) savescreen.Invoke(new MethodInvoker(savescreen.Close));
            SaveScreenThread.Join();
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x00000080;
                cp.Style &= ~0x02000000;
                return cp;
            }
        }
    }
}
