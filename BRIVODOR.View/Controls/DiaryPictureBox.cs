/*
 * Makes the edges and stepped corners of its Bitmap transparent on each paint, stretches the
 * result over the control and outlines it in black. OnPaint writes into the assigned bitmap
 * itself, then draws the closed path from GetPath, which uses a 10-pixel radius to round only the
 * corners a ControlBorder value selects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using static _BRIVODOR.Controller.ImageProcessor;

namespace _BRIVODOR.View.Controls
{
    public class DiaryPictureBox : PictureBox
    {
        /// <summary>
        /// All rounds every corner, Top both upper ones, LeftTop or RightTop one upper corner,
        /// Bottom both lower ones, and None leaves every corner square.
        /// </summary>
        public enum ControlBorder
        {
            None,
            All,
            LeftTop,
            RightTop,
            Top,
            Bottom
        }

        public DiaryPictureBox()
        {
            // Required before BackColor may be Transparent; otherwise that assignment throws.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
        }
       

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Nothing is drawn while no Image is set.
            Bitmap image = (Bitmap)Image;

            if (image != null)
            {
                // Corners in order top-left, bottom-left, top-right, bottom-right; Math.Abs(x - i)
                // then counts inward from either side, giving i when x is 0 and Width - 1 - i when
                // x is Width - 1.
                List<int> x = new List<int> { 0, 0, image.Width - 1, image.Width - 1 };
                List<int> y = new List<int> { 0, image.Height - 1, 0, image.Height - 1 };

                for (int px = 0; px < 4; px++)
                {

                    // Alpha 0 makes these pixels transparent: the outer row is cleared across half
                    // the width from each corner, and the outer column over the same count but not
                    // past Height.
                    for (int i = 0; i < image.Width / 2; i++)
                    {
                        image.SetPixel(Math.Abs(x[px] - i), Math.Abs(y[px]), Color.FromArgb(0, 10, 10, 10));
                        if (i < image.Height)
                            image.SetPixel(Math.Abs(x[px]), Math.Abs(y[px] - i), Color.FromArgb(0, 10, 10, 10));
                    }

                    // Rows and columns 1, 2 and 3 in from each corner lose 8, 6 and 4 pixels,
                    // which cuts a stepped corner; the image must be at least 8 pixels each way to
                    // keep SetPixel in range.
                    for (int i = 0; i < 8; i++)
                    {
                        image.SetPixel(Math.Abs(x[px] - i), Math.Abs(y[px] - 1), Color.FromArgb(0, 0, 0, 0));
                        image.SetPixel(Math.Abs(x[px] - 1), Math.Abs(y[px] - i), Color.FromArgb(0, 0, 0, 0));
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        image.SetPixel(Math.Abs(x[px] - i), Math.Abs(y[px] - 2), Color.FromArgb(0, 0, 0, 0));
                        image.SetPixel(Math.Abs(x[px] - 2), Math.Abs(y[px] - i), Color.FromArgb(0, 0, 0, 0));
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        image.SetPixel(Math.Abs(x[px] - i), Math.Abs(y[px] - 3), Color.FromArgb(0, 0, 0, 0));
                        image.SetPixel(Math.Abs(x[px] - 3), Math.Abs(y[px] - i), Color.FromArgb(0, 0, 0, 0));
                    }

                }

                pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                pe.Graphics.DrawImage(image, 0, 0, this.Width, this.Height);
                // Both gradient colors are black, so the outline is plain black.
                using (LinearGradientBrush outline = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), System.Drawing.Color.Black, System.Drawing.Color.Black, LinearGradientMode.Vertical))
                using (Pen pen = new Pen(outline))
                using (GraphicsPath path = GetPath(ControlBorder.All, 0))
                    pe.Graphics.DrawPath(pen, path);
            } 
        }

        /// <summary>
        /// Traces clockwise from the top-left, and the caller disposes the returned path. Offset
        /// extends only the right and bottom sides, and the square-corner branches ignore it.
        /// </summary>
        public GraphicsPath GetPath(ControlBorder border, int offset)
        {
            int x = 0;
            int y = 0;
            int radius = 10;

            int right = x + Width + offset;
            int bottom = y + Height + offset;
            int right1 = right - radius;
            int bottom1 = bottom - radius;

            int left1 = x + radius;
            int top1 = y + radius;
            // Width 100, Height 40 and offset 0 give right 100, bottom 40, right1 90, bottom1 30,
            // rightd 80 and bottomd 20, so the top-right arc sits in the 20 by 20 box at (79, 0).
            int d1 = radius * 2;
            int rightd = right - d1;
            int bottomd = bottom - d1;

            GraphicsPath path = new GraphicsPath();

            path.StartFigure();

            if (border == ControlBorder.All || border == ControlBorder.LeftTop || border == ControlBorder.Top)
                path.AddArc(x, y, d1, d1, 180, 90);
            else
            {
                path.AddLine(0, radius, 0, 0);
                path.AddLine(0, 0, radius, 0);
            }

            // The right and bottom edges use right - 1 and bottom - 1 to keep the stroke on the
            // last pixel column and row.
            path.AddLine(left1 - 1, y, right1, y);// top edge

            if (border == ControlBorder.All || border == ControlBorder.RightTop || border == ControlBorder.Top)
                path.AddArc(rightd - 1, y, d1, d1, 270, 90);
            else
            {
                path.AddLine(this.Width - radius, 0, this.Width, 0);
                path.AddLine(this.Width - 1, 0, this.Width - 1, radius);
            }

            path.AddLine(right - 1, top1, right - 1, bottom1);// right edge

            if (border == ControlBorder.All || border == ControlBorder.Bottom)
                path.AddArc(rightd - 1, bottomd - 1, d1, d1, 0, 90); // Corner 3
            else
            {
                path.AddLine(this.Width - 1, this.Height - radius, this.Width - 1, this.Height);
                path.AddLine(this.Width - 1, this.Height - 1, this.Width - radius, this.Height - 1);
            }

            path.AddLine(right1, bottom - 1, left1, bottom - 1);// Bottom edge

            if (border == ControlBorder.All || border == ControlBorder.Bottom)
                path.AddArc(x, bottomd - 1, d1, d1, 90, 90);// Corner 4
            else
            {
                path.AddLine(radius, this.Height - 1, 0, this.Height - 1);
                path.AddLine(0, this.Height - 1, 0, this.Height - 1 - radius);
            }

            path.AddLine(x, bottom1 - 1, x, top1);// Left edge

            path.CloseFigure();// Corner 1

            return path;
        }

    }
}
