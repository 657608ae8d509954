/*
 * A horizontal slider whose value runs from 0 to 255. A 30 by 20 button picture box is dragged
 * over a 20-high background box that paints a rounded white-to-black band. Mouse handlers on the
 * button move and clamp it and turn its offset into a value reported through SliderChanged.
 * SetOpacity goes the other way, placing the button for a given value without raising the event.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using _BRIVODOR.View.Arguments;

namespace _BRIVODOR.View.Controls
{
    public class Slider : Control
    {
        public delegate void SliderChangedHandler(object sender, SliderChangedArguments e);
        public event SliderChangedHandler SliderChanged;

        /// <summary>
        /// Set by a left press on the button and cleared only by a left release; while true, every
        /// move over the button drags it.
        /// </summary>
        protected bool dragInProgress = false;

        protected int MouseDownX = 0;
        protected int MouseDownY = 0;

        /// <summary>
        /// Last value sent through SliderChanged, starting at 0; the throttle in
        /// Container_MouseMove measures from it, and SetOpacity leaves it unchanged.
        /// </summary>
        protected int prevopacity = 0;

        protected System.Windows.Forms.PictureBox background = new System.Windows.Forms.PictureBox();
        public System.Windows.Forms.PictureBox sliderbutton = new System.Windows.Forms.PictureBox();

        public Slider(int width, int height) 
        {
            this.Width = width;
            this.Height = height;
            
            // Width and Height are assigned first because the background takes its width from the
            // control.
            this.background.Size = new Size(this.Width, 20);
            this.background.BackColor = Color.Gray;
            this.background.Paint += new PaintEventHandler(background_Paint);

            this.background.Location = new Point(0, 0);

            this.sliderbutton.Image = Program.ip.LoadIconImage(Program.Path, Controller.ImageProcessor.ControlIcon.slidericon);
            // This width matches the literal 30 used to clamp the drag in Container_MouseMove.
            this.sliderbutton.Size = new Size(30, 20);
            this.sliderbutton.Location = new Point(0, 0);
            this.sliderbutton.MouseDown += new MouseEventHandler(this.Container_MouseDown);
            this.sliderbutton.MouseUp += new MouseEventHandler(this.Container_MouseUp);
            this.sliderbutton.MouseMove += new MouseEventHandler(this.Container_MouseMove);

            this.Controls.Add(background);
            this.Controls.Add(sliderbutton);

            this.sliderbutton.BringToFront();
        }

        private void background_Paint(object sender, PaintEventArgs e)
        {
            using (GraphicsPath path = this.GetPath())
            using (LinearGradientBrush band = new LinearGradientBrush(new Point(0, 10), new Point(this.Width, 10), Color.White, Color.Black))
            {
                e.Graphics.Clear(ColorTranslator.FromHtml("#3D5266"));
                e.Graphics.FillPath(band, path);
                e.Graphics.DrawPath(Pens.Black, path);
            }
        }

        /// <summary>
        /// A rounded bar about y = 5 to 15 across the full width with corner radius 5, centred in
        /// the 20-high background. For Width 200 the right arcs start at x = 189 and the right edge
        /// runs at x = 199. The caller owns the returned path and disposes it, as background_Paint
        /// does.
        /// </summary>
        public GraphicsPath GetPath()
        {
            int x = 0;
            int y = 5;
            int r = 5;
            int right = x + this.Width;
            int bottom = y + 10;
            int ellipseRight = right - r;
            int ellipseBottom = bottom - r;
            int rightPlus1 = x + r;
            int topPlus1 = y + r;
            int diameter = r * 2;
            int rightMinusDiameter = right - diameter;
            int bottomMinusDiameter = bottom - diameter;

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddArc(x, y, diameter, diameter, 180, 90);
            path.AddLine(rightPlus1 - 1, y, ellipseRight, y);
            path.AddArc(rightMinusDiameter - 1, y, diameter, diameter, 270, 90);
            path.AddLine(right - 1, topPlus1, right - 1, ellipseBottom);
            path.AddArc(rightMinusDiameter - 1, bottomMinusDiameter - 1, diameter, diameter, 0, 90);
            path.AddLine(ellipseRight, bottom - 1, rightPlus1, bottom - 1);
            path.AddArc(x, bottomMinusDiameter - 1, diameter, diameter, 90, 90);
            path.AddLine(x, ellipseBottom - 1, x, topPlus1);
            path.CloseFigure();
            return path;
        }

        protected void Container_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the first left press records the grab point, as only a left release ends the
            // drag. It is in button coordinates, so each move shifts the button by e.X minus that
            // point.
            if (!dragInProgress && e.Button == MouseButtons.Left)
            {
                dragInProgress = true;

                this.MouseDownX = e.X;
                this.MouseDownY = e.Y;
            }
        }

        protected void Container_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) dragInProgress = false;
        }

        public void SetOpacity(int opacity)
        {
            // Maps 0 to 255 onto 0 to background width minus button width. With a 230-wide
            // background the track is 200, so 128 gives 128 / 255 * 200 = 100.39, truncated to
            // 100.
            this.sliderbutton.Location = (opacity == 0) ? new Point(0, this.sliderbutton.Location.Y) : new Point((int)(((double)opacity / 255) * (this.background.Width - this.sliderbutton.Width)), this.sliderbutton.Location.Y);
        }

        protected void Container_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragInProgress)
            {
                // The shift comes from button coordinates relative to the grab point and is then
                // clamped to 0 to Width - 30. Example: Width 230, button at 190, e.X 40 and grab
                // point 10 give 220, clamped to 200.
                Point newpoint = new Point(this.sliderbutton.Location.X + (e.X - this.MouseDownX), this.sliderbutton.Location.Y);
                newpoint.X = (newpoint.X < 0) ? 0 : ((newpoint.X > this.Width - 30) ? this.Width - 30 : newpoint.X);
                this.sliderbutton.Location = newpoint;

                // The button's offset from the background, as Program.LocationOnClient gives both,
                // over the track length, scaled to 255 and truncated: offset 100 on a 200 track
                // gives 127.
                int test = (int)(((double)(Program.LocationOnClient(this.sliderbutton).X - Program.LocationOnClient(this.background).X) / ((double)(this.Width - this.sliderbutton.Width))) * 255);
                // Reports only after a change of more than 30 since the last report, or above 250
                // or below 5 so both ends are always reached. Smaller moves are not reported.
                if (this.SliderChanged != null && (Math.Abs(this.prevopacity - test) > 30 || test > 250 || test < 5))
                {
                    this.prevopacity = test;
                    // sender is the button picture box that raised MouseMove, not the Slider.
                    this.SliderChanged(sender, new SliderChangedArguments(test));
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Both paint overrides are empty, so only the child boxes draw; background_Paint paints
        /// the visible band.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
    }
}
