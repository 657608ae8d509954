/*
 * Builds and runs the start window: personal data with a birth-date picker, a list of periods, a
 * list of sessions, a form to add a period, and pop-up panels for export and options. The
 * constructor hides two top-level windows, centres the form and builds every control through
 * InitForm. InitStartScreen must then fill the controls from Program.user and Program.sessions.
 * All pop-ups are children of one full-size overlay control, and each opener shows the overlay
 * together with one panel. Handlers read and write the shared static state on Program (user,
 * config, language) and persist it through Program.SaveUser or the config processor. Shutdown
 * restores the hidden windows and exits, and a language change in the options restarts the
 * executable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using _BRIVODOR.View.Arguments;
using _BRIVODOR.View.Controls;
using PictureBox = System.Windows.Forms.PictureBox;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.Model;
using _BRIVODOR.Controller;
using Button = _BRIVODOR.View.Controls.Button;
using Label = _BRIVODOR.View.Controls.Label;
using Panel = _BRIVODOR.View.Controls.Panel;
using TextBox = _BRIVODOR.View.Controls.TextBox;
using ControlIcon = _BRIVODOR.Controller.ImageProcessor.ControlIcon;


/**
 * Screen containing the overview of past periods and the ability to add a new one and edit user information
 */
namespace _BRIVODOR.View.Screens
{
    /// <summary>
    /// Form with a fixed layout: every size and position is a constant plus Program.widthoffset or
    /// Program.heightoffset (or a fraction of them), so the same code stretches to other screen
    /// sizes.
    /// </summary>
    public class StartupScreen : BaseScreen
    {

        /// <summary>
        /// Starting colour handed to PanelOverview's constructor; SetBackColor replaces it right
        /// after creation.
        /// </summary>
        protected Color panelbackground = System.Drawing.ColorTranslator.FromHtml("#ffffff");
        /// <summary>
        /// Both panels live inside EditOverlay and start hidden; they become visible only through
        /// ExportButton_Click and optionsButton_Click.
        /// </summary>
        private Panel EditExportOverlay,EditOptionsOverlay;
        /// <summary>
        /// Full-form control at (0,0) that holds the date picker, export and options panels;
        /// showing a pop-up panel also requires showing this parent, because a hidden parent hides
        /// its children.
        /// </summary>
        private DiaryOverlayControl EditOverlay;
        /// <summary>
        /// DateScrollerFrom and DateScrollerTo choose the bounds of a new period, while
        /// DateScroller is the larger picker for the birth date inside DatePickerOverlay.
        /// </summary>
        private DateScroller DateScrollerFrom, DateScrollerTo, DateScroller;
        /// <summary>
        /// anonExportButton and detailedExportButton share ExportGroupBox, so at most one of them
        /// can be checked; ExportToFileButton_Click reads the pair.
        /// </summary>
        private RadioButton anonExportButton = new RadioButton();
        private RadioButton detailedExportButton = new RadioButton();
        private RadioButton clinicVerButton = new RadioButton();
        private RadioButton homeVerButton = new RadioButton();
        private GroupBox ExportGroupBox = new GroupBox();
        private GroupBox languageGroupBox = new GroupBox();
        private GroupBox themeGroupBox = new GroupBox();
        private ComboBox languageComboBox = new ComboBox();
        private ComboBox themeComboBox = new ComboBox();
        private TextBox exportSaveTextBox = new TextBox();
        private GroupBox exportSaveGroupBox = new GroupBox();
        private GroupBox versionGroupBox = new GroupBox();
        private PictureBox almetialogo = new PictureBox();
        private Button CancelExportButton, ExportToFileButton,FolderSelectButton,
            optionsButton,CloseOptionsButton,SaveOptionsButton,helpButton;
        private TextBox folderTextBox = new TextBox();
        /// <summary>
        /// The dialogs are kept as fields and reused, so each one opens again at the folder the
        /// user chose last time.
        /// </summary>
        private FolderBrowserDialog exportFolderDialog = new FolderBrowserDialog();
        private FolderBrowserDialog exportSaveFolderDialog = new FolderBrowserDialog();
        private Button exportButton, exportSaveButton;
        private Label ChooseLanguageLabel = new Label();
        private Label ChooseThemeLabel = new Label();

        private Button ButtonShutdown, ButtonSave, ButtonAddPeriod, DatePickerOverlayCancel, DatePickerOverlayButton;
        private Label LabelDateFrom, LabelDateTo, LabelDescription, LabelSessionOverview, LabelPersonalData, LabelOverview, LabelAddPeriod, LabelNaam, LabelGeboortejaar;
        private TextBox TextboxNaam, TextboxDescription, TextboxGeboortejaar;
        private Panel PanelPersonalData, PanelOverview, PanelSessionOverview, PanelAddPeriod, TextboxGeboortejaarWrapper, TextboxNaamWrapper, TextboxDescriptionWrapper, DatePickerOverlay, DatePickerBackground;
        private PeriodRepeater PeriodRepeater;
        private SessionRepeater SessionRepeater;

        /// <summary>
        /// Standard ShowWindow command values, used to hide the windows at start-up and to show
        /// them again at shutdown.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 1;

        /// <summary>
        /// Win32 window lookups; FindWindow searches top-level windows by class name and title, and
        /// FindWindowEx with zero parent and child handles searches the top-level windows too.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr FindWindow(string className, string windowText);

        [DllImport("user32.dll")]
        static extern int ShowWindow(IntPtr hwnd, int command);

