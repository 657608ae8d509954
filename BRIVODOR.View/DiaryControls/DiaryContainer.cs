/*
 * Provides a draggable card for one DiaryObject and leaves its content to subclasses through
 * Update and SetScaling. The constructor sizes the card from the object, with a minimum of 150 by
 * 175, clips it to a rounded region and covers it with a Gray-themed panel that takes the mouse. A
 * left-button press on that panel starts a drag. Each move shifts the card by the pointer's travel
 * through SetPosition, which keeps it inside its parent and copies the position back to the
 * object. Release ends the drag and may hand the card to a deskspace.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using _BRIVODOR.View;
using _BRIVODOR.View.Controls;
using _BRIVODOR.Model;

namespace _BRIVODOR.View.DiaryControls
{
    public abstract class DiaryContainer : Control
    {
        /// <summary>
        /// Pointer position at the start of a drag, in the coordinates of the control that received
        /// the press.
        /// </summary>
        protected int MouseDownX = 0;
        protected int MouseDownY = 0;
        protected bool dragInProgress = false;
        protected bool resizing = false;

        protected int TempWidth = 0;
        protected int TempHeight = 0;

        /// <summary>
        /// Child panel covering the card; its mouse events drive dragging, and subclasses add their
        /// controls to it.
        /// </summary>
        protected _BRIVODOR.View.Controls.Panel Container;

        protected DiaryObject diaryobject;

        /// <summary>
        /// Shares its name with Control.Update and hides it for this type, so a call on a
        /// DiaryContainer reaches the subclass version while Parent.Update still calls the Control
        /// method.
        /// </summary>
        public abstract void Update();
        public abstract void SetScaling();

        public DiaryContainer( DiaryObject diaryobject )
        {
            this.DoubleBuffered = true;
            this.diaryobject = diaryobject;

            BackColor = ColorTranslator.FromHtml("#3D5266");

            // Sizes below the minimum are raised, e.g. a stored 120 by 200 gives 150 by 200; the
            // object itself keeps its stored values.
            int width = (diaryobject.Width < 150) ? 150 : diaryobject.Width;
            int height = (diaryobject.Height < 175) ? 175 : diaryobject.Height;

            this.Size = new Size( width, height );

            Region = Program.RoundedRegion( (width + 1), height, 19 );

            // The panel sits at 0,0 and is one pixel shorter than the card, so its mouse
            // coordinates match the card's.
            Controls.Add( Container = new _BRIVODOR.View.Controls.Panel( _BRIVODOR.View.Controls.BaseControl.ControlTheme.Gray, _BRIVODOR.View.Controls.BaseControl.ControlBorder.All, new Size( width, height - 1 ), new Point( 0, 0 ), Color.White, false ) );
            Container.Cursor = Cursors.SizeAll;
            Container.MouseDown += new MouseEventHandler( Container_MouseDown );
            Container.MouseUp += new MouseEventHandler( Container_MouseUp );
            Container.MouseMove += new MouseEventHandler( Container_MouseMove );
        }

        public void ContainerResize( object sender, EventArgs e )
        {
        }

        protected void Resize_MouseDown( object sender, MouseEventArgs e ){
        }
        protected void Resize_MouseUp( object sender, MouseEventArgs e )
        {
        }
        protected void Resize_MouseMove( object sender, MouseEventArgs e )
        {
        }

        
        /// <summary>
        /// Bringing the card to front comes first so a pressed card draws over its neighbours while
        /// it moves. The grab offset is recorded only once per drag, and only the left button,
        /// whose release ends the drag, starts one.
        /// </summary>
        protected void Container_MouseDown( object sender, MouseEventArgs e )
        {
            this.BringToFront();
            if (!dragInProgress && e.Button == MouseButtons.Left)
            {
                dragInProgress = true;
                MouseDownX = e.X;
                MouseDownY = e.Y;
            }
        }
        protected void Container_MouseUp( object sender, MouseEventArgs e )
        {
            if (e.Button == MouseButtons.Left)
            {
                dragInProgress = false;
                // The drop target is looked for four parents up, and only a DiaryCommonDeskspace
                // there accepts the card.
                if (this.Parent.Parent.Parent.Parent != null && this.Parent.Parent.Parent.Parent.GetType() == typeof(_BRIVODOR.View.OverlayControls.DiaryCommonDeskspace))
                {
                    _BRIVODOR.View.OverlayControls.DiaryCommonDeskspace deskspace = (_BRIVODOR.View.OverlayControls.DiaryCommonDeskspace)this.Parent.Parent.Parent.Parent;
                    // Only the card's top-left corner is tested: it must lie strictly between the
                    // drag panel's left and right edges and below its top.
                    if (this.Location.X > deskspace.DragPanel.Location.X && this.Location.X < deskspace.DragPanel.Location.X + deskspace.DragPanel.Width && this.Location.Y > deskspace.DragPanel.Location.Y)
                    {
                        deskspace.AddDiaryControlToDiary(this);
                    }
                }
            }
        }
        protected void Container_MouseMove( object sender, MouseEventArgs e )
        {
            if (dragInProgress)
            {
                Point location = new Point();
                // The card moves by how far the pointer travelled from the grab point, e.g. a grab
                // at 40,20 and the pointer at 55,18 move it 15 right and 2 up.
                location.X = this.Location.X + (e.X - MouseDownX);
                location.Y = this.Location.Y + (e.Y - MouseDownY);
                SetPosition(location);
            }
            
        }        

        public void SetPosition( Point temp )
        {
            if (Parent != null)
            {
                // With a parent the card is kept 5 pixels inside each edge, e.g. parent width 800
                // and card width 150 allow x from 5 to 645; without one only the top and left
                // limits apply.
                if (temp.X < 5) { temp.X = 5; }
                else if (temp.X > (this.Parent.Width - this.Width -5) ) { temp.X = (this.Parent.Width - this.Width - 5); }

                if (temp.Y < 5) { temp.Y = 5; }
                else if ( temp.Y > (this.Parent.Height - this.Height - 5) ) { temp.Y = (this.Parent.Height - this.Height - 5); }
            }
            else
            {
                if (temp.X < 5) { temp.X = 5; }
                if (temp.Y < 5) { temp.Y = 5; }
            }
            // The clamped position is written to the object before the control moves, so the
            // stored X and Y match where the card is drawn.
            diaryobject.X = temp.X;
            diaryobject.Y = temp.Y;
            this.Location = temp;
            if (this.Parent != null)
            {
                // Invalidate followed by Control.Update repaints the parent at once rather than
                // when the message queue gets to it.
                Parent.Invalidate();
                Parent.Update();
            }
        }

        public DiaryObject GetDiaryObject()
        {
            return diaryobject;
        }

        public void SetDiaryObject( DiaryObject diaryobject )
        {
            this.diaryobject = diaryobject;
        }
    }
}
