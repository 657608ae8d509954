/*
 * A maximised, borderless white window that sits behind the other screens as a backdrop. It can
 * fade in from transparent using a timer. Whenever it gets focus, it hands the focus on to the
 * start or diary screen if one of them is the active screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace _BRIVODOR.View.Screens
{
    public class BackScreen : Form
    {
        /// <summary>
        /// Created anew by each ShowForm call and only disabled when the fade ends, never released
        /// here.
        /// </summary>
        private System.Timers.Timer tmrFade;
        public BackScreen()
        {
            InitializeComponent();
            this.GotFocus += new EventHandler(BackScreen_GotFocus);

            this.Icon = new Icon(Program.Path + "\\Icons\\mainicon.ico");

            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.BackColor = ColorTranslator.FromHtml("#ffffff");
            this.WindowState = FormWindowState.Maximized;
            this.FormBorderStyle = FormBorderStyle.None;
            // Showing from the constructor means the backdrop is visible as soon as it is built.
            this.Show();
        }

        /// <summary>
        /// TOOLWINDOW prevents the overlay from showing up when alt+tabbing
        /// </summary>
        protected override
            CreateParams CreateParams
        {
            get
            {
                CreateParams prms = base.CreateParams;
                prms.ExStyle |= 0x80;
                return prms;
            }
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one leaves ShowInTaskbar at its default.
        /// </summary>
        public BackScreen(bool fadein)
        {
            InitializeComponent();
            this.GotFocus += new EventHandler(BackScreen_GotFocus);

            this.Icon = new Icon(Program.Path + "\\Icons\\mainicon.ico");

            this.ShowIcon = true;
            this.BackColor = ColorTranslator.FromHtml("#ffffff");
            this.WindowState = FormWindowState.Maximized;
            this.FormBorderStyle = FormBorderStyle.None;
            // With fadein, starting fully transparent before Show keeps the white window from
            // flashing at full strength before the fade begins; without it, it shows at once.
            this.Opacity = fadein ? 0d : 1d;
            this.Show();

            if (fadein) this.ShowForm();
        }

        public void ShowForm()
        {

            this.BringToFront();

            // A 20 ms interval with 0.05 per tick gives a fade of roughly 19 to 20 ticks, about
            // 0.4 seconds.
            tmrFade = new System.Timers.Timer(20d);
            // Raises Elapsed on the form's UI thread, so the handler can change Opacity directly.
            tmrFade.SynchronizingObject = this;
            tmrFade.Elapsed += new System.Timers.ElapsedEventHandler(FadeIn_Elapsed);
            tmrFade.Enabled = true;
        }

        private void FadeIn_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.Opacity += 0.05d;

            // Stopping at 0.95 and snapping to 1 ends the fade even if the summed steps never land
            // exactly on 1.
            if (this.Opacity >= 0.95d)
            {
                this.Opacity = 1d;
                tmrFade.Enabled = false;
            }
        }

        public void BackScreen_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // Only these two screens are activated (brought in front with the focus). For any
                // other active screen the backdrop keeps focus.
                if (Program.activescreen == Program.ActiveScreen.StartScreen || Program.activescreen == Program.ActiveScreen.DiaryScreen)
                {
                    // The null checks skip activation when the matching screen has not been
                    // created.
                    if (Program.activescreen == Program.ActiveScreen.StartScreen && Program.startupscreen != null)
                        Program.startupscreen.Activate();
                    else if (Program.activescreen == Program.ActiveScreen.DiaryScreen && Program.diaryscreen != null)
                        Program.diaryscreen.Activate();
                }
            }
            catch { }
        }

        #region Dispose

        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and sets the window's title text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "BackScreen";
        }
        #endregion
    }
}