        [DllImport("user32.dll")]
        static extern IntPtr FindWindowEx(IntPtr parentHwnd, IntPtr childAfterHwnd, IntPtr className, string windowText);


        // Date Picker
        private DateTime bdateSelected = Program.user.Birthdate;


        // Constructor
        public StartupScreen()
            : base()
        {


            // Finds the window with class "Shell_TrayWnd" (the Windows taskbar) and hides it for
            // as long as this program runs; ButtonShutdown_Click shows it again.
            IntPtr hwnd = FindWindow("Shell_TrayWnd", "");
            ShowWindow(hwnd, SW_HIDE);
            // Passing a number in place of a class-name string makes FindWindowEx take it as a
            // class atom; the window found this way is hidden as well and restored at shutdown.
            IntPtr h = FindWindowEx(IntPtr.Zero, IntPtr.Zero, (IntPtr)0xC017, null);
            ShowWindow(h, SW_HIDE);

            // This screen's name
            this.Text = "StartupScreen";
            this.Name = "StartupScreen";

            // Centres the form on the primary screen, e.g. a 1920 px wide screen and a 1000 px
            // wide form give x = (1920 - 1000) / 2 = 460.
            this.Location = new System.Drawing.Point((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - this.Width) / 2, (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - this.Height) / 2);
            
            // Call for form initialization, contents made in separate method for readability
            InitForm();
            this.ResumeLayout();

        }

        // This method is called by the environment to initialize data fields (user, sessions...)
        public void InitStartScreen()
        {

            // The name is copied only when it is set, so an empty name leaves the prompt text from
            // InitForm in place.
            if (Program.user.Name != "") TextboxNaam.Text = Program.user.Name;
            // A birth year of 1900 leaves the birth-date box on its prompt, and both period
            // scrollers then start at today without a minimum. Any other year fills the box and
            // limits both scrollers to dates from the birth date on.
            if (!(Program.user.Birthdate.Year == 1900))
            {
                TextboxGeboortejaar.Text = Program.user.Birthdate.ToString("dd-MM-yyyy");
                // The minimum is set before the current date, so the scrollers do not start on a
                // date below their new minimum.
                DateScrollerTo.SetMinDate(Program.user.Birthdate);
                DateScrollerFrom.SetMinDate(Program.user.Birthdate);
                DateScrollerTo.SetCurrentDate(Program.user.Birthdate, true);
                DateScrollerFrom.SetCurrentDate(Program.user.Birthdate, true);
            }
            else
            {
                DateScrollerTo.SetCurrentDate(DateTime.Today, true);
                DateScrollerFrom.SetCurrentDate(DateTime.Today, true);
            }
            // Both lists are optional: a null period list or session list leaves the matching
            // repeater as it is.
            if (Program.user.Period != null) PeriodRepeater.SetPeriods(Program.user.Period);
            if (Program.sessions != null) SessionRepeater.SetSession(Program.sessions);

        }

