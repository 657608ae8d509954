/*
 * Shows the help pages in a borderless, always-on-top window with rounded corners, a close button
 * and a title label. The window can be dragged by its background and resized from a small corner
 * icon. The constructor builds everything once and leaves the form hidden, and closing only hides
 * it again, so the same instance is reused. Dragging and resizing each set a flag on left-button
 * down, act on it in MouseMove and clear it on left-button up. During a resize the label, browser
 * and back button are hidden, and they are laid out again only on release.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using _BRIVODOR.View.Controls;
using Label = _BRIVODOR.View.Controls.Label;
using Button = _BRIVODOR.View.Controls.Button;
using Panel = System.Windows.Forms.Panel;

namespace _BRIVODOR.View.Screens
{
    /// <summary>
    /// The HelpScreen class components a help screen displayed by clicking the help button.
    /// </summary>
    public class HelpScreen : Form
    {
        WebBrowser browser;

        public WebBrowser Browser
        {
            get { return browser; }
            set { browser = value; }
        }

        Label helpLabel;
        Button backButton;
        Panel resizeicon;

        /// <summary>
        /// Builds the help screen.
        /// </summary>
        /// <param name="path">The application folder that holds the help pages.</param>
        public HelpScreen(string path)
        {
            drawHelpScreen(path);
        }

        private void BackButton_Click(object o, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// This method make the helpscreen visible and it's draggeble and resizeble
        /// It also add the controls to the helpscreen
        /// </summary>
        /// <param name="path"></param>
        private void drawHelpScreen(string path)
        {
            // The start screen must already exist when this runs. The window takes a quarter of
            // its width and its full height, at least 300 by 500; a 1000-pixel-wide start screen
            // gives 250, which is raised to 300.
            int width = Program.startupscreen.Width / 4;
            int height = Program.startupscreen.Height;
            string helpUrl = "";

            if (width < 300) width = 300;
            if (height < 500) height = 500;

            this.StartPosition = FormStartPosition.Manual;
            this.TopMost = true;
            this.Hide();
            this.FormBorderStyle = FormBorderStyle.None;
            this.Size = new Size(width, height);
            // Placed 20 px in from the right edge of the back screen, level with the top of the
            // start screen. The maximized back screen is as wide as the working area; its own Size
            // can still be the default when this runs under Mono.
            this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - width - 20, Program.startupscreen.Location.Y);
            // Clips the form to its own size with corners rounded by a 20-pixel ellipse;
            // Resize_MouseMove rebuilds this region for each new size.
            Region = Program.RoundedRegion(width, height, 20);
            this.BackColor = System.Drawing.ColorTranslator.FromHtml("#647585");
            Controls.Add(
                backButton =
                    new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(100, 30), new Point(10, 10), Color.White, Program.language.ButtonCloseText, new EventHandler(BackButton_Click))
            );
            Controls.Add(
                helpLabel =
                    new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(150, 30), new Point(width - 160, 10), Color.White, BaseControl.ControlTextAlign.Center, Program.language.ButtonHelpText, System.Drawing.ColorTranslator.FromHtml("#647585"))
            );

            this.browser = new WebBrowser();
            // Fills the form below the 50-pixel header band with a 10-pixel margin on each side;
            // Resize_MouseUp recomputes the same size.
            browser.Size = new Size(this.Width - 20, this.Height - 60);
            browser.Location = new Point(10, 50);
            //if language is not in the Editor folder just chose the dutch language option
            if (Directory.Exists(path + "\\Editor\\help\\" + Program.language.Lang))
                helpUrl = (path + "\\Editor\\help\\" + Program.language.Lang + "\\index.html");
            else
                helpUrl = (path + "\\Editor\\help\\Nederlands\\index.html");
            // The file path becomes a file URI, and setting Url makes the browser load it.
            browser.Url = new Uri(helpUrl);
            Controls.Add(browser);
            
            //add resize icon
            resizeicon = new Panel();
            // The 10-pixel grip sits in the bottom-right corner, and Resize_MouseMove moves it
            // along as the size changes.
            resizeicon.Location = new Point(this.Width - 10, this.Height - 10);
            resizeicon.Size = new Size(10, 10);
            resizeicon.BackgroundImage = Program.ip.LoadIconImage(Program.Path, Controller.ImageProcessor.ControlIcon.resizeicon);
            resizeicon.MouseDown += new MouseEventHandler(Resize_MouseDown);
            resizeicon.MouseUp += new MouseEventHandler(Resize_MouseUp);
            resizeicon.MouseMove += new MouseEventHandler(Resize_MouseMove);
            resizeicon.Cursor = Cursors.SizeNWSE;

            Controls.Add(resizeicon);

            helpLabel.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#647585"));
            backButton.SetBackColor(System.Drawing.ColorTranslator.FromHtml("#647585"));

            //Add events for dragability
            this.MouseDown += new MouseEventHandler(Container_MouseDown);
            this.MouseUp += new MouseEventHandler(Container_MouseUp);
            this.MouseMove += new MouseEventHandler(Container_MouseMove);
        }

        /// <summary>
        /// Drag state is set only by presses on the form's own background, because child controls
        /// receive their own mouse events.
        /// </summary>
        bool dragInProgress = false;
        int MouseDownX = 0;
        int MouseDownY = 0;
        
        protected void Container_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the left button, whose release ends the drag, starts one.
            if (!dragInProgress && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                dragInProgress = true;
                MouseDownX = e.X;
                MouseDownY = e.Y;
            }
        }

        protected void Container_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                dragInProgress = false;
            }
        }

        protected void Container_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (dragInProgress)
            {
                Point pt = new Point();
                // LocationOnClient of a top-level form is its own Location. Adding how far the
                // cursor has moved from its mouse-down point keeps that point under the cursor:
                // grabbed at (40, 10) with the mouse now at (55, 12), the form moves 15 right and
                // 2 down.
                pt.X = (Program.LocationOnClient(this).X + (e.X - MouseDownX));
                pt.Y = (Program.LocationOnClient(this).Y + (e.Y - MouseDownY));
                this.Location = pt;
            }
        }

        /// <summary>
        /// Resize state, set by a left-button press on the corner icon.
        /// </summary>
        bool resizing = false;

        protected void Resize_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the left button, whose release ends the resize, starts one.
            if (!resizing && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                resizing = true;
                helpLabel.Hide();
                browser.Hide();
                backButton.Hide();
            }
        }

        protected void Resize_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                resizing = false;
                browser.Size = new Size(this.Width - 20, this.Height - 60);
                helpLabel.Location = new Point(this.Width - 160, 10);
                helpLabel.Show();
                browser.Show();
                backButton.Show();
                // When the right edge lies at x = 2 or less, the window moves 10 pixels right, and
                // the next line does the same downward for the bottom edge. A window at x = -310
                // with width 300 has its right edge at -10, so it moves to -300.
                if (!(Location.X + Size.Width > 2)) Location = new Point(Location.X + 10, Location.Y);
                if (!(Location.Y + Size.Height > 2)) Location = new Point(Location.X, Location.Y + 10);
            }
        }

        protected void Resize_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (resizing)
            {
                // The new size is the distance from the window's top-left corner to the cursor in
                // screen coordinates, taken as absolute values and clamped between 300 and the
                // primary screen's size. A cursor at x 700 with the window at x 500 gives width
                // 200, which is raised to 300.
                Size size = new Size(Math.Abs(Cursor.Position.X - Location.X), Math.Abs(Cursor.Position.Y - Location.Y));
                if (size.Width < 300) size.Width = 300;
                else
                    if (size.Width > Screen.PrimaryScreen.Bounds.Width) size.Width = Screen.PrimaryScreen.Bounds.Width;
                if (size.Height < 300) size.Height = 300;
                else
                    if (size.Height > Screen.PrimaryScreen.Bounds.Height) size.Height = Screen.PrimaryScreen.Bounds.Height;
                
                this.Size = size;
                // The Region it replaces is disposed.
                Region previous = this.Region;
                this.Region = Program.RoundedRegion(size.Width, size.Height, 20);
                if (previous != null) previous.Dispose();

                resizeicon.Location = new Point(size.Width - 10, size.Height - 10);
            }
        }
    }
}
