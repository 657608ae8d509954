/*
 * Draws horizontal ruled lines over a text box by taking over its window handle: on each paint
 * message the box first paints itself as usual, then CustomPaint draws lines into an off-screen
 * bitmap and copies that bitmap onto the box. The bitmap, its clip and both Graphics objects are
 * made once in the constructor, so they keep the box's size and handle from that moment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace _BRIVODOR.View.Controls
{
    public class LinedTextBox : NativeWindow
    {
        private TextBox parentTextBox;
        private Bitmap bitmap;
        private Graphics textBoxGraphics;  // graphics object of the form to draw the transparent image
        private Graphics bufferGraphics;   // graphics of bitmap to draw form controls

        protected override void WndProc(ref Message m)
        {
            const int WM_PAINT = 0x000F;

            switch (m.Msg)
            {
                case WM_PAINT:
                    parentTextBox.Invalidate();

                    base.WndProc(ref m);

                    // The lines are drawn after the default handler has run, so the text box's own
                    // painting does not cover them.
                    CustomPaint();

                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        public LinedTextBox(TextBox textBox)
        {
            parentTextBox = textBox;
            bitmap = new Bitmap(textBox.Width, textBox.Height);
            bufferGraphics = Graphics.FromImage(bitmap);
            bufferGraphics.Clip = new Region(textBox.ClientRectangle);
            textBoxGraphics = Graphics.FromHwnd(textBox.Handle);
            AssignHandle(textBox.Handle);
        }

        public void CustomPaint()
        {
            bufferGraphics.Clear(Color.Transparent);

            Pen pen = new Pen(Color.Black, 0.3f);
            int amount = (int)Math.Round((double)parentTextBox.Height / parentTextBox.Font.GetHeight());

            List<Point> points = new List<Point>();
            int x1 = 0;
            int x2 = parentTextBox.Width;

            for (int i = 0; i < amount; i++)
            {
                // Each line sits one truncated font height plus 2 pixels below the previous one; a
                // 13.6-pixel font height gives lines at 15, 30, 45, and so on.
                x1 += (int)parentTextBox.Font.GetHeight() + 2;
                Point p = new Point(0, x1);
                Point v = new Point(x2, x1);
                bufferGraphics.DrawLine(pen, p, v);
            }
            pen.Dispose();

            textBoxGraphics.DrawImageUnscaled(bitmap, 0, 0);
        }
    }
}
