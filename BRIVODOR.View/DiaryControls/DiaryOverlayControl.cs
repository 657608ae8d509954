/*
 * Double-buffered control with no painting or members of its own; the second constructor also sets
 * its size and location from its arguments, while the first leaves both at their defaults.
 */
#region Using Directives
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using _BRIVODOR.View.Controls;
using _BRIVODOR.Model;
using _BRIVODOR.View.Screens;

#endregion

namespace _BRIVODOR.View.DiaryControls
{
    public class DiaryOverlayControl : Control
    {
        public DiaryOverlayControl()
        {
            DoubleBuffered = true;
        }

        public DiaryOverlayControl(Size size, Point location)
        {
            DoubleBuffered = true;
            Size = size;
            Location = location;
        }
    }
}