        // This method is called by the constructor to actually initialize the form and its contents
        public void InitForm()
        {

            // Added first, so later BringToFront calls are what lift it above the controls added
            // after it.
            this.Controls.Add(EditOverlay = new DiaryOverlayControl(this.Size, new System.Drawing.Point(0, 0)));
            EditOverlay.Hide();

            //Shutdown button
            this.Controls.Add(ButtonShutdown = new Button(BaseControl.ControlTheme.Red, BaseControl.ControlBorder.All, new System.Drawing.Size(150, 30), new System.Drawing.Point(9, 10), System.Drawing.Color.White, Program.language.ButtonShutdownText, ButtonShutdown_Click,ControlIcon.shutdown));
         
            // Logo
           
            almetialogo.BackColor = System.Drawing.ColorTranslator.FromHtml("#DCDCDC");
            // The logo sits to the right of the shutdown button, which spans x 9 to 159 at the
            // same y and height.
            almetialogo.Location = new System.Drawing.Point(169, 10);
            almetialogo.Size = new System.Drawing.Size(150, 30);
            // The icon is loaded from Program.Path and scaled to the picture box's 150 x 30 size;
            // the two false flags are passed to GetResizedImage as they stand.
            almetialogo.Image = Program.ip.GetResizedImage(Program.ip.LoadIconImage(Program.Path, ControlIcon.almetialogo), almetialogo.Size,false,false);
            this.Controls.Add(almetialogo);
            

            /**
             * Overview of periods
             */
            this.Controls.Add(PanelOverview = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.Top, new System.Drawing.Size(485+Program.widthoffset/2, 445+Program.heightoffset), new System.Drawing.Point(504+Program.widthoffset/2, 50), panelbackground));
            PanelOverview.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));
            ButtonShutdown.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));
            PanelOverview.Controls.Add(LabelOverview = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.Top, new System.Drawing.Size(485+Program.widthoffset/2, 30), new System.Drawing.Point(0, 0), System.Drawing.Color.White, BaseControl.ControlTextAlign.Left, Program.language.LabelOverviewText, this.BackColor));

            /**
             * Personal data
             */
            this.Controls.Add(PanelPersonalData = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new System.Drawing.Size(485 + Program.widthoffset / 2, 150), new System.Drawing.Point(9, 50), System.Drawing.Color.White));
            PanelPersonalData.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));
            LabelOverview.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));
            // Textbox for name
            PanelPersonalData.Controls.Add(TextboxNaamWrapper = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new System.Drawing.Size(335+Program.widthoffset/2, 25), new System.Drawing.Point(PanelPersonalData.Width - (345+Program.widthoffset/2), 40), System.Drawing.Color.White));
            TextboxNaam = new Controls.TextBox();
            TextboxNaam.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // The text box sits 10 px right of and 6 px below its wrapper's left edge (wrapper x =
            // width - (345 + w/2), box x = width - (335 + w/2); y 40 against 46), so the white
            // wrapper draws the visible border.
            TextboxNaam.Location = new System.Drawing.Point(PanelPersonalData.Width - (335+Program.widthoffset/2), 46);
            TextboxNaam.Size = new System.Drawing.Size(315+Program.widthoffset/2, 25);
            TextboxNaam.Cursor = System.Windows.Forms.Cursors.IBeam;
            TextboxNaam.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Selecting the whole prompt on click lets the first keystroke replace it; see
            // Textbox_MouseDown.
            TextboxNaam.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Textbox_MouseDown);
            TextboxNaam.Text = Program.language.TextBoxNaamText;
            PanelPersonalData.Controls.Add(TextboxNaam);
            TextboxNaam.BringToFront();
            // Textbox for bday
            // Textbox for bday wrapper to provide on-click event
            PanelPersonalData.Controls.Add(TextboxGeboortejaarWrapper = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new System.Drawing.Size(335+Program.widthoffset/2, 25), new System.Drawing.Point(PanelPersonalData.Width - (345+Program.widthoffset/2), 75), System.Drawing.Color.White));
            // The birth-date textbox is disabled and a child of its wrapper, so the click is taken
            // on the wrapper instead and opens the date picker; MouseUp is bound to a handler named
            // MouseDown.
            TextboxGeboortejaarWrapper.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextboxGeboortejaar_MouseDown);
            // Textbox in wrapper
            TextboxGeboortejaar = new Controls.TextBox();
            TextboxGeboortejaar.BackColor = System.Drawing.Color.White;
            TextboxGeboortejaar.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            TextboxGeboortejaar.Size = new System.Drawing.Size(315+Program.widthoffset/2, 25);
            TextboxGeboortejaar.Location = new System.Drawing.Point(10, 6);
            TextboxGeboortejaar.BorderStyle = System.Windows.Forms.BorderStyle.None;
            TextboxGeboortejaar.Text = Program.language.TextBoxGeboortejaarText;
            TextboxGeboortejaar.Enabled = false;
            TextboxGeboortejaarWrapper.Controls.Add(TextboxGeboortejaar);
            TextboxGeboortejaar.BringToFront();
            // The header label and the two caption labels are added after the text boxes, which
            // were brought to front, so they do not cover them.
            PanelPersonalData.Controls.Add(LabelPersonalData = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.Top, new System.Drawing.Size(485+Program.widthoffset/2, 30), new System.Drawing.Point(0, 0), System.Drawing.Color.White, BaseControl.ControlTextAlign.Left, Program.language.LabelPersonalDataText, this.BackColor));
            PanelPersonalData.Controls.Add(LabelNaam = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new System.Drawing.Size(125, 25), new System.Drawing.Point(10, 40), System.Drawing.Color.White, BaseControl.ControlTextAlign.Left, Program.language.LabelNaamText, this.BackColor));
            PanelPersonalData.Controls.Add(LabelGeboortejaar = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new System.Drawing.Size(125, 25), new System.Drawing.Point(10, 75), System.Drawing.Color.White, BaseControl.ControlTextAlign.Left, Program.language.LabelGeboortejaarText, this.BackColor));
            // Save Button
            PanelPersonalData.Controls.Add(ButtonSave = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new System.Drawing.Size(150, 30), new System.Drawing.Point(PanelPersonalData.Width - 150 - 10, 110), System.Drawing.Color.White, Program.language.ButtonSaveText, ButtonSave_Click, ControlIcon.save));
            LabelPersonalData.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));
            
            /**
             * Session overview
             */
            this.Controls.Add(PanelSessionOverview = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new System.Drawing.Size(485+Program.widthoffset/2, 480+Program.heightoffset), new System.Drawing.Point(9, 209), System.Drawing.Color.White));
            PanelSessionOverview.Controls.Add(LabelSessionOverview = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.Top, new System.Drawing.Size(485+Program.widthoffset/2, 30), new System.Drawing.Point(0, 0), System.Drawing.Color.White, BaseControl.ControlTextAlign.Left, Program.language.LabelSessionOverviewText, this.BackColor));
            LabelSessionOverview.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));
            PanelSessionOverview.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));
            /**
             * Add period
             * (Also for copying information when creating new period)
             */
            this.Controls.Add(PanelAddPeriod = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.Bottom, new System.Drawing.Size(485+Program.widthoffset/2, 195), new System.Drawing.Point(504+Program.widthoffset/2, 494+Program.heightoffset), System.Drawing.Color.White));
            PanelAddPeriod.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));

            PanelAddPeriod.Controls.Add(LabelAddPeriod = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.None, new System.Drawing.Size(485+Program.widthoffset/2, 30), new System.Drawing.Point(0, 0), System.Drawing.Color.White, BaseControl.ControlTextAlign.Left, Program.language.ButtonAddPeriodText, this.BackColor));

            // Date selection
            PanelAddPeriod.Controls.Add(DateScrollerFrom = new DateScroller(DateScroller.ControlSize.Small, null, new System.Drawing.Size(75 + Program.widthoffset / 2/2, 23), new System.Drawing.Point(65, 40), DateTime.MaxValue));
            PanelAddPeriod.Controls.Add(DateScrollerTo = new DateScroller(DateScroller.ControlSize.Small, null, new System.Drawing.Size(75+Program.widthoffset/2/2, 23), new System.Drawing.Point(305+Program.widthoffset/2/2, 40), DateTime.MaxValue));

            PanelAddPeriod.Controls.Add(LabelDateFrom = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new System.Drawing.Size(45, 20), new System.Drawing.Point(10, 65), System.Drawing.Color.White, BaseControl.ControlTextAlign.Center, Program.language.LabelDateFromText, this.BackColor));
            PanelAddPeriod.Controls.Add(LabelDateTo = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new System.Drawing.Size(45, 20), new System.Drawing.Point(248+Program.widthoffset/2/2, 65), System.Drawing.Color.White, BaseControl.ControlTextAlign.Center, Program.language.LabelDateToText, this.BackColor));

            // Textbox for description
            PanelAddPeriod.Controls.Add(LabelDescription = new Label(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new System.Drawing.Size(100, 25), new System.Drawing.Point(10, 120), System.Drawing.Color.White, BaseControl.ControlTextAlign.Left, Program.language.LabelDescriptionText, this.BackColor));
            // Description wrapper and text box follow the same pattern as the name field: the box
            // sits 10 px right and 5 px lower (130,125 against 120,120) inside the white wrapper.
            PanelAddPeriod.Controls.Add(TextboxDescriptionWrapper = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new System.Drawing.Size(355+Program.widthoffset/2, 25), new System.Drawing.Point(120, 120), System.Drawing.Color.White));
            TextboxDescription = new Controls.TextBox();
            TextboxDescription.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            TextboxDescription.Size = new System.Drawing.Size(335+Program.widthoffset/2, 21);
            TextboxDescription.Text = Program.language.TextboxDescriptionWrapperText;
            TextboxDescription.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Textbox_MouseDown);
            TextboxDescription.Location = new System.Drawing.Point(130, 125);
            TextboxDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            TextboxDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
            PanelAddPeriod.Controls.Add(TextboxDescription);
            TextboxDescription.BringToFront();
            // Add period button
            PanelAddPeriod.Controls.Add(ButtonAddPeriod = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new System.Drawing.Size(150, 30), new System.Drawing.Point(325+Program.widthoffset/2, 155), System.Drawing.Color.White, Program.language.ButtonAddPeriodText, ButtonAddPeriod_Click));

            // Periods
            PeriodRepeater = new PeriodRepeater();
            PeriodRepeater.Location = new System.Drawing.Point(1, 30);
            PeriodRepeater.Size = new System.Drawing.Size(483+Program.widthoffset/2, 414+Program.heightoffset);
            PeriodRepeater.BackColor = System.Drawing.Color.White;
            // Deleting or clicking an entry in the period list calls back into PeriodDeleted and
            // PeriodClicked with the entry's index.
            PeriodRepeater.PeriodDeleted += new PeriodRepeater.PeriodDeletedHandler(this.PeriodDeleted);
            PeriodRepeater.PeriodClicked += new PeriodRepeater.PeriodClickHandler(this.PeriodClicked);
            PanelOverview.Controls.Add(PeriodRepeater);

            // Sessions
            SessionRepeater = new SessionRepeater();
            SessionRepeater.Location = new System.Drawing.Point(1, 30);
            SessionRepeater.Size = new System.Drawing.Size(483+Program.widthoffset/2, 440+Program.heightoffset);
            SessionRepeater.BackColor = System.Drawing.Color.White;
            PanelSessionOverview.Controls.Add(SessionRepeater);

            /**
             * DatePickerOverlay
             */
            EditOverlay.Controls.Add(
                DatePickerOverlay = new Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(480+Program.widthoffset, 210), new Point((Width - (480+Program.widthoffset)) / 2, 230+Program.heightoffset/2), Color.Transparent)
            );
            // The date-picker panel is centred horizontally: x = (form width - (480 +
            // widthoffset)) / 2, and it moves down by half of heightoffset.
            DatePickerOverlay.SetBackColor(Color.White);

            // Two buttons share the picker's width. With widthoffset -100 the width is (380 - 100)
            // / 2 + 5 = 145; the panel is 380 wide, so Save sits at 380 - 50 - 290 = 40 and Cancel
            // at 380 - 40 - 145 = 195, leaving 10 px between them. With widthoffset 0 the
            // positions are 130 and 290.
            int buttonWidth = (Program.widthoffset >= 0) ? 150 : (380 + Program.widthoffset) / 2+5;
            DatePickerOverlay.Controls.Add(
                DatePickerOverlayButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(buttonWidth, 30), new Point(DatePickerOverlay.Size.Width-50-(buttonWidth*2), DatePickerOverlay.Size.Height - 65), Color.White, Program.language.ButtonSaveText, SaveDateButton_Click)
            );
            DatePickerOverlay.Controls.Add(
                DatePickerOverlayCancel = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(buttonWidth, 30), new Point(DatePickerOverlay.Size.Width-40-buttonWidth, DatePickerOverlay.Size.Height - 65), Color.White, Program.language.ButtonCancelText, CancelDateButton_Click)
            );
           
            DatePickerOverlay.Controls.Add(
                DatePickerBackground = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All, new Size(400+Program.widthoffset, 91), new Point(40, 40), Color.White)
            );
            // The picker is built with a range from DateTime.MinValue to now and starts at now;
            // SetDateButton_Click later moves it to the stored birth date.
            DatePickerBackground.Controls.Add(
                DateScroller = new DateScroller(DateScroller.ControlSize.Picker, DateTime.MinValue, DateTime.Now, DateTime.Now)
            );

            DatePickerOverlayButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            DatePickerOverlayCancel.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            DatePickerBackground.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            DateScroller.Location = new Point(10, 10);
            DateScroller.Size = new Size(380 + Program.widthoffset, 80);
            // Hidden until the birth-date wrapper is clicked; EditOverlay itself was already
            // hidden above.
            DatePickerOverlay.Hide();

            // InitStartScreen sets the sessions again, so the list is filled whether or not
            // Program.sessions was ready when the form was built.
            if (Program.sessions != null) SessionRepeater.SetSession(Program.sessions);

            // The export button exists only when the user's current session number equals the
            // total, and this is checked once while the form is built. SetExportButton can add it
            // later.
            if (Program.user.Session == Program.user.TotalSessions) SetExportButton(); 

            //Export Overlay
            EditOverlay.Controls.Add(
                EditExportOverlay = new Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(Size.Width-160,330), new Point((Size.Width-(Size.Width-160))/2, (Size.Height-330) / 2), Color.White)
            );
            // The export panel is 160 px narrower than the form, so its x is always (W - (W -
            // 160)) / 2 = 80. Its y centres the 330 px height, e.g. a 768 px form gives (768 -
            // 330) / 2 = 219.
            EditExportOverlay.Hide();

            //Export Options
            ExportGroupBox.Location = new Point(50, 50);
            ExportGroupBox.Size = new Size(EditExportOverlay.Size.Width-100, 150);
            ExportGroupBox.BackColor = Color.Transparent;
            ExportGroupBox.ForeColor = Color.White;
            ExportGroupBox.Text = Program.language.ExportOptionsText;
            EditExportOverlay.Controls.Add(ExportGroupBox);

            // Both radio buttons start unchecked, so ExportToFileButton_Click must handle the case
            // where neither is chosen.
            anonExportButton.Location = new Point(50, 30);
            anonExportButton.Size = new Size(650+Program.widthoffset, 40);
            anonExportButton.Text = Program.language.AbstractExportText;
            ExportGroupBox.Controls.Add(anonExportButton);

            detailedExportButton.Location = new Point(50, 80);
            detailedExportButton.Size = new Size(650+Program.widthoffset, 40);
            detailedExportButton.Text = Program.language.DetailedExportText;
            ExportGroupBox.Controls.Add(detailedExportButton);

            // Close sits 200 px from the right edge and Export 160 px further left; both sit 80 px
            // above the bottom, 35 px below the folder row.
            EditExportOverlay.Controls.Add(CancelExportButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(EditExportOverlay.Size.Width-200, EditExportOverlay.Size.Height-80), Color.White, Program.language.ButtonCloseText, CancelExportButton_Click));
            EditExportOverlay.Controls.Add(ExportToFileButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(EditExportOverlay.Size.Width-360, EditExportOverlay.Size.Height-80), Color.White, Program.language.ButtonExportText, ExportToFileButton_Click));
            CancelExportButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            ExportToFileButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));

            // Clicking the path box opens the same folder dialog as FolderSelectButton; the path
            // starts at the current user's desktop.
            folderTextBox.Size = new Size(EditExportOverlay.Size.Width-260, 30);
            folderTextBox.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            folderTextBox.Click += new System.EventHandler(this.folderSelect_Click);
            folderTextBox.Location = new Point(50, EditExportOverlay.Size.Height-115);
            EditExportOverlay.Controls.Add(folderTextBox);

            EditExportOverlay.Controls.Add(FolderSelectButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 20), new Point(EditExportOverlay.Size.Width-200, EditExportOverlay.Size.Height-115), Color.White, Program.language.SelectFolderText, folderSelect_Click));
            FolderSelectButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));

            // Top-row buttons are placed from the right edge: help at Width - 141, options at
            // Width - 280, and the optional export button at Width - 420 (see SetExportButton).
            this.Controls.Add(helpButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(130, 30), new Point(this.Width - 141, 10), Color.White, Program.language.ButtonHelpText, helpButton_Click));
            helpButton.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));
            this.Controls.Add(optionsButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(130, 30), new Point(this.Width - 280, 10), Color.White, Program.language.ButtonOptionsText, optionsButton_Click));
            optionsButton.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));

            //Options

            EditOverlay.Controls.Add(
                EditOptionsOverlay = new Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(Size.Width - 160, 450), new Point((Size.Width - (Size.Width - 160)) / 2, (Size.Height - 450) / 2), Color.White)
            );
            // Options panel, sized and centred like the export panel but 450 px high.
            EditOptionsOverlay.Hide();
            //Language Options
            languageGroupBox.Location = new Point(50, 50);
            languageGroupBox.Size = new Size(EditOptionsOverlay.Size.Width - 100, 120);
            languageGroupBox.BackColor = Color.Transparent;
            languageGroupBox.ForeColor = Color.White;
            languageGroupBox.Text = Program.language.LabelLanguageText;
            EditOptionsOverlay.Controls.Add(languageGroupBox);

            EditOptionsOverlay.Controls.Add(CloseOptionsButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(EditOptionsOverlay.Size.Width - 200, EditOptionsOverlay.Size.Height - 80), Color.White, Program.language.ButtonCloseText, CloseOptionsButton_Click));
            CloseOptionsButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            EditOptionsOverlay.Controls.Add(SaveOptionsButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30), new Point(EditOptionsOverlay.Size.Width - 360, EditOptionsOverlay.Size.Height - 80), Color.White, Program.language.ButtonSaveText, SaveOptionsButton_Click));
            SaveOptionsButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));

            ChooseLanguageLabel.Text = Program.language.LabelChooseLanguageText;
            ChooseLanguageLabel.Location = new Point(50, 50);
            ChooseLanguageLabel.Size = new Size(150, 20);
            ChooseLanguageLabel.SetFontColor(Color.White);
            languageGroupBox.Controls.Add(ChooseLanguageLabel);
            ChooseLanguageLabel.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            // The combo box starts 5 px right of its 150 px label, i.e. at x 205 inside the group
            // box.
            languageComboBox.Location = new Point(ChooseLanguageLabel.Width + 55, 50);
            languageComboBox.Size = new Size(languageGroupBox.Width - 260, 20);
            languageComboBox.DropDownHeight = this.Height / 4;
            languageComboBox.DropDownWidth = languageGroupBox.Width-210;

            // Only the keys of LanguagesList go into the list; SaveOptionsButton_Click later
            // compares the chosen key with Program.language.Lang.
            foreach (KeyValuePair<string, string> lang in Program.lp.LanguagesList)
            {
                languageComboBox.Items.Add(lang.Key);
            }
            // With no language entries the box shows the missing-files message. Otherwise it shows
            // the current language name, and SelectedIndex stays -1 until the user picks one.
            if (languageComboBox.Items.Count == 0)languageComboBox.Text = Program.language.LabelLangFilesMissingText;
            else languageComboBox.Text = Program.language.Lang;

            // DropDownList stops free typing, so a later selection is always one of the listed
            // keys.
            languageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            languageGroupBox.Controls.Add(languageComboBox);


            // Placed 40 px below the language group: 50 + 120 + 40 = 210.
            exportSaveGroupBox.Location = new Point(50, languageGroupBox.Location.Y + languageGroupBox.Size.Height+40);
            exportSaveGroupBox.Size = new Size(EditOptionsOverlay.Size.Width - 100, 120);
            exportSaveGroupBox.BackColor = Color.Transparent;
            exportSaveGroupBox.ForeColor = Color.White;
            exportSaveGroupBox.Text = Program.language.LabelSaveAsText;
            EditOptionsOverlay.Controls.Add(exportSaveGroupBox);

            exportSaveTextBox.Size = new Size(exportSaveGroupBox.Size.Width - 260, 30);
            exportSaveTextBox.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            exportSaveTextBox.Click += new System.EventHandler(this.exportSaveFolderSelect_Click);
            exportSaveTextBox.Location = new Point(50, 50);
            exportSaveGroupBox.Controls.Add(exportSaveTextBox);

            // The save button sits 20 px right of the path box: x = 50 + (group width - 260) + 20.
            exportSaveGroupBox.Controls.Add(exportSaveButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 25), new Point(exportSaveTextBox.Location.X+exportSaveTextBox.Size.Width+20, 50), Color.White, Program.language.ButtonSaveText, exportSaveButton_Click));
            exportSaveButton.SetBackColor(ColorTranslator.FromHtml("#3D5266"));
            
        }

        /// <summary>
        /// Each call adds a new button and overwrites the field, so RemoveExportButton removes only
        /// the button added last.
        /// </summary>
        public void SetExportButton()
        {
            this.Controls.Add(exportButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(130, 30), new Point(this.Width-420, 10), Color.White, Program.language.ButtonExportText, ExportButton_Click));
            exportButton.SetBackColor(ColorTranslator.FromHtml("#DCDCDC"));
        }

        /// <summary>
        /// Removes the button from the form's controls; the field still refers to it afterwards.
        /// </summary>
        public void RemoveExportButton()
        {
            this.Controls.Remove(exportButton);
        }

        // DatePicker
        private void SaveDateButton_Click(Object sender, EventArgs e)
        {
            // The chosen date is written both as text and to bdateSelected, and ButtonSave_Click
            // then stores it. Saving in the picker therefore saves the whole personal data at
            // once, with its confirmation message.
            TextboxGeboortejaar.Text  = DateScroller.GetCurrentDate().ToString("dd-MM-yyyy");
            bdateSelected = DateScroller.GetCurrentDate();
            ButtonSave_Click(sender, e);
            EditOverlay.Hide();
            DatePickerOverlay.Hide();
        }

        /// <summary>
        /// Closes the picker without touching bdateSelected or the text box.
        /// </summary>
        private void CancelDateButton_Click(Object sender, EventArgs e)
        {
            EditOverlay.Hide();
            DatePickerOverlay.Hide();
        }

        /// <summary>
        /// The picker is moved to the stored date only when the box already shows a date rather
        /// than the prompt. Otherwise it keeps its previous position, which starts at now.
        /// </summary>
        private void SetDateButton_Click(Object sender, EventArgs e)
        {
            if (!TextboxGeboortejaar.Text.Equals(Program.language.TextBoxGeboortejaarText)) DateScroller.SetCurrentDate(bdateSelected, true);
            EditOverlay.Show();
            DatePickerOverlay.Show();
            EditOverlay.BringToFront();
            DatePickerOverlay.BringToFront();
        }

        /// <summary>
        /// Marks the key event as handled so the control skips its default processing of that key.
        /// </summary>
        private void TextboxGeboortejaar_KeyUp(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Entry point from the wrapper's MouseUp event; it forwards to SetDateButton_Click, which
        /// opens the picker.
        /// </summary>
        private void TextboxGeboortejaar_MouseDown(object sender, MouseEventArgs e)
        {
            this.SetDateButton_Click(sender, e);
        }

        private void Textbox_MouseDown(object sender, MouseEventArgs e)
        {
            // The cast needs the sender to be a Windows Forms text box. Text is selected only
            // while it equals one of the three prompt strings, so a click in text the user typed
            // keeps the caret where it lands.
            System.Windows.Forms.TextBox TB = (System.Windows.Forms.TextBox)sender;
            if (TB.Text == Program.language.TextBoxNaamText ||
                TB.Text == Program.language.TextBoxGeboortejaarText ||
                TB.Text == Program.language.TextboxDescriptionWrapperText) TB.SelectAll();
        }

        private void ButtonAddPeriod_Click(Object sender, EventArgs e)
        {
            // Both dates are read before validation, but they are used only when the checks below
            // pass.
            DateTime DateFrom = DateScrollerFrom.GetCurrentDate();
            DateTime DateTo = DateScrollerTo.GetCurrentDate();
            // The description is checked first: an empty box or one still showing the prompt is
            // refused before the dates are compared.
            if (TextboxDescription.Text.Equals(Program.language.TextboxDescriptionWrapperText) || TextboxDescription.Text.Equals("")) MessageBox.Show(Program.language.ErrorPeriodNameText);
            else
            {
                // Equal dates are accepted, so a period of a single day (from 01-02 to 01-02) is
                // allowed; only a start after the end is refused.
                if (DateFrom > DateTo)
                {
                    MessageBox.Show(Program.language.DateFailureText);
                }
                else
                {
                    string StringDescription = TextboxDescription.Text;
                    // The new period starts with an empty day list. The repeater is refilled from
                    // the whole Program.user.Period list, so its order follows that list.
                    Program.user.add(new TimePeriod(DateFrom, DateTo, StringDescription, new List<DiaryDay>()));
                    PeriodRepeater.SetPeriods(Program.user.Period);
                    Program.SaveUser(false);
                    // Resetting the prompt lets the same period not be added twice by an
                    // accidental second click, since the prompt text fails the check above.
                    TextboxDescription.Text = Program.language.TextboxDescriptionWrapperText;
                }
            }
        }

        // Saves user data
        private void ButtonSave_Click(Object sender, EventArgs e)
        {
            // The name is stored as typed, including the prompt text if it was never changed.
            Program.user.Name = TextboxNaam.Text;
            // Data from datepicker
            if (!TextboxGeboortejaar.Text.Equals(Program.language.TextBoxGeboortejaarText))
            {
                // bdateSelected holds the last date saved in the picker; it starts as
                // Program.user.Birthdate when the form is created.
                Program.user.Birthdate = bdateSelected;
                MessageBox.Show(Program.language.MessageSaveConfirmText);
            }
            else
            {
                // Without a chosen date the birth date is set to 1 January 2000 and the user sees
                // the error message, yet the user is still saved below.
                Program.user.Birthdate = new DateTime(2000, 1, 1);
                MessageBox.Show(Program.language.MessageBdateErrorText);
            }
            // Both period scrollers are limited to the new birth date and reset to it, e.g. a
            // birth date of 15-03-1990 makes both show 15-03-1990 and refuse earlier dates.
            DateScrollerFrom.SetMinDate(Program.user.Birthdate);
            DateScrollerTo.SetMinDate(Program.user.Birthdate);
            DateScrollerFrom.SetCurrentDate(Program.user.Birthdate, true);
            DateScrollerTo.SetCurrentDate(Program.user.Birthdate, true);

            Program.SaveUser(false);
        }

        private void ButtonShutdown_Click(Object sender, EventArgs e)
        {
            // Both screens are hidden first so that only the save screen is visible while the
            // update processor stops.
            Program.diaryscreen.Hide();
            Program.startupscreen.Hide();
            SaveScreen.ShowSaveScreen();
            Program.up.StopProcessor();
            // Monitor.Pulse must be called while holding the lock on the same object; it wakes one
            // thread waiting on Program.up.saves so it can see that the processor has stopped.
            lock (Program.up.saves)
                Monitor.Pulse(Program.up.saves);
            // Shows the two windows the constructor hid, before the application exits.
            IntPtr hwnd = FindWindow("Shell_TrayWnd", "");
            ShowWindow(hwnd, SW_SHOW);
            IntPtr h = FindWindowEx(IntPtr.Zero, IntPtr.Zero, (IntPtr)0xC017, null);
            ShowWindow(h, SW_SHOW);
            // Exit closes the message loops once the handlers return; the shutdown steps above run
            // first in the order shown.
            Application.Exit();
        }

        private void PeriodDeleted(Object sender, PeriodDeletedArguments e)
        {
            // The index comes from the repeater and must be valid for Program.user.Period, or
            // RemoveAt throws.
            Program.user.Period.RemoveAt(e.Index());
            Program.SaveUser(true);
        }

        private void PeriodClicked(Object sender, PeriodClickedArguments e)
        {
            // An index past the end of the list is ignored; a valid one becomes the active period
            // before the diary screen opens.
            if (e.Index() < Program.user.Period.Count())
            {
                Program.user.ActivePeriod = (e.Index());
                Program.SwitchToDiaryScreen();
            }
        }

        /// <summary>
        /// Shows the shared overlay and the export panel and raises both above the other controls.
        /// </summary>
        private void ExportButton_Click(Object sender, EventArgs e)
        {
            EditOverlay.Show();
            EditExportOverlay.Show();
            EditOverlay.BringToFront();
            EditExportOverlay.BringToFront();
        }

        private void ExportToFileButton_Click(Object sender, EventArgs e)
        {
            // Anonymous export means detailed = false; with neither option checked the user is
            // asked to choose and nothing is exported.
            bool detailed = false;
            if (anonExportButton.Checked) detailed = false;
            else if (detailedExportButton.Checked) detailed = true;
            else
            {
                MessageBox.Show(Program.language.MessageSelectExportText);
                return;
            }
            // The wait cursor is set before the export and reset after either result.
            Cursor.Current = Cursors.WaitCursor;
            // The export gets a clone of the user, so it works on a copy made at this moment. The
            // panels close only on success, which lets the user change the folder and try again.
            if (ExportProcessor.ExportInfo(Program.Path, Program.appPath, folderTextBox.Text, Program.user.Clone(), detailed, "EXPORT_PASSWORD_PLACEHOLDER", Program.language))
            {
                MessageBox.Show(Program.language.MessageExportSuccessText);
                EditOverlay.Hide();
                EditExportOverlay.Hide();
            }
            else MessageBox.Show(Program.language.MessageExportFailText);
            Cursor.Current = Cursors.Default;
        }

        private void exportSaveButton_Click(Object sender, EventArgs e)
        {
            // Asks for confirmation with the target folder in the question; only Yes starts the
            // copy.
            if (MessageBox.Show(Program.language.LabelSaveToText+exportSaveTextBox.Text+"?",Program.language.LabelConfirmLocationText,MessageBoxButtons.YesNo)==DialogResult.Yes)
            {
                Cursor.Current = Cursors.WaitCursor;
                // Copies the folder at Program.config.SavePath into the chosen folder; the result
                // picks the success or failure message.
                if (UserProcessor.copySaveFolder(Program.config.SavePath, exportSaveTextBox.Text)) MessageBox.Show(Program.language.MessageExportSuccessText);
                else MessageBox.Show(Program.language.MessageExportFailText);
                Cursor.Current = Cursors.Default;
            }
        }
        private void CancelExportButton_Click(Object sender, EventArgs e)
        {
            EditOverlay.Hide();
            EditExportOverlay.Hide();
        }

        /// <summary>
        /// Shared by the path box and the select button; a cancelled dialog leaves the old path.
        /// </summary>
        private void folderSelect_Click(Object sender, EventArgs e)
        {
            if (exportFolderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                folderTextBox.Text = exportFolderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Same pattern as folderSelect_Click, but for the options panel's save-folder path.
        /// </summary>
        private void exportSaveFolderSelect_Click(Object sender, EventArgs e)
        {
            if (exportSaveFolderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                exportSaveTextBox.Text = exportSaveFolderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Shows the help screen held on Program; this screen stays open behind it.
        /// </summary>
        private void helpButton_Click(Object sender, EventArgs e)
        {
            Program.helpScreen.Show();
        }

        /// <summary>
        /// Opens the options panel the same way ExportButton_Click opens the export panel.
        /// </summary>
        private void optionsButton_Click(Object sender, EventArgs e)
        {
            EditOverlay.Show();
            EditOptionsOverlay.Show();
            EditOverlay.BringToFront();
            EditOptionsOverlay.BringToFront();
        }

        // Saves all options
        private void SaveOptionsButton_Click(Object sender, EventArgs e)
        {
            // variables for options changes
            String newLanguage = languageComboBox.SelectedIndex >= 0 ? languageComboBox.Items[languageComboBox.SelectedIndex].ToString() : Program.language.Lang;
            // LanguageChanged also writes the new language into the config and saves it, so the
            // config is already on disk when the restart below happens.
            bool langChange = LanguageChanged(newLanguage);
            // ThemeChanged returns false for any input, so in this code only a language change
            // leads to a restart.
            bool themeChange = ThemeChanged(themeComboBox.SelectedText);

            // Runs whether or not anything changed, with the current and the chosen language; when
            // they are equal both arguments hold the same value.
            Program.gp.UpdateSettings(Program.appPath, Program.language.Lang, newLanguage);

            // A change stops the update processor and exits, then starts the program's executable
            // from the start-up folder so the new language loads. Any failure to start it is
            // caught and dropped.
            if (langChange || themeChange)
            {
                Program.up.StopProcessor();
                Application.Exit();
                try
                {
                    Process.Start(System.IO.Path.Combine(Application.StartupPath, "BRIVODOR.View.exe"));
                }
                catch { }
            }
            else
            {
                MessageBox.Show(Program.language.MessageNoChanges);
            }
        }

        /// <summary>
        /// Closes the options panel without saving; the combo box keeps whatever was picked.
        /// </summary>
        private void CloseOptionsButton_Click(Object sender, EventArgs e)
        {
            EditOverlay.Hide();
            EditOptionsOverlay.Hide();
        }

        /// <summary>
        /// Returns true only when the chosen key differs from the loaded language, and in that case
        /// stores it in Program.config and saves the config to Program.appPath.
        /// </summary>
        private bool LanguageChanged(String lang)
        {
            if (!lang.Equals(Program.language.Lang))
            {
                Program.config.Language = lang;
                Program.cp.SaveConfig(Program.appPath, Program.config);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives false for every theme, whatever the combo box holds.
        /// </summary>
        private bool ThemeChanged(String theme)
        {
            return false;
        }
        

    }
}
