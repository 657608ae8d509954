/*
 * Draws Image scaled to the control's size after painting its four corners in BackColor, which
 * gives a stepped rounded look. The corners are written into the bitmap itself with SetPixel on
 * every paint, so the stored Image object is changed, and later paints write the same pixels
 * again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Drawing.Drawing2D;

namespace _BRIVODOR.View.Controls
{
    public class PictureBox : BaseControl
    {
        /// <summary>
        /// Starts as a 10 by 10 bitmap; OnPaint casts it to Bitmap, so an Image that is not a
        /// Bitmap makes that cast throw.
        /// </summary>
        public System.Drawing.Image Image = new System.Drawing.Bitmap(10,10);

        public PictureBox() { }

        public PictureBox(Color backcolor, Size size, Point location)
        {
            this.BackColor = backcolor;
            this.Size = size;
            this.Location = location;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            GraphicsPath path1 = this.GetPath(ControlBorder.All, 0);
            GraphicsPath path2 = this.GetPath(ControlBorder.All, -1);

            System.Drawing.Bitmap img = (System.Drawing.Bitmap)Image;

            // Corner pixels in the order top-left, bottom-left, top-right, bottom-right. Math.Abs
            // turns xc - x into a step inward from either edge: at the top-right corner of a
            // 10-wide image, x = 3 gives 9 - 3 = 6, and yc - 1 = -1 gives row 1.
            List<int> xc = new List<int>() { 0, 0, img.Width - 1, img.Width - 1 };
            List<int> yc = new List<int>() { 0, img.Height - 1, 0, img.Height - 1 };

            // Per corner, the edge row and column are blanked for half the width (the column no
            // further than the height), then rows and columns 1 to 3 for 8, 6 and 4 pixels.
            // Together these form the stepped rounding.
            for (int i = 0; i < 4; i++)
            {
                for (int x = 0; x < img.Width / 2; x++)
                {
                    img.SetPixel(Math.Abs(xc[i] - x), Math.Abs(yc[i]), this.BackColor);
                    if (x < img.Height)
                        img.SetPixel(Math.Abs(xc[i]), Math.Abs(yc[i] - x), this.BackColor);
                }
                // With steps up to 7 from each edge, an image smaller than 8 pixels in either
                // direction sends SetPixel out of range and it throws.
                for (int x = 0; x < 8; x++)
                {
                    img.SetPixel(Math.Abs(xc[i] - x), Math.Abs(yc[i] - 1), this.BackColor);
                    img.SetPixel(Math.Abs(xc[i] - 1), Math.Abs(yc[i] - x), this.BackColor);
                }
                for (int x = 0; x < 6; x++)
                {
                    img.SetPixel(Math.Abs(xc[i] - x), Math.Abs(yc[i] - 2), this.BackColor);
                    img.SetPixel(Math.Abs(xc[i] - 2), Math.Abs(yc[i] - x), this.BackColor);
                }
                for (int x = 0; x < 4; x++)
                {
                    img.SetPixel(Math.Abs(xc[i] - x), Math.Abs(yc[i] - 3), this.BackColor);
                    img.SetPixel(Math.Abs(xc[i] - 3), Math.Abs(yc[i] - x), this.BackColor);
                }
            }

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            e.Graphics.DrawImage(img, 0, 0, this.Width, this.Height);

            path1.Dispose();
            path2.Dispose();
        }
    }
}
