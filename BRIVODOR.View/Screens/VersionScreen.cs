/*
 * A full-screen, borderless start-up form where the user picks one of two buttons before the rest
 * of start-up goes on. Program.Main runs Display on a separate STA thread, where Display builds
 * the form and runs its own message loop, and Main waits on monitorobject. The home button pulses
 * that monitor at once. The clinic button pulses it only after a folder has been chosen and stored
 * in Program.config.SavePath.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _BRIVODOR.View.Controls;
using _BRIVODOR.Model;

namespace _BRIVODOR.View.Screens
{
    public class VersionScreen:Form
    {
        private _BRIVODOR.View.Controls.Panel versionSelectPanel;
        private _BRIVODOR.View.Controls.Button homeVersionButton, clinicVersionButton;
        private FolderBrowserDialog fbd;

        /// <summary>
        /// Main waits on this object and a Pulse from a button handler releases it; Monitor
        /// requires both the wait and the pulse to hold its lock.
        /// </summary>
        public object monitorobject = new object();

        public VersionScreen()
        {

        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams paramsHack = base.CreateParams;
                // WS_EX_TOOLWINDOW keeps the window out of the Alt+Tab list.
                const int WS_EX_TOOLWINDOW = 0x00000080;
                paramsHack.ExStyle = paramsHack.ExStyle | WS_EX_TOOLWINDOW;
                return paramsHack;
            }
        }

        public void Display()
        {
            Width = 700;
            Height = 510;
            BackColor = Color.White;
            BackColor = System.Drawing.ColorTranslator.FromHtml("#ffffff");

            WindowState = FormWindowState.Maximized;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;

            this.Location = new System.Drawing.Point(0,0);

            //Build the version select panel
            versionSelectPanel =
                new _BRIVODOR.View.Controls.Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(Size.Width - 50, Size.Height - 50), new Point(25, 25), Color.White);
            // Places the panel at (screen width - form width + 50) / 2 across; a 700-pixel form on
            // a 1280-pixel screen gives 315.
            versionSelectPanel.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Width + 50) / 2, (Screen.PrimaryScreen.Bounds.Height - this.Height + 50) / 2);

            this.Controls.Add(versionSelectPanel);

            versionSelectPanel.Controls.Add(
                homeVersionButton =
                    new _BRIVODOR.View.Controls.Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(600, 200), new Point(25, 25), Color.White, Program.language.ButtonVersionHomeText, new EventHandler(HomeVersionButton_Click))
                    );
            versionSelectPanel.Controls.Add(
                clinicVersionButton =
                    new _BRIVODOR.View.Controls.Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(600, 200), new Point(25, 235), Color.White, Program.language.ButtonVersionPortText, new EventHandler(ClinicVersionButton_Click))
                    );

            homeVersionButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            clinicVersionButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#3D5266"));
            this.FormBorderStyle = FormBorderStyle.None;

            Show();
            BringToFront();
            // Application.Run blocks this thread in the form's message loop, so button clicks are
            // handled here and not on Main's thread.
            Application.Run(this);
        }

        private void HomeVersionButton_Click(object sender, EventArgs e)
        {
            lock (monitorobject)
            {
                System.Threading.Monitor.Pulse(monitorobject);
            }
        }

        private void ClinicVersionButton_Click(object sender, EventArgs e)
        {
            fbd = new FolderBrowserDialog();
            fbd.RootFolder = Environment.SpecialFolder.Desktop;
            DialogResult result = fbd.ShowDialog();

            // If the dialog is cancelled, nothing is pulsed and Main keeps waiting.
            if (result == DialogResult.OK)
            {
                // Stored before the pulse, so Main finds the chosen folder when it goes on to load
                // the user from SavePath.
                Program.config.SavePath = fbd.SelectedPath;
                lock (monitorobject)
                {
                    System.Threading.Monitor.Pulse(monitorobject);
                }
            }
        }
    }
}
