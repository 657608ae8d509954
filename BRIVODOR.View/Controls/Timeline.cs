/*
 * Draws a horizontal year axis: a 3-pixel black line at y 25, the start and end years as labels at
 * either end, and a year label with a round dot beneath it for each period year, placed in
 * proportion between the ends. The four-argument constructor sizes the control before it builds
 * the end labels and markers, since both read Width. SetPeriods later swaps the markers through
 * ClearPeriods and AddPeriod while the end labels stay. SetMinDate and SetMaxDate change the
 * stored range and its labels but do not move markers already placed.
 */
using System.Windows.Forms;
using _BRIVODOR.View.Screens;
using _BRIVODOR.Model;
using System.Drawing;
using _BRIVODOR.View.Controls;
using System;
using System.Collections.Generic;

namespace _BRIVODOR.View.Controls
{
    public class Timeline : Control
    {
        protected Label startyearlabel;
        protected Label endyearlabel;
        protected int startyear;
        protected int endyear;
        protected int currentyear;
        protected Color backcolor;
        protected Color frontcolor;
        protected Font font;

        protected List<int> periods = new List<int>();
        protected List<Label> periodcontrols = new List<Label>();

        public Timeline()
        {
            this.startyear = DateTime.MinValue.Year;
            this.endyear = DateTime.MaxValue.Year;
            this.currentyear = DateTime.MinValue.Year;
            InitControl();
        }

        public static int GetMaxYear()
        {
            // Expects at least one entry in Program.user.Period, since entry 0 seeds the maximum.
            // The result is the latest end year plus ten, so periods ending in 2015 and 2019 give
            // 2029.
            int max = Program.user.Period[0].To.Year + 10;
            foreach (TimePeriod tp in Program.user.Period)
            {
                if (tp.To.Year + 10 > max)
                    max = tp.To.Year + 10;
            }
            return max;
        }

        public Timeline(int startyear, int endyear, int currentyear, List<int> periods)
        {
            Size = new Size(981 + Program.widthoffset, 40);
            Location = new Point(9, 64);

            this.startyear = startyear;
            this.endyear = endyear;
            this.currentyear = currentyear;
            InitControl();
            periods.ForEach(period =>
            {
                AddPeriod(period);
            });
        }

        public void SetMinDate(int year)
        {
            this.startyear = year;
            this.startyearlabel.Text = year.ToString();
        }

        public void SetMaxDate(int year)
        {
            this.endyear = year;
            this.endyearlabel.Text = year.ToString();
        }

        public void SetCurrentPeriod(int period)
        {
            this.currentyear = period;
            this.Refresh();
        }

        public void SetBackColor(Color color)
        {
            this.backcolor = color;
        }

        public void SetFrontColor(Color color)
        {
            this.frontcolor = color;
        }

        public void SetPeriods(List<int> periods)
        {
            ClearPeriods();

            periods.ForEach(period =>
            {
                AddPeriod(period);
            });
        }

        /// <summary>
        /// Removes the controls from the display, disposes them and empties periodcontrols.
        /// </summary>
        public void ClearPeriods()
        {
            periodcontrols.ForEach(c =>
            {
                this.Controls.Remove(c);
                c.Dispose();
            });
            periodcontrols.Clear();
        }

        private void InitControl()
        {
            startyearlabel = new Label();
            startyearlabel.SetControlTheme(BaseControl.ControlTheme.Gray);
            startyearlabel.SetBackColor(Program.basescreenbackcolor);
            startyearlabel.Location = new Point(0, 5);
            startyearlabel.SetFontColor(Color.White);
            startyearlabel.Size = new Size(50, 30);
            startyearlabel.Text = startyear.ToString();

            this.Controls.Add(startyearlabel);

            endyearlabel = new Label();
            endyearlabel.SetControlTheme(BaseControl.ControlTheme.Gray);
            endyearlabel.SetBackColor(Program.basescreenbackcolor);
            // Width is read here, which is why the four-argument constructor sets Size before
            // calling InitControl.
            endyearlabel.Location = new Point(Width - 50, 5);
            endyearlabel.SetFontColor(Color.White);
            endyearlabel.Size = new Size(50, 30);
            endyearlabel.Text = endyear.ToString();

            this.Controls.Add(endyearlabel);
        }

        private void AddPeriod(int year)
        {
            // Maps the year linearly onto x between 55 and Width - 110. With Width 981, a range of
            // 2000 to 2020 and year 2010, this gives (816 / 20) * 10 + 55 = 463; the float casts
            // keep the scale fractional.
            float startX = ((Width - 165) / ((float)endyear - startyear)) * ((float)year - startyear) + 55;
            // Years that map left of 0 get no marker. A year slightly before startyear can still
            // land between 0 and 55 and be shown.
            if (startX >= 0)
            {
                Label periodlabel = new Label();
                periodlabel.SetControlTheme(BaseControl.ControlTheme.Gray);
                periodlabel.SetBackColor(Program.basescreenbackcolor);
                periodlabel.Location = new Point((int)startX, 5);
                periodlabel.SetFontColor(Color.White);
                periodlabel.SetRadius(7);
                periodlabel.SetFont(new Font("Arial MT Bold", 9, FontStyle.Regular));
                periodlabel.Size = new Size(50, 17);
                periodlabel.Text = year.ToString();

                this.Controls.Add(periodlabel);

                Label dotlabel = new Label();
                dotlabel.SetControlTheme(BaseControl.ControlTheme.Gray);
                dotlabel.SetBackColor(Program.basescreenbackcolor);
                // The 10-pixel dot starts 20 pixels into the 50-pixel year label, so it is
                // centered under the label and spans the axis line at y 25.
                dotlabel.Location = new Point((int)startX + 20, 21);
                dotlabel.SetFontColor(Color.White);
                dotlabel.SetRadius(5);
                dotlabel.Size = new Size(10, 10);

                this.Controls.Add(dotlabel);

                // Both controls are tracked so ClearPeriods can remove them; a skipped year adds
                // nothing to the list.
                periodcontrols.Add(periodlabel);
                periodcontrols.Add(dotlabel);
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // The line spans the full width at y 25; the end labels and markers are child controls
            // and draw over it.
            using (Pen pen = new Pen(Color.Black, 3))
                e.Graphics.DrawLine(pen, 0, 25, Width, 25);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            pevent.Graphics.Clear(Program.basescreenbackcolor);
        }
    }
}
