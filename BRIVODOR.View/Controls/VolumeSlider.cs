/*
 * A horizontal slider whose knob, a PictureBox with a loaded icon, is dragged over a gray
 * background PictureBox, and whose position is reported as a value from 0 to 255. Mouse down on
 * the knob records the grab point. Mouse moves shift and clamp the knob and raise SliderChanged
 * once the value has moved far enough, and mouse up ends the drag. SetOpacity works the other way,
 * placing the knob for a given value. The control paints nothing itself; only its two children
 * draw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using _BRIVODOR.View.Screens;
using _BRIVODOR.Controller;
using _BRIVODOR.View.Arguments;

namespace _BRIVODOR.View.Controls
{
    public class VolumeSlider : System.Windows.Forms.Control
    {
        /// <summary>
        /// Carries the 0–255 value; the sender passed along is the knob PictureBox, not the slider.
        /// </summary>
        public delegate void SliderChangedHandler(object sender, SliderChangedArguments e);
        public event SliderChangedHandler SliderChanged;

        /// <summary>
        /// Drag state shared by the three mouse handlers; MouseDownX is the grab point in knob
        /// coordinates.
        /// </summary>
        protected bool dragInProgress = false;
        protected int MouseDownX = 0;
        protected int MouseDownY = 0;
        /// <summary>
        /// Last value reported through SliderChanged, used as the reference for the change
        /// threshold.
        /// </summary>
        protected int prevopacity = 0;
        protected PictureBox background = new PictureBox();
        public PictureBox sliderbutton = new PictureBox();

        /// <summary>
        /// Sizes the background to the whole control. The knob is 30 by 20, and the BringToFront
        /// calls leave it above the background.
        /// </summary>
        public VolumeSlider(int width, int height)
        {
            Width = width;
            Height = height;

            background.Size = new Size(Width, Height);
            background.BackColor = Color.Gray;
            background.Paint += new PaintEventHandler(background_Paint);
            background.Location = new Point(300, 0);

            sliderbutton.Image = Program.ip.LoadIconImage(Program.Path, ImageProcessor.ControlIcon.slidericon);
            sliderbutton.Size = new Size(30, 20);
            sliderbutton.Location = new Point(300, 10);
            sliderbutton.MouseDown += Container_MouseDown;
            sliderbutton.MouseUp += Container_MouseUp;
            sliderbutton.MouseMove += Container_MouseMove;

            Controls.Add(background);
            Controls.Add(sliderbutton);
            background.BringToFront();
            sliderbutton.BringToFront();
        }
        
        private void background_Paint(object sender, PaintEventArgs e)
        {
            // Triangle corners in the background's own coordinates; any part beyond its size is
            // clipped.
            Point[] Curve1 = { new Point(100,10), new Point(700,10), new Point(700,60)};

            using (SolidBrush brush = new SolidBrush(Color.Red))
                e.Graphics.FillPolygon(brush, Curve1);
        }

        /// <summary>
        /// Builds a closed rounded-rectangle outline 10 pixels high that starts at y 5, as wide as
        /// the control, with corner arcs of radius 5. With Width 300 the figure spans x 0–299 and y
        /// 5–14.
        /// </summary>
        public GraphicsPath GetPath()
        {
            int x = 0;
            int y = 5;
            int cornerradius = 5;
            int width = x + Width;
            int height = y + 10;
            int right = width - cornerradius;
            int bottom = height - cornerradius;
            int left = x + cornerradius;
            int top = y + cornerradius;
            int doublecornerradius = cornerradius * 2;
            int arcright = width - doublecornerradius;
            int arcbottom = height - doublecornerradius;

            GraphicsPath gp = new GraphicsPath();

            gp.StartFigure();
            gp.AddArc(x, y, doublecornerradius, doublecornerradius, 180, 90);
            gp.AddLine(left - 1, y, right, y);
            gp.AddArc(arcright - 1, y, doublecornerradius, doublecornerradius, 270, 90);
            gp.AddLine(width - 1, top, width - 1, bottom);
            gp.AddArc(arcright - 1, arcbottom - 1, doublecornerradius, doublecornerradius, 0, 90);
            gp.AddLine(right, height - 1, left, height - 1);
            gp.AddArc(x, arcbottom - 1, doublecornerradius, doublecornerradius, 90, 90);
            gp.AddLine(x, bottom - 1, x, top);
            gp.CloseFigure();

            return gp;
        }

        protected void Container_MouseDown(object sender, MouseEventArgs e)
        {
            // A second MouseDown during a drag keeps the original grab point. Only the left
            // button starts a drag, as only its release ends one.
            if (!dragInProgress && e.Button == MouseButtons.Left)
            {
                dragInProgress = true;
                MouseDownX = e.X;
                MouseDownY = e.Y;
            }
        }

        protected void Container_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                dragInProgress = false;
        }

        public void SetOpacity(int opacity)
        {
            // Maps 0–255 onto the knob's travel, which is the background width minus the knob
            // width. With Width 330 the travel is 300, so 255 puts the knob at x 300 and 128 at
            // (int)(128 / 255 × 300) = 150.
            sliderbutton.Location = opacity == 0 ? new Point(0, sliderbutton.Location.Y) : new Point((int)(((double)opacity / (double)255) * (background.Width - sliderbutton.Width)), sliderbutton.Location.Y);
        }

        protected void Container_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragInProgress)
            {
                // e.X is relative to the knob, which moves on each event, so e.X − MouseDownX is
                // the movement since the last event and the grab point stays under the pointer.
                Point p = new Point(sliderbutton.Location.X + (e.X - MouseDownX), sliderbutton.Location.Y);
                // Clamps x to 0..Width − 30, where 30 is the knob width.
                p.X = p.X < 0 ? 0 : p.X > Width - 30 ? Width - 30 : p.X;
                sliderbutton.Location = p;

                // Knob offset from the slider's left edge, where the clamp and SetOpacity put 0,
                // divided by the travel width and scaled to 255. For example, an offset of 150
                // over 300 gives 127.
                int percentage = (int)(((double)(Program.LocationOnClient(sliderbutton).X - Program.LocationOnClient(this).X) / (Width - sliderbutton.Width)) * 255);

                // Reports a change only when it differs by more than 30 from the last reported
                // value, or when the value is above 250, so the top of the range is always
                // reported. From a last value of 0, moving to 20 stays silent and moving to 40
                // reports 40.
                if (SliderChanged != null && (Math.Abs(prevopacity - percentage) > 30 || percentage > 250))
                {
                    prevopacity = percentage;
                    SliderChanged(sender, new SliderChangedArguments(percentage));
                }
            }
        }

        /// <summary>
        /// Left empty, as is OnPaintBackground, so the control draws neither foreground nor
        /// background itself.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
    }
}
