/*
 * Builds a clickable BaseControl. Every constructor hands theme, border, size, location and font
 * colour to the base, then sets a hand cursor, the caption and the Click handler. The longer
 * overloads go on to apply an icon, an icon size and a back colour, in that order. The font
 * overload takes a Font in place of a colour and fixes the font colour at white. Reload pushes the
 * same settings onto an existing instance through the base setters instead of building a new one.
 */
using static _BRIVODOR.Controller.ImageProcessor;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace _BRIVODOR.View.Controls
{
    public class Button : BaseControl
    {
        /// <summary>
        /// This form sets only the cursor, so theme, size, text and handler stay as the base leaves
        /// them.
        /// </summary>
        public Button(){
            Cursor = Cursors.Hand;
        }

        public Button(ControlTheme controltheme, ControlBorder controlborder, Size size, Point location, Color fontcolor, string text, EventHandler clickhandler)
            : base(controltheme, controlborder, size, location, fontcolor)
        {
            Cursor = Cursors.Hand;
            Text = text;
            // A null handler, as SaveScreen passes, adds no subscriber, so the button then does
            // nothing when clicked.
            Click += clickhandler;
        }

        public Button(ControlTheme controltheme, ControlBorder controlborder, Size size, Point location, Color fontcolor, string text, EventHandler clickhandler , ControlIcon icon)
            : base(controltheme, controlborder, size, location, fontcolor)
        {
            Cursor = Cursors.Hand;
            Text = text;
            Click += clickhandler;
            SetIcon(icon);
        }

        public Button(ControlTheme controltheme, ControlBorder controlborder, Size size, Point location, Color fontcolor, string text, EventHandler clickhandler, ControlIcon icon, int iconsize)
            : base(controltheme, controlborder, size, location, fontcolor)
        {
            Cursor = Cursors.Hand;
            Text = text;
            Click += clickhandler;
            SetIcon(icon);
            SetIconSize(iconsize);
        }

        /// <summary>
        /// The font colour is fixed to white here because this overload takes a Font instead of a
        /// colour.
        /// </summary>
        public Button(ControlTheme controltheme, ControlBorder controlborder, Size size, Point location, Font font , string text, EventHandler clickhandler) : base(controltheme,controlborder, size, location, Color.White)
        {
            Cursor = Cursors.Hand;
            Text = text;
            Click += clickhandler;
            SetFont(font);
        }

        public Button(ControlTheme controltheme, ControlBorder controlborder, Size size, Point location,Color fontcolor, string text, EventHandler clickhandler, ControlIcon icon,int iconsize,System.Drawing.Color backcolor)
            : base(controltheme, controlborder, size, location, fontcolor)
        {
            Cursor = Cursors.Hand;
            Text = text;
            Click += clickhandler;
            SetIcon(icon);
            SetIconSize(iconsize);
            SetBackColor(backcolor);
        }

        public void Reload(ControlTheme controltheme, ControlBorder controlborder, Size size, Point location, Color fontcolor, string text, EventHandler clickhandler, ControlIcon icon)
        {
            SetControlTheme(controltheme);
            SetControlBorder(controlborder);
            SetFontColor(fontcolor);
            Size = size ;
            Location = location;
            Cursor = Cursors.Hand;
            Text = text;
            Click += clickhandler;
            SetIcon(icon);
        }
    }
}
