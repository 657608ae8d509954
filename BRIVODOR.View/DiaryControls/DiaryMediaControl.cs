/*
 * Shows a DiaryObject's comment as a draggable card with a read-only text box and two buttons. The
 * constructor stores the remove and fullscreen callbacks and the object's opacity, builds the
 * children through SetScaling, then places the card at the object's stored position. The delete
 * button asks for confirmation before raising RemoveEvent, the show button raises FullscreenEvent
 * with the card as sender, and Update copies the comment into the text box again.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using _BRIVODOR.View;
using _BRIVODOR.View.Controls;
using _BRIVODOR.Model;
using _BRIVODOR.Controller;

namespace _BRIVODOR.View.DiaryControls
{
    public class DiaryMediaControl : DiaryContainer
    {
        protected _BRIVODOR.View.Controls.TextBox DiaryObjectTextBox;
        protected event EventHandler RemoveEvent;
        protected event EventHandler FullscreenEvent;

        private _BRIVODOR.View.Controls.Button showbutton;
        private _BRIVODOR.View.Controls.Button removebutton;
        private _BRIVODOR.View.Controls.Slider slider;
        private System.Windows.Forms.Panel resizeicon;

        protected int opacity = 0;

        public DiaryMediaControl( DiaryObject diaryobject, EventHandler RemoveEvent, EventHandler FullscreenEvent ) : base(diaryobject)
        {
            this.RemoveEvent = RemoveEvent;
            opacity =  this.diaryobject.Opacity;
            this.FullscreenEvent = FullscreenEvent;
            SetScaling();

            SetPosition( new Point( diaryobject.X, diaryobject.Y ) );
            Show();
        }

        public override void SetScaling()
        {
            // Scale is relative to the 175-pixel minimum height, e.g. height 230 gives about 1.31
            // and a text box 170 wide.
            double scale = Height / 175.0;
            Container.Size = new Size( Width, Height - 1 );
           // The text box height of Height minus 56 leaves a strip at the bottom for the 30-pixel
           // buttons placed at Height minus 36.
           DiaryObjectTextBox = new _BRIVODOR.View.Controls.TextBox( true, new Size( (int)(130*scale), Height - (56 ) ), new Point( 10, 10 ), BorderStyle.None );
            DiaryObjectTextBox.Text = diaryobject.Comment;
            DiaryObjectTextBox.Cursor = Cursors.SizeAll;
            DiaryObjectTextBox.ReadOnly = true;
            DiaryObjectTextBox.BackColor = Color.White;
            DiaryObjectTextBox.GotFocus += new EventHandler( textbox_GotFocus );
            // The text box forwards its mouse events to the drag handlers, so pressing on the text
            // also moves the card.
            DiaryObjectTextBox.MouseDown += new MouseEventHandler( Container_MouseDown );
            DiaryObjectTextBox.MouseUp += new MouseEventHandler( Container_MouseUp );
            DiaryObjectTextBox.MouseMove += new MouseEventHandler( Container_MouseMove );
            Container.Controls.Add( DiaryObjectTextBox );

            // One font is fitted to the delete label at half the card width and shared by both
            // buttons.
            Font fittedfont = TextProcessor.FitString( Program.language.ButtonDeleteText, this.Width / 2 - 8, 11 );

            // The field showbutton holds the delete button on the right and removebutton holds the
            // show button on the left; at width 150 the left one gets x 5 and width 68, the right
            // one x 77 and width 67.
            Container.Controls.Add( showbutton = new _BRIVODOR.View.Controls.Button( Program.buttonTheme, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new Size( this.Width / 2 - 8, 30 ), new Point( (Width / 2 + 2), (this.Height - 36) ), fittedfont, Program.language.ButtonDeleteText, new EventHandler( RemoveButton_Click ) ) );
            Container.Controls.Add( removebutton = new _BRIVODOR.View.Controls.Button( Program.buttonTheme, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new Size( this.Width / 2 - 7, 30 ), new Point( 5, (this.Height - 36) ), fittedfont, Program.language.ButtonShowText, new EventHandler( FullscreenButton_Click ) ) );

            removebutton.SetBackColor( ColorTranslator.FromHtml( "#3D5266" ) );
            showbutton.SetBackColor( ColorTranslator.FromHtml( "#3D5266" ) );
            Refresh();
        }
        
                
        protected void FullscreenButton_Click( object sender, EventArgs e )
        {
            if (FullscreenEvent != null) { FullscreenEvent( this, new EventArgs() ); };
        }
        public void RemoveButton_Click( object sender, EventArgs e )
        {
            // RemoveEvent is raised only after the user answers Yes.
            if (MessageBox.Show( Program.language.RemoveText, Program.language.RemoveTitle, MessageBoxButtons.YesNo ) == DialogResult.Yes)
            {
                if (RemoveEvent != null) { RemoveEvent( this, new EventArgs() ); };
            }
        }
        
        void textbox_GotFocus( object sender, EventArgs e )
        {
          
            // Moves focus from the read-only text box to the card, so the text box does not keep a
            // caret.
            Focus();
        }
        

        public override void Update(){
            DiaryObjectTextBox.Text = diaryobject.Comment;
        }
    }
}
