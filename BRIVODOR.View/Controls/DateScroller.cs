/*
 * A date picker built from three columns, day, month and year, each with a plus button above a
 * label and a minus button below. SetControlSize picks the column width and font, and InitControl
 * lays out and themes the nine child controls. The MouseDown handlers step currentdate by one unit
 * within mindate and maxdate. Every change is shown through UpdateDate, which writes the three
 * labels and raises DateChanged when asked. Each constructor makes one InitControl(false) call,
 * the only call that attaches the step handlers; the InitControl(true) inside SetControlSize only
 * redoes the layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using _BRIVODOR.View.Screens;
using _BRIVODOR.Model;
using _BRIVODOR.View.Arguments;
using _BRIVODOR.Controller;

namespace _BRIVODOR.View.Controls
{
    public class DateScroller : System.Windows.Forms.Control
    {
        /// <summary>
        /// Selects one of the layouts applied in SetControlSize; all keep Height 70 and
        /// controlheight 20 and differ in width, column width, font and, for Large only, position.
        /// </summary>
        public enum ControlSize
        {
            Large,
            Small,
            Picker
        }

        /// <summary>
        /// Raised by UpdateDate with the new date after a step button, or after SetCurrentDate with
        /// fireevent true; SetMinDate and SetMaxDate raise nothing.
        /// </summary>
        public delegate void DateChangedHandler(object sender, DateChangedArguments e);
        public event DateChangedHandler DateChanged;

        /// <summary>
        /// The shown date. No setter clamps it to mindate..maxdate; only the step handlers check
        /// the bounds, and only for the step they make.
        /// </summary>
        private DateTime currentdate;
        private DateTime mindate;
        private DateTime maxdate;

        /// <summary>
        /// Button resolves to the project's Button in this namespace, not the Windows Forms one,
        /// because the enclosing namespace is searched before using directives; it supplies
        /// SetControlTheme, SetFont and the other Set calls below.
        /// </summary>
        private Button addyearbutton = new Button();
        private System.Windows.Forms.Label daytextbox = new System.Windows.Forms.Label();
        private Button substractyearbutton = new Button();
        private Button addmonthbutton = new Button();
        private System.Windows.Forms.Label monthtextbox = new System.Windows.Forms.Label();
        private Button substractmonthbutton = new Button();
        private Button adddaybutton = new Button();
        private System.Windows.Forms.Label yeartextbox = new System.Windows.Forms.Label();
        private Button substractdaybutton = new Button();
        /// <summary>
        /// Column width and row height in pixels. SetControlSize overwrites both before any layout,
        /// so 120 and 20 apply only to the parameterless constructor.
        /// </summary>
        private int controlwidth = 120;
        private int controlheight = 20;
        /// <summary>
        /// Horizontal gap between columns; with controlwidth 120 the columns start at x 0, 130 and
        /// 260.
        /// </summary>
        private int controlwidthseperator = 10;
        /// <summary>
        /// Used only for the plus and minus signs; the labels take the control's Font.
        /// </summary>
        private Font buttonfont = new Font("Arial", 13.1f, System.Drawing.FontStyle.Regular);

        /// <summary>
        /// Starts at DateTime.MinValue with the whole DateTime range as bounds. No DateChanged
        /// subscriber exists yet, so UpdateDate(true) only fills the labels.
        /// </summary>
        public DateScroller()
            : base()
        {
            mindate = DateTime.MinValue;
            maxdate = DateTime.MaxValue;
            currentdate = DateTime.MinValue;
            InitControl(false);
            UpdateDate(true);
        }

        /// <summary>
        /// Subscribes datechanged first; the event is always null at this point in a constructor,
        /// so the test always passes. InitControl(false) redoes the layout from SetControlSize and
        /// attaches the step handlers. No UpdateDate call is made, so the labels stay empty until
        /// SetCurrentDate.
        /// </summary>
        public DateScroller(ControlSize controlsize, DateChangedHandler datechanged, Size size, Point location, DateTime maxdate)
            : base()
        {
            if (DateChanged == null) DateChanged += datechanged;
                this.Location = location;
                SetControlSize(controlsize);
            mindate = DateTime.MinValue;
            this.maxdate = maxdate;
            currentdate = DateTime.MinValue;
            BackColor = System.Drawing.Color.Green;
            InitControl(false);
        }

        /// <summary>
        /// Takes the bounds and start date as given, without checking that currentdate lies between
        /// them. No handler can be attached before the constructor returns, so UpdateDate(true)
        /// raises nothing and only fills the labels.
        /// </summary>
        public DateScroller(ControlSize size, DateTime mindate, DateTime maxdate, DateTime currentdate)
            : base()
        {

            SetControlSize(size);

            this.mindate = mindate;
            this.maxdate = maxdate;
            this.currentdate = currentdate;

            InitControl(false);
            UpdateDate(true);

        }

        /// <summary>
        /// Sets the control size and column width for the chosen layout. It then replaces the font
        /// with one fitted to the longest month name and redoes the layout without attaching
        /// handlers.
        /// </summary>
        public void SetControlSize(ControlSize size)
        {
            if (size == ControlSize.Small)
            {
                // Offsets are integer-divided step by step. With widthoffset 120: Width = 170 + 30
                // = 200 and controlwidth = 50 + 10 − 1 = 59, so three columns and two 10-pixel
                // gaps take 197 pixels.
                Width = 170 + Program.widthoffset / 2 / 2;
                Height = 70;
                controlwidth = 50 + Program.widthoffset / 2 / 2 / 3 - 1;
                controlheight = 20;
            }
            else if (size == ControlSize.Large)
            {
                // With widthoffset 0: Width 492 and controlwidth 157, so the columns take 3 × 157
                // + 20 = 491 pixels.
                Width = 490 + Program.widthoffset + 2;
                Height = 70;
                controlwidth = 158 + Program.widthoffset / 3 - 1;
                controlheight = 20;
                Font = new Font("Arial", 16.1f, System.Drawing.FontStyle.Regular);
                // With widthoffset 0, X = (981 − 492) / 2 = 244 after integer division, and Y = 5.
                Location = new Point((981 + Program.widthoffset - Width) / 2, 5);
            }
            else if (size == ControlSize.Picker)
            {
                // With widthoffset 0: Width 489 and controlwidth 119, so the columns take 377
                // pixels from the left edge.
                Width = 490 + Program.widthoffset - 1;
                Height = 70;
                controlwidth = 120 + Program.widthoffset / 3 - 1;
                controlheight = 20;
                Font = new Font("Arial", 16.1f, System.Drawing.FontStyle.Regular);
            }

            // Finds the first month name of greatest length; the strict comparison keeps the
            // earlier of two equal-length names.
            string longstring = "";

            for (int i = 0; i < Program.language.MonthName.Count; i++)
            {
                if(Program.language.MonthName[i].Length > longstring.Length) {
                    longstring = Program.language.MonthName[i];
                }
            }
            // The font FitString returns for that name, controlwidth and 20 replaces any font set
            // above, so all three labels share it.
            Font = TextProcessor.FitString(longstring, controlwidth, 20);
            // refresh true skips the MouseDown subscriptions, so repeated resizing never stacks
            // step handlers.
            InitControl(true);
        }

        public DateTime GetCurrentDate()
        {
            return currentdate;
        }

        /// <summary>
        /// No bounds check is made here; with fireevent false only the labels change.
        /// </summary>
        public void SetCurrentDate(DateTime date, bool fireevent)
        {
            currentdate = date;
            UpdateDate(fireevent);
        }

        /// <summary>
        /// Affects only later steps; a currentdate already below the new bound stays as it is.
        /// </summary>
        public void SetMinDate(DateTime date)
        {
            mindate = date;
        }

        public void SetMaxDate(DateTime date)
        {
            maxdate = date;
        }

        /// <summary>
        /// Month 1 to 12 maps to MonthName index 0 to 11, so March shows MonthName[2]. The event is
        /// raised only when fireevent is true and a subscriber exists.
        /// </summary>
        private void UpdateDate(bool fireevent)
        {
            yeartextbox.Text = currentdate.Year.ToString();
            monthtextbox.Text = Program.language.MonthName[currentdate.Month - 1];
            daytextbox.Text = currentdate.Day.ToString();
            if (DateChanged != null && fireevent) DateChanged(this, new DateChangedArguments(currentdate));
        }

        /// <summary>
        /// Clears the children, then places them in three columns of plus button, label and minus
        /// button. With controlheight 20 the plus button spans y 0–19, the label y 19–50 and the
        /// minus button y 50–69, so each label overlaps its buttons by one pixel within Height 70.
        /// </summary>
        private void InitControl(bool refresh)
        {
            Controls.Clear();

            // The buttons copy this white through SetBackColor, so it has to be set before them.
            BackColor = ColorTranslator.FromHtml("#ffffff");

            adddaybutton.SetControlTheme(Program.buttonTheme);
            adddaybutton.SetControlBorder(BaseControl.ControlBorder.Top);
            adddaybutton.Location = new Point(0, 0);
            adddaybutton.Size = new Size(controlwidth, controlheight);
            adddaybutton.Text = "+";
            adddaybutton.SetFontColor(System.Drawing.Color.White);
            adddaybutton.SetFont(buttonfont);
            adddaybutton.SetBackColor(BackColor);
            if (!refresh) adddaybutton.MouseDown += adddaybutton_Click;
            // The Add calls do not follow the order in which controls are configured, but together
            // the nine calls add every button and label once.
            Controls.Add(addyearbutton);

            daytextbox.BorderStyle = BorderStyle.None;
            daytextbox.Location = new Point(0, controlheight - 1);
            daytextbox.TextAlign = ContentAlignment.MiddleCenter;
            daytextbox.GotFocus += textbox_GotFocus;
            daytextbox.Font = Font;
            daytextbox.Paint += label_Paint;
            daytextbox.Size = new Size(controlwidth, controlheight + 12);
            daytextbox.BackColor = System.Drawing.Color.White;
            Controls.Add(daytextbox);

            substractdaybutton.SetControlTheme(Program.buttonTheme);
            substractdaybutton.SetControlBorder(BaseControl.ControlBorder.Bottom);
            substractdaybutton.Size = new Size(controlwidth, 20);
            substractdaybutton.Location = new Point(0, controlheight * 2 + 10);
            substractdaybutton.SetFont(buttonfont);
            substractdaybutton.Text = "-";
            substractdaybutton.SetFontColor(System.Drawing.Color.White);
            substractdaybutton.SetBackColor(BackColor);
            if (!refresh) substractdaybutton.MouseDown += substractdaybutton_Click;
            Controls.Add(substractyearbutton);

            addmonthbutton.SetControlTheme(Program.buttonTheme);
            addmonthbutton.SetControlBorder(BaseControl.ControlBorder.Top);
            addmonthbutton.Size = new Size(controlwidth, controlheight);
            // Second column: x = controlwidth + controlwidthseperator.
            addmonthbutton.Location = new Point(controlwidth+controlwidthseperator, 0);
            addmonthbutton.SetFont(buttonfont);
            addmonthbutton.Text = "+";
            addmonthbutton.SetFontColor(System.Drawing.Color.White);
            addmonthbutton.SetBackColor(BackColor);
            if (!refresh) addmonthbutton.MouseDown += addmonthbutton_Click;
            Controls.Add(addmonthbutton);

            monthtextbox.BorderStyle = BorderStyle.None;
            monthtextbox.Location = new Point(controlwidth + controlwidthseperator, controlheight - 1);
            monthtextbox.TextAlign = ContentAlignment.MiddleCenter;
            monthtextbox.Font = Font;
            monthtextbox.Paint += label_Paint;
            monthtextbox.Size = new Size(controlwidth, controlheight + 12);
            monthtextbox.GotFocus += textbox_GotFocus;
            monthtextbox.BackColor = System.Drawing.Color.White;
            Controls.Add(monthtextbox);
            
            substractmonthbutton.SetControlTheme(Program.buttonTheme);
            substractmonthbutton.SetControlBorder(BaseControl.ControlBorder.Bottom);
            substractmonthbutton.Size = new Size(controlwidth, controlheight);
            substractmonthbutton.Location = new Point(controlwidth + controlwidthseperator, controlheight * 2 + 10);
            substractmonthbutton.Text = "-";
            substractmonthbutton.SetFont(buttonfont);
            substractmonthbutton.SetFontColor(System.Drawing.Color.White);
            substractmonthbutton.SetBackColor(BackColor);
            if (!refresh) substractmonthbutton.MouseDown += substractmonthbutton_Click;
            Controls.Add(substractmonthbutton);

            addyearbutton.SetControlTheme(Program.buttonTheme);
            addyearbutton.SetControlBorder(BaseControl.ControlBorder.Top);
            addyearbutton.Size = new Size(controlwidth, controlheight);
            // Third column: x = 2 × (controlwidth + controlwidthseperator), which is 260 with the
            // field defaults.
            addyearbutton.Location = new Point(controlwidth * 2 + controlwidthseperator * 2, 0);
            addyearbutton.Text = "+";
            addyearbutton.SetFont(buttonfont);
            addyearbutton.SetFontColor(System.Drawing.Color.White);
            addyearbutton.SetBackColor(BackColor);
            if (!refresh) addyearbutton.MouseDown += new MouseEventHandler(addyearbutton_Click);
            Controls.Add(adddaybutton);

            yeartextbox.BorderStyle = BorderStyle.None;
            yeartextbox.Location = new Point(controlwidth * 2 + controlwidthseperator * 2, controlheight - 1);
            yeartextbox.TextAlign = ContentAlignment.MiddleCenter;
            yeartextbox.GotFocus += textbox_GotFocus;
            yeartextbox.Font = Font;
            yeartextbox.Paint += label_Paint;
            yeartextbox.Size = new Size(controlwidth, controlheight + 12);
            yeartextbox.BackColor = System.Drawing.Color.White;
            yeartextbox.FlatStyle = FlatStyle.Flat;
            Controls.Add(yeartextbox);

            substractyearbutton.SetControlTheme(Program.buttonTheme);
            substractyearbutton.SetControlBorder(BaseControl.ControlBorder.Bottom);
            substractyearbutton.Size = new Size(controlwidth, controlheight);
            substractyearbutton.Location = new Point(controlwidth * 2 + controlwidthseperator * 2, controlheight * 2 + 10);
            substractyearbutton.Text = "-";
            substractyearbutton.SetFont(buttonfont);
            substractyearbutton.SetFontColor(System.Drawing.Color.White);
            substractyearbutton.SetBackColor(BackColor);
            if (!refresh) substractyearbutton.MouseDown += substractyearbutton_Click;
            Controls.Add(substractdaybutton);

        }

        /// <summary>
        /// All three labels share this handler. It always draws the day label's DisplayRectangle,
        /// which fits each label because the three labels have the same size.
        /// </summary>
        private void label_Paint(object sender, PaintEventArgs e)
        {
            System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, daytextbox.DisplayRectangle,
            System.Drawing.Color.Black, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Hands focus from a clicked label to the scroller itself, so no label keeps it.
        /// </summary>
        private void textbox_GotFocus(object sender, EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Day steps compare the current date with the bound before moving, so a step happens
        /// whenever currentdate is strictly above mindate. The handlers are attached to MouseDown,
        /// so any mouse button steps.
        /// </summary>
        private void substractdaybutton_Click(object sender, EventArgs e)
        {
            bool canmove = false;
            try
            {
                canmove = currentdate > mindate;
            }
            catch { }

            if (canmove)
            {
                currentdate = currentdate.AddDays(-1);
                UpdateDate(true);
            }
        }

        private void adddaybutton_Click(object sender, EventArgs e)
        {
            bool canmove = false;
            try
            {
                canmove = currentdate < maxdate;
            } catch {}

            if (canmove)
            {
                currentdate = currentdate.AddDays(1);
                UpdateDate(true);
            }
        }

        /// <summary>
        /// Month and year steps test the moved date instead. AddMonths throws
        /// ArgumentOutOfRangeException when the result would leave the DateTime range, as at the
        /// default start of DateTime.MinValue; the catch then leaves canmove false and the click
        /// does nothing.
        /// </summary>
        private void substractmonthbutton_Click(object sender, EventArgs e)
        {
            bool canmove = false;
            try
            {
                canmove = currentdate.AddMonths(-1) >= mindate;
            }
            catch { }

            if (canmove)
            {
                // AddMonths clamps the day to the target month: 31 March minus one month gives 28
                // or 29 February, and stepping forward again gives the 28th or 29th of March, not
                // the 31st.
                currentdate = currentdate.AddMonths(-1);
                UpdateDate(true);
            }
        }

        /// <summary>
        /// The bound is inclusive, so a step that lands exactly on maxdate is allowed.
        /// </summary>
        private void addmonthbutton_Click(object sender, EventArgs e)
        {
            bool canmove = false;
            try
            {
                canmove = currentdate.AddMonths(1) <= maxdate;
            }
            catch { }

            if (canmove)
            {
                currentdate = currentdate.AddMonths(1);
                UpdateDate(true);
            }
        }

        private void substractyearbutton_Click(object sender, EventArgs e)
        {
            bool canmove = false;
            try
            {
                canmove = currentdate.AddYears(-1) >= mindate;
            }
            catch { }

            if (canmove)
            {
                currentdate = currentdate.AddYears(-1);
                UpdateDate(true);
            }
        }

        private void addyearbutton_Click(object sender, EventArgs e)
        {
            bool canmove = false;
            try
            {
                canmove = currentdate.AddYears(1) <= maxdate;
            }
            catch { }

            if (canmove)
            {
                // AddYears turns 29 February into 28 February in a non-leap year, so stepping back
                // later keeps the 28th.
                currentdate = currentdate.AddYears(1);
                UpdateDate(true);
            }
        }
    }

}
