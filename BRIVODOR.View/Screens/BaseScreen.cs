/*
 * Makes a borderless form base that paints a thin black rounded frame over its whole surface. The
 * constructor sizes the window from a fixed 1000x700 plus offsets in Program and hooks the paint
 * handler. On each Paint, DrawRoundedBorder fills an offscreen bitmap with a black rounded
 * rectangle, overlays a smaller one in Program.basescreenbackcolor, and copies the bitmap onto the
 * form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace _BRIVODOR.View.Screens {
    public class BaseScreen : Form {
        public System.Drawing.BufferedGraphicsContext currentContext;
        public System.Drawing.BufferedGraphics myBuffer;


        public BaseScreen() {
          
            DoubleBuffered = true;

            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            // Base size is 1000x700 pixels, grown by the width and height offsets kept in Program.
            Width = 1000 + Program.widthoffset;
            Height = 700 + Program.heightoffset;
            StartPosition = FormStartPosition.Manual;

          BackColor = Color.White;         
            Paint+=new PaintEventHandler(this.BaseScreen_Paint);
        }

        protected override CreateParams CreateParams {
            get {
                    CreateParams cp = base.CreateParams;
                    // Adds extended style 0x80, Win32 WS_EX_TOOLWINDOW, which keeps the window out
                    // of Alt+Tab as well as the taskbar.
                    cp.ExStyle |= 0x80;
                    return cp;
                
            }
        }

        protected void BaseScreen_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            
            // For a 1000x700 form this passes a 999x699 rectangle, radius 5, border 1.
            DrawRoundedBorder(e.Graphics, Color.Black, new Rectangle(0, 0, Width - 1, Height - 1), 5, 1); 
        }

        private void DrawRoundedRectangle(Graphics g, Color color, Rectangle rec, int radius) {
            using (SolidBrush b = new SolidBrush(color)) {
                int x = rec.X;
                int y = rec.Y;
                int dia = radius * 2;

                // Two overlapping rectangles form a cross; with rec 999x699 and radius 5, rec1 is
                // (0,5,999,689) and rec2 is (5,0,989,699), leaving four corner notches.
                Rectangle rec1 = new Rectangle(x, y + radius, rec.Width, rec.Height - dia);
                Rectangle rec2 = new Rectangle(x + radius, y, rec.Width - dia, rec.Height);

                g.FillRectangle(b, rec1);
                g.FillRectangle(b, rec2);

                g.FillEllipse(b, x, y, dia, dia);
                // Right and bottom circles start at width minus (dia+1), so 999-11=988, filling
                // the notches.
                g.FillEllipse(b, x + rec.Width - (dia + 1), y, dia, dia);
                g.FillEllipse(b, x, y + rec.Height - (dia + 1), dia, dia);
                g.FillEllipse(b, x + rec.Width - (dia + 1), y + rec.Height -
            (dia + 1), dia, dia);
            }
        }    

        private void DrawRoundedBorder(Graphics g , Color color, Rectangle rec, int radius, int borderWidth) {
            using (Bitmap bitmap = new Bitmap(rec.Width, rec.Height)) {
                using (Graphics g1 = Graphics.FromImage(bitmap)) {
                    Rectangle r = new Rectangle(0, 0, rec.Width, rec.Height);
                    DrawRoundedRectangle(g1, color, r, radius);

                    // With border 1 the inner shape is (1,1,997,697) at radius 4, leaving a
                    // one-pixel black ring.
                    r.Height -= borderWidth * 2;
                    r.Width -= borderWidth * 2;
                    r.X += borderWidth;
                    r.Y += borderWidth;
                    DrawRoundedRectangle(g1, Program.basescreenbackcolor, r, radius - borderWidth);

                    g.DrawImage(bitmap, rec, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);
                }
            }
        }        
   
        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Disposes components only on an explicit Dispose, not from the finalizer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // BaseScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 662);
            this.Name = "BaseScreen";
            this.Text = "BaseScreen";
            this.ResumeLayout(false);

        }



        #endregion
    }
}
