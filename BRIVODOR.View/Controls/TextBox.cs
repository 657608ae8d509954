/*
 * A Windows Forms TextBox that by default has a fixed single border and the default cursor.
 */
using System.Windows.Forms;
using System.Drawing;
using _BRIVODOR.View.Screens;
using _BRIVODOR.Controller;
using _BRIVODOR.View.Arguments;

namespace _BRIVODOR.View.Controls
{
    public class TextBox : System.Windows.Forms.TextBox
    {
        public TextBox()
            : base()
        {
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Applies the caller's multiline setting, size, location and border style, and leaves
        /// Cursor at the TextBox default.
        /// </summary>
        public TextBox(bool multiline, Size size, Point location, BorderStyle style) : base()
        {
            this.Multiline = multiline;
            this.Size = size;
            this.Location = location;
            this.BorderStyle = style;
        }
    }
}
