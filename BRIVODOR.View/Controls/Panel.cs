/*
 * A BaseControl whose color-taking constructors pass White to the base constructor, then apply the
 * caller's color through SetFrontColor; one of them also takes a double-buffering flag.
 */
using System.Drawing;

namespace _BRIVODOR.View.Controls
{
    public class Panel : BaseControl
    {
        public Panel():base()
        {

        }

        public Panel(ControlTheme controltheme, ControlBorder controlborder, Size size, Point location, Color frontcolor)
            : base(controltheme, controlborder, size, location, Color.White)
        {
            SetFrontColor(frontcolor);
        }

        public Panel(ControlTheme controltheme, ControlBorder controlborder, Size size, Point location, Color frontcolor, bool doublebuffer)
            : base(controltheme, controlborder, size, location, Color.White, doublebuffer)
        {
            SetFrontColor(frontcolor);
        }
    }
}
