/*
 * A BaseControl label: the full constructor applies theme, border, size, location, font colour,
 * alignment and text, then sets BackColor last; the empty constructor sets nothing itself.
 */
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Drawing2D;

namespace _BRIVODOR.View.Controls
{
    public class Label : BaseControl
    {
        public Label()
        {
        }

        public Label(ControlTheme theme, ControlBorder border, Size size, Point location, Color fontcolor, ControlTextAlign align, string text, Color backcolor)
        {
            this.SetControlTheme(theme);
            this.SetControlBorder(border);
            this.Size = size;
            this.Location = location;
            this.SetFontColor(fontcolor);
            this.SetControlTextAlign(align);
            this.Text = text;

            this.BackColor = backcolor;
        
        }
    }
}
