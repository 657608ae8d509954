/*
 * Paints a custom Windows Forms control as a rounded, themed shape with optional text and icon.
 * Callers set theme, border style, alignment, colors, font, radius and icon through the setter
 * methods, which only store values and leave the drawing to the next paint. On each paint, OnPaint
 * draws into an off-screen buffer: it clears with backcolor, fills and outlines the shape built by
 * GetPath according to the theme, fits and places the text, adds the icon, then copies the buffer
 * to the screen. OnPaintBackground does nothing, so the buffer alone decides every pixel.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using _BRIVODOR.Controller;

namespace _BRIVODOR.View.Controls
{
    public abstract class BaseControl : Control
    {
        /// <summary>
        /// Chooses the fill in OnPaint: Manual fills with forecolor, Gray with one solid color,
        /// Green, Red and ButtonBlackBorder with vertical gradients, and None leaves the shape
        /// unfilled but still outlined.
        /// </summary>
        public enum ControlTheme
        {
            Manual,
            Gray,
            Green,
            Red,
            ButtonBlackBorder,
            None
        }
        /// <summary>
        /// Tells GetPath which corners are rounded: All rounds every corner, Top rounds both top
        /// corners, LeftTop and RightTop round only that top corner, Bottom rounds only the two
        /// bottom corners, and None rounds nothing.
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
        public enum ControlTextAlign
        {
            Left,
            Center
        }

        /// <summary>
        /// Defaults used until a constructor or setter changes them: a forecolor fill, every corner
        /// rounded and centered text.
        /// </summary>
        protected ControlTheme theme = ControlTheme.Manual;
        protected ControlBorder border = ControlBorder.All;
        protected ControlTextAlign align = ControlTextAlign.Center;

        /// <summary>
        /// Public and rewritten by OnPaint, which swaps in a fitted font on each paint unless
        /// SetFont has been called.
        /// </summary>
        public Font font = new Font( "Arial MT Bold", 11f, FontStyle.Regular );
        protected Color forecolor = Color.Gray;
        protected Color backcolor = Color.White;
        protected Color fontcolor = Color.Black;
        protected Image  image = null;
        /// <summary>
        /// Corner radius in pixels; GetPath draws each rounded corner as an arc inside a square of
        /// twice the radius, so 10 gives 20-pixel arcs.
        /// </summary>
        protected int radius = 10;
        /// <summary>
        /// Icon edge length in pixels; 22 is also the baseline for the text shift in OnPaint, so
        /// larger sizes push the text right by the difference.
        /// </summary>
        protected int iconsize = 22;

        /// <summary>
        /// Set by SetFont so that OnPaint keeps a caller-chosen font instead of refitting it to the
        /// width.
        /// </summary>
        private bool fontredraw = false;

        /// <summary>
        /// Only applies the default font; size, location, theme and border stay at their field
        /// defaults.
        /// </summary>
        public BaseControl()
        {
            this.Font = font;
        }

        /// <summary>
        /// Same as the five-argument constructor except that the caller decides the DoubleBuffered
        /// property; the optimized double-buffer style is set either way.
        /// </summary>
        public BaseControl( ControlTheme controltheme, ControlBorder controlborder, Size size, Point location, Color fontcolor, bool DoubleBuffered )
        {
            this.DoubleBuffered = DoubleBuffered;
            this.Font = font;
            this.Size = size;
            this.Location = location;
            this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
            this.SetControlTheme( controltheme );
            this.SetControlBorder( controlborder );
            this.SetFontColor( fontcolor );
        }

        public BaseControl(ControlTheme controltheme, ControlBorder controlborder, Size size, Point location, Color fontcolor)
        {
            this.DoubleBuffered = true;
            this.Font = font;
            this.Size = size;
            this.Location = location;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetControlTheme(controltheme);
            this.SetControlBorder(controlborder);
            this.SetFontColor( fontcolor );
        }

        public void SetIconSize( int iconsize )
        {
            this.iconsize = iconsize;
        }

        /// <summary>
        /// Replaces the image that OnPaint draws beside the text; it is loaded by
        /// Program.ip.LoadIconImage from Program.Path.
        /// </summary>
        public void SetIcon( ImageProcessor.ControlIcon icon )
        {
            image = Program.ip.LoadIconImage( Program.Path, icon );
        }

        public void SetControlTextAlign( ControlTextAlign align )
        {
            this.align = align;
        }

        public void SetRadius( int radius )
        {
            this.radius = radius;
        }
        public void SetFontColor( Color color )
        {
            this.fontcolor = color;
        }
        /// <summary>
        /// Assigns both the field used for drawing and the Control.Font property, and marks the
        /// font so that OnPaint stops fitting it.
        /// </summary>
        public void SetFont( Font font )
        {
            fontredraw = true;
            this.font = this.Font = font;
        }
        public void SetBackColor( Color color )
        {
            this.backcolor = color;
        }
        public void SetFrontColor( Color color )
        {
            this.forecolor = color;
        }
        public void SetControlBorder( ControlBorder border ) //alleen border meegeven met deze functie
        {
            this.border = border;
        }
        public void SetControlTheme( ControlTheme theme )
        {
            this.theme = theme;
        }
             
        /// <summary>
        /// Composes the whole control in a BufferedGraphics from the application's shared context,
        /// sized to DisplayRectangle, before anything reaches the screen.
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {   
            Brush brush = null;
            float stringX = 0f;

            BufferedGraphicsContext context = BufferedGraphicsManager.Current;
            BufferedGraphics buffer = null;
            Graphics graphics = this.CreateGraphics();
            try
            {
                buffer = context.Allocate( graphics, this.DisplayRectangle );
                buffer.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Clearing with backcolor fills everything outside the rounded path, including the
                // cut-away corners.
                buffer.Graphics.Clear( backcolor );

                
                // Offset 0 builds the path on the control's full size.
                GraphicsPath roundborders = GetPath( border, 0 );

                // In Manual mode a Transparent backcolor skips both fill and outline, so only the
                // cleared background shows.
                if ( theme == ControlTheme.Manual )
                {
                    if( backcolor!=Color.Transparent )
                    {
                        // brush keeps the one fill brush made during this paint so that the
                        // finally block can dispose it.
                        buffer.Graphics.FillPath( brush = new SolidBrush( forecolor ), roundborders );
                        buffer.Graphics.DrawPath( Pens.Black, roundborders );
                    }
                }
                else
                {
                    if( theme  == ControlTheme.Gray ){
                        buffer.Graphics.FillPath( brush = new SolidBrush( ColorTranslator.FromHtml("#3D5266") ), roundborders );
                    }
                    else if (theme == ControlTheme.Green)
                    {
                        // Gradients span the whole control rectangle from top to bottom, whatever
                        // the path's rounding.
                        buffer.Graphics.FillPath( brush = new LinearGradientBrush( new Rectangle( 0, 0, Width, Height ), ColorTranslator.FromHtml( "#339900" ), ColorTranslator.FromHtml( "#006600" ), LinearGradientMode.Vertical ), roundborders );
                    }
                    else if (theme == ControlTheme.Red)
                    {
                        buffer.Graphics.FillPath( brush = new LinearGradientBrush( new Rectangle( 0, 0, Width, Height ), ColorTranslator.FromHtml( "#C00000" ), Color.DarkRed, LinearGradientMode.Vertical ), roundborders );
                    }
                    else if ( theme == ControlTheme.ButtonBlackBorder )
                    {
                        buffer.Graphics.FillPath( brush = new LinearGradientBrush( new Rectangle( 0, 0, Width, Height ), ColorTranslator.FromHtml( "#3D5266" ),ColorTranslator.FromHtml("#25313D"), LinearGradientMode.Vertical ), roundborders );
                    }

                    // Every theme other than Manual, None included, gets the black outline.
                    buffer.Graphics.DrawPath( Pens.Black, roundborders );
                }
                roundborders.Dispose();

                if ( Text != "" )
                {
                    // Unless SetFont was called, the font is replaced on each paint by what
                    // TextProcessor.FitString returns for the text, the control width and the
                    // current size, so each paint starts from the last fitted size.
                    if (!fontredraw) font = TextProcessor.FitString( this.Text, Width, (int)font.Size );
                    else fontredraw = true;

                    SizeF string_size = buffer.Graphics.MeasureString( Text, font );

                    // Center places the text midway across, e.g. width 120 and text width 60 give
                    // x = 30; Left uses the vertical slack as left padding, e.g. height 30 and
                    // text height 18 give x = 6.
                    stringX = align == ControlTextAlign.Center ? (Width - string_size.Width) / 2.0f : ( align == ControlTextAlign.Left ? (Height - string_size.Height) / 2.0f : 0f );

                    // The text x is moved by iconsize minus 22, e.g. iconsize 30 moves it 8 pixels
                    // right; y is centered and raised by one pixel.
                    using ( Brush textbrush = new SolidBrush( fontcolor ) )
                        buffer.Graphics.DrawString( Text, font, textbrush, new PointF( ( stringX + (iconsize - 22) ), ( (Height - string_size.Height ) / 2.0f - 1f ) ) );
                }

                if (image != null)
                {
                    Program.ip.SetHighQualityGraphics( buffer.Graphics );
                    // The icon sits 25 pixels left of the text start and is centered vertically,
                    // e.g. height 40 and iconsize 22 give y = 9.
                    buffer.Graphics.DrawImage( image, new Rectangle( (int)stringX - 25, (Height - iconsize) / 2, iconsize, iconsize ) );
                }
                
                // The buffer is drawn first onto the Graphics from CreateGraphics and then onto
                // the paint event's Graphics.
                buffer.Render();
                buffer.Render( e.Graphics );
                buffer.Dispose();
            }
            catch
            {
                // The context is the application's shared one; only this paint's buffer goes.
                if ( buffer != null ) buffer.Dispose();
            }
            finally
            {
                // Runs on success and failure alike, releasing the Graphics from CreateGraphics
                // and the fill brush if one was made.
                graphics.Dispose();
                if ( brush != null ) brush.Dispose();
            }
        }
        /// <summary>
        /// Left empty so that Windows Forms never erases the background separately; OnPaint clears
        /// the buffer itself.
        /// </summary>
        protected override void OnPaintBackground( PaintEventArgs e ) {}
        
        /// <summary>
        /// Traces one closed outline clockwise from the top-left corner, choosing an arc or a
        /// squared corner at each of the four corners from border.
        /// </summary>
        public GraphicsPath GetPath( ControlBorder border, int offset ) //0 is making it form the outside, -1 the create it from the inside it means right underneath the border
        {
            Size s = new Size( Width + offset, Height + offset ); //if surface is create from the border it is the actual width that needs to be set
            int controlWidth = s.Width;
            int controlHeight = s.Height;
            // With width 100, height 40, radius 10 and offset 0: cornerWidth 90, cornerHeight 30,
            // arcs 20 across, the right arcs starting at x 79 and the bottom arcs at y 19.
            int cornerWidth = controlWidth - radius;
            int cornerHeight = controlHeight - radius;

            int eff_x = radius;
            int eff_y = radius;

            int eff_width = radius * 2;

            int eff_x_width = controlWidth - eff_width;
            int eff_y_height = controlHeight - eff_width;

            GraphicsPath graphicspath = new GraphicsPath();
            graphicspath.StartFigure();

            //left top rounded corner or just a straight corner
            if (border == ControlBorder.None || border == ControlBorder.Bottom || border == ControlBorder.RightTop)
            {
                // A squared corner is two straight segments meeting at the corner point, covering
                // the length an arc would have taken.
                graphicspath.AddLine( 0, radius, 0, 0 );
                graphicspath.AddLine( 0, 0, radius, 0 );
            }
            else
            {
                graphicspath.AddArc( 0, 0, eff_width, eff_width, 180, 90 );
            }
            //make top line
            graphicspath.AddLine( eff_x - 1, 0, cornerWidth, 0 );

            //right top rounded corner or just a straight corner
            if (border == ControlBorder.None || border == ControlBorder.Bottom || border == ControlBorder.LeftTop)
            {
                // Squared corners use Width and Height directly, while the arcs and straight edges
                // use the offset size.
                graphicspath.AddLine( Width - radius, 0, Width, 0 );
                graphicspath.AddLine( Width - 1, 0, Width - 1, radius );
            }
            else
            {
                graphicspath.AddArc( eff_x_width - 1, 0, eff_width, eff_width, 270, 90 );
            }
            //make right line
            graphicspath.AddLine( controlWidth - 1, eff_y, controlWidth - 1, cornerHeight );

            //right bottom rounded corner or just a straight corner
            if (border == ControlBorder.All || border == ControlBorder.Bottom)
            {
                // Bottom corners are rounded only for All and Bottom; every other border squares
                // them.
                graphicspath.AddArc( eff_x_width - 1, eff_y_height - 1, eff_width, eff_width, 0, 90 );
            }
            else
            {
                graphicspath.AddLine( Width - 1, Height - radius, Width - 1, Height );
                graphicspath.AddLine( Width - 1, Height - 1, Width - radius, Height - 1 );
            }
            //make bottom line
            graphicspath.AddLine( cornerWidth, controlHeight - 1, eff_x, controlHeight - 1 );

            //left bottom rounded corner or just a straight corner
            if (border == ControlBorder.All || border == ControlBorder.Bottom)
            {
                graphicspath.AddArc( 0, eff_y_height - 1, eff_width, eff_width, 90, 90 );
            }
            else
            {
                graphicspath.AddLine( radius, Height - 1, 0, Height - 1 );
                graphicspath.AddLine( 0, Height - 1, 0, Height - 1 - radius );
            }
            //make left line
            graphicspath.AddLine( 0, cornerHeight - 1, 0, eff_y );

            // CloseFigure joins the last left-edge point back to the start; the caller owns and
            // disposes the returned path.
            graphicspath.CloseFigure();
            return graphicspath;
        }
    }
}
