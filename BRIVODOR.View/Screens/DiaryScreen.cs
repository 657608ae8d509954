/*
 * Runs the diary screen for the user's active period. It has a top bar with navigation, help and
 * an editable period name, a date scroller that picks the day, a row of buttons that open file
 * dialogs or overlays for new items, and a panel holding one DiaryContainer control per item of
 * the chosen day. That panel is the working copy of the day. LoadCurrentDay rebuilds it from the
 * stored DiaryDay for currentDay, and save writes it back by clearing that stored day, re-adding
 * each control's DiaryObject and then calling Program.SaveUser. A second overlay lists the
 * period's common-desktop notes and switches between a list mode and one shared text box used for
 * adding or editing a note. Everything reads Program.user.Period at ActivePeriod, so
 * InitDiaryScreen needs an active period to be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using _BRIVODOR.Controller;
using _BRIVODOR.Model;
using _BRIVODOR.View.DiaryControls;
using _BRIVODOR.View.Controls;
using Button = _BRIVODOR.View.Controls.Button;
using DialogResult = System.Windows.Forms.DialogResult;
using Label = _BRIVODOR.View.Controls.Label;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using Panel = _BRIVODOR.View.Controls.Panel;
using PictureBox = System.Windows.Forms.PictureBox;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using TableLayoutPanel = System.Windows.Forms.TableLayoutPanel;
using TextBox = _BRIVODOR.View.Controls.TextBox;

namespace _BRIVODOR.View.Screens
{
    public class DiaryScreen : BaseScreen
    {
        #region Variables
        //OverlayControl
        private Panel EditCommonDesktopOverlay;
        /// <summary>
        /// Holds only the add-note button. The note rows live in CommonDesktopInnerPanel, which
        /// UpdateNotes replaces with a new instance on each rebuild, so a reference to the inner
        /// panel held across an UpdateNotes call points at a control that is no longer shown.
        /// </summary>
        private TableLayoutPanel CommonDesktopPanel = new TableLayoutPanel();
        private TableLayoutPanel CommonDesktopInnerPanel = new TableLayoutPanel();
        private Panel EditCommonDeskspaceBorders;
        private Label CommonDesktopLabel = new Label();
        private Button CloseCommonDesktopButton;
        private Button CDAddNoteButton;
        private TextBox EditCDTextbox = new TextBox();
        /// <summary>
        /// SaveCDNoteButton and CloseCDNoteButton serve adding a note, and the two EditNote buttons
        /// serve changing an existing one. Both pairs sit on the same spots as
        /// CloseCommonDesktopButton, so the handlers below show only one set at a time.
        /// </summary>
        private Button SaveCDNoteButton;
        private Button CloseCDNoteButton;
        private Button SaveCDEditNoteButton;
        private Button CloseCDEditNoteButton;

        //Controls
        private Button ButtonAfbeelding;
        private Button ButtonWebsite;
        private Button ButtonWebcam;
        private Button ButtonText;
        private Button ButtonEditor;
        private Button ButtonBack;
        private Button ButtonHelp;
        private Button ButtonYoutube;
        private Button ButtonMedia;
        private Button ButtonCommonDesktop;

        private Panel PanelTop;
        private Panel PanelMiddle;
        private Panel PanelBottom;

        private TextBox PeriodNameTextbox = new TextBox();
        /// <summary>
        /// Small marker that DateScroller_DateChanged moves along x to the selected year. Its y
        /// stays at 95, between the top panel and the middle panel.
        /// </summary>
        System.Windows.Forms.Panel pointer = new System.Windows.Forms.Panel();

        /// <summary>
        /// Index into the active period's CommonDeskspace of the note open in the edit box. It is
        /// set by CDEditNoteButton_Click and read by SaveCDEditNoteButton_Click.
        /// </summary>
        int CommonDesktopActiveNote = 0;

        private Timeline TimeLine;
        private DateScroller DateScroller;
        /// <summary>
        /// The day whose items DiaryControlsPanel shows. save and LoadCurrentDay both find the
        /// stored DiaryDay through getIndexOf(currentDay), so every change of this value here is
        /// followed by a reload of the panel.
        /// </summary>
        private DateTime currentDay = DateTime.MinValue;
        private PictureBox almetialogo = new PictureBox();
        public Panel DiaryControlsPanel;
        /// <summary>
        /// While true, LoadCurrentDay does nothing. InitDiaryScreen raises it for the length of its
        /// setup, so date changes raised during that setup do not load the day early.
        /// </summary>
        private bool loading = false;

        //Fullscreen editor
        private DiaryOverlayControl EditOverlay;
        private LinedTextBox EditCDLinedTextbox;
        /// <summary>
        /// Set to the clicked item just before a text, image, YouTube or media overlay is built
        /// with this screen, so the value is in place when the overlay's constructor runs.
        /// </summary>
        public DiaryContainer CurrentDiaryObject;

        //PeriodName
        private bool PeriodNameFocused = false;

        /// <summary>
        /// Serves both as the name box font and as the font StringFormat fits the name to, so the
        /// shortened text matches what the box draws.
        /// </summary>
        private Font headerfont = new Font("Arial", 18, FontStyle.Regular);

        #endregion

        public DiaryScreen()
        {
            Text = "DiaryScreen";
            Name = "DiaryScreen";

            // Centres the form on the primary screen using the size it has at this point, before
            // any controls are built.
            Location = new Point((Screen.PrimaryScreen.Bounds.Width - Width)/2,
                                 (Screen.PrimaryScreen.Bounds.Height - Height)/2);
            InitForm();
            // InitForm has to run first, because AddDefocusToControls subscribes to controls that
            // InitForm creates and would hit null fields otherwise.
            AddDefocusToControls(new EventHandler(diaryScreen_Click));
        }

        /// <summary>
        /// Prepares the screen for Program.user's active period: the period name, a fresh timeline,
        /// the date range, and a delayed load of the first day. The timeline and dates read
        /// Period[ActivePeriod], so an active period has to be set before calling.
        /// </summary>
        public void InitDiaryScreen()
        {
            loading = true;

            List<int> years = new List<int>();
            // One start year per period goes to the Timeline, so two periods starting in the same
            // year give that year twice.
            Program.user.Period.ForEach(p => years.Add(p.From.Year));


            if (Program.user.ActivePeriod != -1)
                PeriodNameTextbox.Text = TextProcessor.StringFormat(Program.user.Period[Program.user.ActivePeriod].PeriodName, PeriodNameTextbox.Width, headerfont);
            
            int maxyear = Timeline.GetMaxYear();

            // The old timeline is taken off the form and disposed before a new one is built. The
            // new one spans the birth year to Timeline.GetMaxYear, with the active period's start
            // year selected.
            Controls.Remove(TimeLine);
            if (TimeLine != null) TimeLine.Dispose();
            Controls.Add(TimeLine = new Timeline(Program.user.Birthdate.Year, maxyear,
                                                 Program.user.Period[Program.user.ActivePeriod].From.Year, years));

            // The scroller is bounded to the period's From..To range and starts on From, which
            // also becomes currentDay.
            currentDay = Program.user.Period[Program.user.ActivePeriod].From;
            DateScroller.SetMinDate(currentDay);
            DateScroller.SetMaxDate(Program.user.Period[Program.user.ActivePeriod].To);
            DateScroller.SetCurrentDate(currentDay, true);

            // The day is loaded 300 ms later by a one-shot System.Windows.Forms.Timer instead of
            // here. Its tick runs on the UI thread after loading has gone back to false, so
            // LoadCurrentDay then proceeds. Each call to InitDiaryScreen creates its own timer.
            Timer t = new Timer();
            t.Interval = 300;
            t.Tick += t_Tick;
            t.Enabled = true;
            t.Start();
            
            loading = false;
        }

        /// <summary>
        /// Stops the timer that raised the tick, so each InitDiaryScreen call loads the day exactly
        /// once.
        /// </summary>
        public void t_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();
            LoadCurrentDay();
        }


        /// <summary>
        /// Builds every control once, from the constructor. Widths start from a 981-pixel base plus
        /// Program.widthoffset, and the bottom area's height from 489 plus Program.heightoffset.
        /// The overlays are sized from the form's Size at this moment.
        /// </summary>
        public void InitForm()
        {
            #region PanelTop

            Controls.Add(PanelTop =
                         new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All,
                                   new Size(981 + Program.widthoffset, 50), new Point(9, 10), Color.White));

            PanelTop.Controls.Add(
                ButtonBack = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30),
                                        new Point(10, 10),
                                        Color.White, Program.language.ButtonBackText, ButtonBack_Click));

            PanelTop.Controls.Add(
                ButtonCommonDesktop =
                new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30),
                           new Point(666 + Program.widthoffset, 10), Color.White,
                           Program.language.ButtonCommonDesktopText, ButtonCommonDesktop_Click));

            PanelTop.Controls.Add(
                ButtonHelp = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30),
                                        new Point(822 + Program.widthoffset, 10),
                                        Color.White, Program.language.ButtonHelpText, ButtonHelp_Click));

            PanelTop.Click += periodNameLabel_Click;

            PanelTop.SetBackColor(Program.basescreenbackcolor);

            almetialogo.Location = new Point(169, 10);
            almetialogo.Size = new Size(120, 30);
            almetialogo.BackColor = Color.Transparent;
            almetialogo.Image = Program.ip.GetResizedImage(Program.ip.LoadIconImage(Program.Path, ImageProcessor.ControlIcon.almetialogo), almetialogo.Size, false, false);
            PanelTop.Controls.Add(almetialogo);

            // With the sizes passed here this is 150*3 + 120 = 570. For a 981-wide PanelTop the
            // name box is 981 - 570 - 50 = 361 wide and starts at x = 150 + 120 + 20 = 290, right
            // of the back button and the logo.
            int nameposition = ButtonBack.Size.Width + ButtonCommonDesktop.Size.Width + ButtonHelp.Size.Width + almetialogo.Size.Width;

            //Periodname
            
            
            PeriodNameTextbox.Font = headerfont;
            PeriodNameTextbox.BackColor = Color.White;
            PeriodNameTextbox.ForeColor = ColorTranslator.FromHtml("#25313D");
            PeriodNameTextbox.BorderStyle = BorderStyle.None;
            PeriodNameTextbox.Size = new Size(PanelTop.Width - nameposition - 50, PanelTop.Height);
            PeriodNameTextbox.TextAlign = HorizontalAlignment.Center;
            PeriodNameTextbox.Location = new Point(ButtonBack.Size.Width + almetialogo.Size.Width + 20, 10);
            PeriodNameTextbox.Cursor = Cursors.IBeam;
            PeriodNameTextbox.LostFocus += diaryScreen_Click;
            // Starts disabled. periodNameLabel_Click enables it for editing, and diaryScreen_Click
            // disables it again after the commit, which LostFocus and the Enter key also trigger.
            PeriodNameTextbox.Enabled = false;
            PeriodNameTextbox.KeyUp += periodNameTextBox_KeyUp;
            PanelTop.Controls.Add(PeriodNameTextbox);

            #endregion

            #region PanelMiddle

            PanelMiddle = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All,
                                    new Size(981 + Program.widthoffset, 80), new Point(9, 110),
                                    Color.White);
            
            // DateScroller_DateChanged is the scroller's change handler. It moves the pointer,
            // sets currentDay and loads that day without saving the one being left.
            PanelMiddle.Controls.Add(
                DateScroller = new DateScroller(DateScroller.ControlSize.Large, DateScroller_DateChanged,
                                                new Size(0, 0), new Point(0, 0), DateTime.MaxValue));

            PanelMiddle.SetBackColor(Program.basescreenbackcolor);

            Controls.Add(PanelMiddle);

            #endregion

            pointer.BackgroundImage = Program.ip.LoadIconImage(Program.Path, ImageProcessor.ControlIcon.pointericon);
            pointer.Size = new Size(11, 10);
            pointer.BackColor = Program.basescreenbackcolor;
            Controls.Add(pointer);

            #region PanelBottom

            Controls.Add(PanelBottom =
                         new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All,
                                   new Size(981 + Program.widthoffset, 489 + Program.heightoffset), new Point(9, 201),
                                   Color.Transparent));

            


            // Seven buttons share PanelTop's width. For a width of 981: 981/7.0 gives 140, and 981
            // - 6*140 = 141 goes to the text button. The x positions are then 0, 140, 280, 421,
            // 561, 701 and 841, and the last button, 140 wide, ends exactly at 981.
            int ButtonSizeWidth = (int) (PanelTop.Width/7.0);
            int LeftoverWidt = (int)PanelTop.Width - (ButtonSizeWidth * 6);

            // Every button but the last is one pixel wider than its step, so neighbouring borders
            // overlap instead of leaving a gap.
            PanelBottom.Controls.Add(
                ButtonAfbeelding = new Button(Program.buttonTheme, BaseControl.ControlBorder.LeftTop,
                                              new Size(ButtonSizeWidth + 1, 30), new Point(0, 0),
                                              Color.White, Program.language.ButtonAfbeeldingText, ButtonAfbeelding_Click, ImageProcessor.ControlIcon.pictures));

            PanelBottom.Controls.Add(
                ButtonWebsite = new Button(Program.buttonTheme, BaseControl.ControlBorder.None,
                                           new Size(ButtonSizeWidth + 1, 30), new Point((ButtonSizeWidth), 0),
                                           Color.White,  Program.language.ButtonWebsiteText, ButtonWebsite_Click, ImageProcessor.ControlIcon.website));

            // Takes the leftover width, which absorbs the rounding of the /7 split, so every
            // button after it is shifted by LeftoverWidt rather than by ButtonSizeWidth.
            PanelBottom.Controls.Add(
                ButtonText = new Button(Program.buttonTheme, BaseControl.ControlBorder.None, new Size(LeftoverWidt + 1, 30),
                                        new Point(ButtonSizeWidth*2, 0),
                                        Color.White, Program.language.ButtonTextText, ButtonText_Click, ImageProcessor.ControlIcon.text));

            PanelBottom.Controls.Add(
                ButtonWebcam = new Button(Program.buttonTheme, BaseControl.ControlBorder.None, new Size(ButtonSizeWidth + 1, 30),
                                          new Point((LeftoverWidt) + ButtonSizeWidth*2, 0),
                                          Color.White, Program.language.ButtonWebcamText, ButtonWebcam_Click, ImageProcessor.ControlIcon.webcam));

            PanelBottom.Controls.Add(
                ButtonMedia = new Button(Program.buttonTheme, BaseControl.ControlBorder.None, new Size(ButtonSizeWidth + 1, 30),
                                   new Point((LeftoverWidt) + ButtonSizeWidth*3, 0), Color.White, Program.language.ButtonMediaText, ButtonMedia_Click, ImageProcessor.ControlIcon.media));

            PanelBottom.Controls.Add(
                ButtonYoutube = new Button(Program.buttonTheme, BaseControl.ControlBorder.None, new Size(ButtonSizeWidth + 1, 30),
                                         new Point((LeftoverWidt) + ButtonSizeWidth*4, 0),
                                         Color.White, Program.language.ButtonYouTubeText, ButtonYoutube_Click, ImageProcessor.ControlIcon.youtube));

            PanelBottom.Controls.Add(
                ButtonEditor = new Button(Program.buttonTheme, BaseControl.ControlBorder.RightTop, new Size(ButtonSizeWidth, 30),
                                          new Point((LeftoverWidt) + ButtonSizeWidth*5, 0),
                                          Color.White, Program.language.ButtonEditorText, ButtonEditor_Click, ImageProcessor.ControlIcon.editor));

            // Holds the current day's items. save casts each child to DiaryContainer, so only
            // DiaryContainer controls may be added here.
            PanelBottom.Controls.Add(
                DiaryControlsPanel = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.Bottom,
                                               new Size(981 + Program.widthoffset, 460 + Program.heightoffset),
                                               new Point(0, 29),
                                               Color.White));
            DiaryControlsPanel.SetBackColor(Program.basescreenbackcolor);
            ButtonAfbeelding.SetBackColor(Program.basescreenbackcolor);
            ButtonEditor.SetBackColor(Program.basescreenbackcolor);

            #endregion

            // Covers the whole form at 0,0 and starts hidden. CloseCommonDesktopButton_Click hides
            // it again.
            Controls.Add(EditOverlay = new DiaryOverlayControl(Size, new Point(0, 0)));
            EditOverlay.Hide();

            #region Common desktop

            // Common-desktop overlay inset 80 pixels from each form edge. Its list, edit box and
            // border panel are placed inside it relative to that inset.
            Controls.Add(EditCommonDesktopOverlay =
                         new Panel(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All,
                                   new Size(Size.Width - 160, Size.Height - 160), new Point(80, 80), Color.White));
            EditCommonDesktopOverlay.Hide();

            CommonDesktopPanel.Size = new Size(Size.Width - 260, Size.Height - 295);
            CommonDesktopPanel.Location = new Point(50, 50);
            CommonDesktopPanel.BorderStyle = BorderStyle.None;
            CommonDesktopPanel.ColumnCount = 1;
            CommonDesktopPanel.BringToFront();

            CommonDesktopPanel.BackColor = Color.White;
            EditCommonDesktopOverlay.Controls.Add(CommonDesktopPanel);

            // Sits inside CommonDesktopPanel, so hiding that panel for add or edit mode hides this
            // button as well.
            CommonDesktopPanel.Controls.Add(
                CDAddNoteButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All,
                                             new Size(735 + Program.widthoffset, 40), new Point(50, 50),
                                             Color.White, Program.language.ButtonAddNoteText, CDAddNoteButton_Click));

            EditCDTextbox.Multiline = true;
            EditCDTextbox.Size = new Size(Size.Width - 260, Size.Height - 300);
            EditCDTextbox.Location = new Point(50, 50);
            EditCDTextbox.BackColor = Color.White;
            EditCDTextbox.BorderStyle = BorderStyle.None;

            // Wraps EditCDTextbox. The KeyUp handler calls its CustomPaint after each key, so the
            // drawing follows the text.
            EditCDLinedTextbox = new LinedTextBox(EditCDTextbox);

            EditCDTextbox.KeyUp += EditCDTextbox_KeyUp;

            EditCommonDesktopOverlay.Controls.Add(EditCDTextbox);

            EditCommonDesktopOverlay.Controls.Add(
                CloseCDNoteButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30),
                                               new Point(
                                                   EditCommonDesktopOverlay.Size.Width - 190,
                                                   EditCommonDesktopOverlay.Size.Height - 65),
                                               Color.White, Program.language.ButtonCancelText, CloseCDNoteButton_Click));
            // Add-mode buttons start hidden. CDAddNoteButton_Click shows them, and the save and
            // cancel handlers hide them again.
            CloseCDNoteButton.Hide();

            EditCommonDesktopOverlay.Controls.Add(
                SaveCDNoteButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(150, 30),
                                              new Point(
                                                  EditCommonDesktopOverlay.Size.Width - 350,
                                                  EditCommonDesktopOverlay.Size.Height - 65), Color.White,
                                              Program.language.ButtonSaveText, SaveCDNoteButton_Click));
            SaveCDNoteButton.Hide();

            EditCommonDesktopOverlay.Controls.Add(
                CloseCommonDesktopButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All,
                                                      new Size(150, 30),
                                                      new Point(
                                                          EditCommonDesktopOverlay.Size.Width - 190,
                                                          EditCommonDesktopOverlay.Size.Height - 65), Color.White,Program.language.ButtonCloseText,
                                                      CloseCommonDesktopButton_Click));

            EditCommonDesktopOverlay.Controls.Add(
                SaveCDEditNoteButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All,
                                                  new Size(150, 30),
                                                  new Point(
                                                      EditCommonDesktopOverlay.Size.Width - 350,
                                                      EditCommonDesktopOverlay.Size.Height - 65), Color.White,
                                                  Program.language.ButtonSaveText, SaveCDEditNoteButton_Click));
            // Edit-mode buttons start hidden. CDEditNoteButton_Click shows them.
            SaveCDEditNoteButton.Hide();

            EditCommonDesktopOverlay.Controls.Add(
                CloseCDEditNoteButton = new Button(Program.buttonTheme, BaseControl.ControlBorder.All,
                                                   new Size(150, 30),
                                                   new Point(EditCommonDesktopOverlay.Size.Width - 190,
                                                             EditCommonDesktopOverlay.Size.Height - 65),
                                                   Color.White, Program.language.ButtonCloseText,
                                                   CloseCDEditNoteButton_Click));
            CloseCDEditNoteButton.Hide();

            EditCommonDeskspaceBorders = new Panel(BaseControl.ControlTheme.Manual, BaseControl.ControlBorder.All,
                                                   new Size(Size.Width - 240, Size.Height - 280), new Point(40, 40),
                                                   Color.White);
            // MaximumSize equals the set size, so the border frame cannot grow past the area it
            // outlines.
            EditCommonDeskspaceBorders.MaximumSize = new Size(Size.Width - 240, Size.Height - 280);

            EditCommonDeskspaceBorders.BringToFront();
            EditCommonDesktopOverlay.Controls.Add(EditCommonDeskspaceBorders);

            

            #endregion
        }

        private void ButtonWebcam_Click(Object sender, EventArgs e)
        {
            // Overlay-opening handlers in this class create a DiaryLoadOverlay first and then the
            // specific overlay, passing this screen. Its public members, such as AddDiaryControl,
            // save and CurrentDiaryObject, are what an overlay can reach.
            new OverlayControls.DiaryLoadOverlay();

            new OverlayControls.DiaryWebcamOverlay(this);
        }

        public void ShowImageFullscreen(Object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();

            // The sender is cast to DiaryContainer, so only an item control may raise this
            // handler; any other sender throws InvalidCastException.
            CurrentDiaryObject = (DiaryContainer)sender;
            new OverlayControls.DiaryImageOverlay(this);
        }

        public void ShowYoutubeFullscreen(Object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();

            CurrentDiaryObject = (DiaryContainer)sender;
            new OverlayControls.DiaryYoutubeViewOverlay(this);
        }

        public void ShowMediaFullscreen(Object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();

            CurrentDiaryObject = (DiaryContainer)sender;
            new OverlayControls.DiaryMediaOverlay(this);
        }

        /// <summary>
        /// Adds a picture chosen from disk to the current day. The picture is resized to the
        /// primary screen's bounds before it is stored, gets a new GUID string as its first field,
        /// and is saved at once with saveZip true.
        /// </summary>
        private void ButtonAfbeelding_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "Images (*.png, *.bmp, *.jpg, *.gif)|*.png;*.bmp;*.jpg;*.gif";
            dialog.ShowDialog();

            // The item is added only when the dialog's path names an existing file.
            if (System.IO.File.Exists(dialog.FileName))
            {
                Image img = Program.ip.LoadImage(dialog.FileName);
                img = Program.ip.GetResizedImage(img, new Size(Screen.PrimaryScreen.Bounds.Width,
                                                               Screen.PrimaryScreen.Bounds.Height), false, false);
                AddDiaryControl(new DiaryImageControl(new DiaryObject(Guid.NewGuid().ToString(), 0, 0, 150, 150, 0, "image", "", img), new EventHandler(RemoveTextEditor), new EventHandler(ShowImageFullscreen)));
                save(true);
            }
        }

        private void ButtonEditor_Click(Object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();
            new OverlayControls.DiarySelect3dOverlay(this);
        }

        private void ButtonMedia_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "Media (*.wm, *.wmv, *.asf, *.avi, *.mpeg, *.mpg, *.mpe, *.mov, *.mp3)|*.wm;*.wmv;*.asf;*.avi;*.mpeg;*.mpg;*.mpe;*.mov;*.mp3";
            dialog.ShowDialog();

            if (System.IO.File.Exists(dialog.FileName))
            {
                // The new name is built from a fresh GUID and the chosen file's name.
                // SafeFileName, the name without its folder, is stored with the object next to it.
                string newname = Program.mp.getNewFilename(Guid.NewGuid().ToString(), dialog.FileName);

                Image img = Program.ip.LoadImage(dialog.FileName);
                img = Program.ip.GetResizedImage(img, new Size(Screen.PrimaryScreen.Bounds.Width,
                                                               Screen.PrimaryScreen.Bounds.Height), false, false);
                // The file is copied under the same new name the diary object links to; the item
                // is added only when the copy succeeded.
                if (Program.mp.copyFile(dialog.FileName, Program.config.SavePath, newname))
                {
                    AddDiaryControl(new DiaryMediaControl(new DiaryObject(newname, 35, 0, 150, 150, 0, "media", dialog.SafeFileName, img), new EventHandler(RemoveMediaEditor), new EventHandler(ShowMediaFullscreen)));
                    save(true);
                }
            }
        }

        private void ButtonYoutube_Click(Object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();
            new OverlayControls.DiaryYoutubeOverlay(this);
        }

        /// <summary>
        /// Brings each added control to the front, so the newest item draws above the older ones.
        /// It does not save; callers call save when the stored day should change.
        /// </summary>
        public void AddDiaryControl(DiaryContainer container)
        {
            DiaryControlsPanel.Controls.Add(container);
            container.BringToFront();
        }

        /// <summary>
        /// Only detaches the control from the panel. The stored day loses the item at the next
        /// save, which rebuilds the day from the panel.
        /// </summary>
        public void RemoveDiaryControl(DiaryContainer container)
        {
            DiaryControlsPanel.Controls.Remove(container);
        }

        private void ButtonWebsite_Click(object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();
            new OverlayControls.DiaryWebsiteOverlay(this);
        }

        public void StartTextEditor(Object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();

            CurrentDiaryObject = (DiaryContainer)sender;
            new OverlayControls.DiaryTextOverlay(this);
        }

        private void EditCDTextbox_KeyUp(object sender, KeyEventArgs e)
        {
            EditCDLinedTextbox.CustomPaint();
        }

        /// <summary>
        /// Also serves as the remove handler for image and YouTube items in LoadCurrentDay. It
        /// drops the control and saves with saveZip true, but unlike RemoveMediaEditor it deletes
        /// no file.
        /// </summary>
        public void RemoveTextEditor(Object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();
            RemoveDiaryControl((DiaryContainer)sender);
            save(true);
        }

        public void RemoveMediaEditor(Object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();
            // The DiaryObject is read before the control is removed, since its Link is still
            // needed for the file check after the save.
            DiaryObject o = ((DiaryContainer)sender).GetDiaryObject();

            RemoveDiaryControl((DiaryContainer)sender);
            // save runs before the link check, so the stored day no longer lists the removed item
            // by the time Program.IsLinked is asked.
            save(true);
            // A file that the notepad or another day still links to stays.
            if (System.IO.File.Exists(Program.config.SavePath + o.Link) && !Program.IsLinked(o.Link)) System.IO.File.Delete(Program.config.SavePath + o.Link);
        }

        private void ButtonText_Click(Object sender, EventArgs e)
        {
            // The empty text item is only put on the panel. It enters the stored day at the next
            // save call.
            DiaryTextControl textbox = new DiaryTextControl(new EventHandler(StartTextEditor), new EventHandler(RemoveTextEditor), new DiaryObject("",0, 0, 150, 150,0,"text",""));
            DiaryControlsPanel.Controls.Add(textbox);
            textbox.Show();
            textbox.BringToFront();
        }

        private void ButtonCommonDesktop_Click(Object sender, EventArgs e)
        {
            new OverlayControls.DiaryLoadOverlay();
            new OverlayControls.DiaryCommonDeskspace(this);
        }

        private void CloseCommonDesktopButton_Click(Object sender, EventArgs e)
        {
            // Hides both the full-screen edit overlay and the common-desktop overlay.
            EditOverlay.Hide();
            EditCommonDesktopOverlay.Hide();
        }

        private void CDAddNoteButton_Click(Object sender, EventArgs e)
        {
            // Switches to add mode with an empty box. The list panels and the close button are
            // hidden, so the text box and the add pair of buttons are all that remains.
            EditCDTextbox.Text = "";
            CommonDesktopInnerPanel.Hide();
            CommonDesktopPanel.Hide();
            CloseCommonDesktopButton.Hide();
            EditCDTextbox.Show();
            SaveCDNoteButton.Show();
            CloseCDNoteButton.Show();
        }


        private void SaveCDNoteButton_Click(Object sender, EventArgs e)
        {
            // Appends a new text DiaryObject whose Comment holds the typed note. UpdateNotes then
            // rebuilds the list and saves, and the view returns to list mode.
            Program.user.Period[Program.user.ActivePeriod].CommonDeskspace.add(new DiaryObject("",0, 0, 150, 175, 0, "text", EditCDTextbox.Text));

            UpdateNotes();

            EditCDTextbox.Hide();
            SaveCDNoteButton.Hide();
            CloseCDNoteButton.Hide();

            CommonDesktopPanel.Show();
            CloseCommonDesktopButton.Show();
        }

        /// <summary>
        /// Cancelling add mode discards the typed text; nothing is written to CommonDeskspace.
        /// </summary>
        private void CloseCDNoteButton_Click(Object sender, EventArgs e)
        {
            EditCDTextbox.Hide();
            SaveCDNoteButton.Hide();
            CloseCDNoteButton.Hide();

            CommonDesktopPanel.Show();
            CloseCommonDesktopButton.Show();
        }

        /// <summary>
        /// Cancelling edit mode leaves the note at CommonDesktopActiveNote unchanged.
        /// </summary>
        private void CloseCDEditNoteButton_Click(Object sender, EventArgs e)
        {
            EditCDTextbox.Hide();
            SaveCDEditNoteButton.Hide();
            CloseCDEditNoteButton.Hide();

            CommonDesktopPanel.Show();
            CloseCommonDesktopButton.Show();
        }


        /// <summary>
        /// Each row button carries its note's index in Tag, and the click handlers read it back
        /// with an (int) cast. These indexes stay correct only until the list changes, which is why
        /// each change goes through UpdateNotes.
        /// </summary>
        private Button CreateCDNoteButton(String s, int i)
        {
            return new Button(BaseControl.ControlTheme.Gray, BaseControl.ControlBorder.All, new Size(420 + Program.widthoffset, 40), new Point(-1, 0),
                          Color.White, TextProcessor.StringFormat(s,50), CDEditNoteButton_Click) { Tag = i };
        }
        private Button CreateCDNoteToDiaryButton(int i)
        {
            return new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(140, 40), new Point(-1, 0),
                          Color.White, Program.language.ButtonToDiaryText, CDNoteToDiaryButton_Click) { Tag = i };
        }
        private Button CreateCDNoteRemoveButton(int i)
        {
            return new Button(Program.buttonTheme, BaseControl.ControlBorder.All, new Size(140, 40), new Point(0, 0),
                          Color.White, Program.language.ButtonDeleteText, RemoveCDNoteButton_Click) { Tag = i };
        }

        private void CDNoteToDiaryButton_Click(object sender, EventArgs e)
        {
            int i = (int)((Button)sender).Tag;
            // Copies the note's Comment into a new text item on the current day. The note itself
            // stays in CommonDeskspace.
            DiaryTextControl t = new DiaryTextControl(new EventHandler(StartTextEditor), new EventHandler(RemoveTextEditor), new DiaryObject("", 0, 0, 150, 150, 0, "text", Program.user.Period[Program.user.ActivePeriod].CommonDeskspace.GetObject(i).Comment));
            t.SendToBack();
            // The new control is hidden and sent back before being added. save still stores it
            // with the day, since save reads every child of the panel whether visible or not.
            t.Hide();
            AddDiaryControl(t);
            MessageBox.Show(Program.language.MessageConfirmToDiaryText);
            save(false);
        }

        private void RemoveCDNoteButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Program.language.RemoveText, Program.language.RemoveTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Button b = (Button)sender;
                int i = (int)b.Tag;

                // After removeAt, the later notes shift down by one. For notes 0, 1 and 2,
                // removing 1 leaves the old note 2 at index 1, and UpdateNotes rebuilds every row
                // so the Tags match again.
                Program.user.Period[Program.user.ActivePeriod].CommonDeskspace.removeAt(i);

                UpdateNotes();
            }
        }

        private void CDEditNoteButton_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            int i = (int)b.Tag;

            // Loads the note's text into the shared box and remembers its index, so the edit-mode
            // save writes back to the same note.
            EditCDTextbox.Text = Program.user.Period[Program.user.ActivePeriod].CommonDeskspace.GetObject(i).Comment;
            CommonDesktopActiveNote = i;

            CommonDesktopInnerPanel.Hide();
            CommonDesktopPanel.Hide();
            CloseCommonDesktopButton.Hide();

            EditCDTextbox.Show();
            SaveCDEditNoteButton.Show();
            CloseCDEditNoteButton.Show();
        }

        private void SaveCDEditNoteButton_Click(object sender, EventArgs e)
        {
            // Overwrites the Comment of the note picked in CDEditNoteButton_Click. UpdateNotes
            // then refreshes the row texts and saves.
            Program.user.Period[Program.user.ActivePeriod].CommonDeskspace.GetObject(CommonDesktopActiveNote).Comment = EditCDTextbox.Text;
            UpdateNotes();

            EditCDTextbox.Hide();
            SaveCDEditNoteButton.Hide();
            CloseCDEditNoteButton.Hide();

            CommonDesktopPanel.Show();
            CloseCommonDesktopButton.Show();
        }

        /// <summary>
        /// Rebuilds the note list from scratch. The old inner panel is taken off the overlay, and a
        /// new 3-column, auto-scrolling table gets one row per note: edit button, to-diary button
        /// and remove button, each tagged with that note's index.
        /// </summary>
        private void UpdateNotes()
        {
            EditCommonDesktopOverlay.Controls.Remove(CommonDesktopInnerPanel);
            CommonDesktopInnerPanel = new TableLayoutPanel();
            CommonDesktopInnerPanel.Location = new Point(-3, 0);
            CommonDesktopInnerPanel.BorderStyle = BorderStyle.None;
            CommonDesktopInnerPanel.ColumnCount = 3;
            CommonDesktopInnerPanel.Size = new Size(Size.Width - 260, Size.Height - 350);
            // This second assignment replaces the (-3, 0) above, so the list starts at 50,100,
            // under the add-note button.
            CommonDesktopInnerPanel.Location = new Point(50, 100);
            CommonDesktopInnerPanel.AutoScroll = true;
            CommonDesktopInnerPanel.MaximumSize = new Size(Size.Width - 262, Size.Height - 340);
            CommonDesktopInnerPanel.Padding = new Padding(0, 0, 10, 0);
            CommonDesktopInnerPanel.BackColor = Color.White;

            EditCommonDesktopOverlay.Controls.Add(CommonDesktopInnerPanel);

            CommonDesktopInnerPanel.BringToFront();

            for (int i = 0; i < Program.user.Period[Program.user.ActivePeriod].CommonDeskspace.DiaryObjects.Count; i++)
            {
                CommonDesktopInnerPanel.Controls.Add(CreateCDNoteButton(TextProcessor.StringFormat(Program.user.Period[Program.user.ActivePeriod].CommonDeskspace.GetObject(i).Comment, 100), i));
                CommonDesktopInnerPanel.Controls.Add(CreateCDNoteToDiaryButton(i));
                CommonDesktopInnerPanel.Controls.Add(CreateCDNoteRemoveButton(i));
            }
            // save(false) here also rewrites the current day from DiaryControlsPanel, not just the
            // notes, because save stores the whole user.
            save(false);
        }
        #region Navigation

        private void ButtonBack_Click(object sender, EventArgs e)
        {
            // Saves before the panel is cleared, because save rebuilds the stored day from the
            // panel and would otherwise store it empty. An open period-name edit is committed
            // before switching screens.
            save(false);
            diaryScreen_Click(sender, e);
            Program.SwitchToStartScreen();
            DiaryControlsPanel.Controls.Clear();
        }
        #endregion

        /// <summary>
        /// Moves the year pointer and loads the chosen day. The pointer's x is proportional to the
        /// years since the birth year across TimeLine.Width - 165 pixels, offset by 84.
        /// </summary>
        public void DateScroller_DateChanged(Object sender, Arguments.DateChangedArguments e)
        {
            TimePeriod cp = Program.user.Period[Program.user.ActivePeriod];

            // For example, with TimeLine.Width 965, birth year 1950 and GetMaxYear 2030, the step
            // is 800/80 = 10 pixels per year, so the year 1990 gives 40*10 + 84 = 484.
            float left = ((TimeLine.Width - 165)/
                          (float) (Timeline.GetMaxYear() - Program.user.Birthdate.Year))*
                         ((float) e.Date().Year - Program.user.Birthdate.Year) + 84;
            pointer.Location = new Point((int)left, 95);

            currentDay = e.Date();
            LoadCurrentDay();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            Program.helpScreen.Show();
        }

        private void periodNameLabel_Click(object sender, EventArgs e)
        {
            // A click on the top bar opens the name for editing when the box is not focused, and
            // commits it when it is.
            if(!PeriodNameTextbox.Focused)
            {
                // The full stored name goes into the box for editing, replacing the shortened
                // display text.
                PeriodNameTextbox.Text = Program.user.Period[Program.user.ActivePeriod].PeriodName;
                PeriodNameFocused = true;
                PeriodNameTextbox.Enabled = true;
            }            
            else if(PeriodNameTextbox.Focused)
                diaryScreen_Click(sender, e);
        }

        private void diaryScreen_Click(object sender, EventArgs e)
        {
            // Commits only during an edit (PeriodNameFocused) and when the box is enabled or the
            // event comes from the box itself. The type test matches the custom TextBox type
            // exactly, not subclasses.
            if ((PeriodNameTextbox.Enabled || (sender.GetType() == typeof(TextBox) && ((TextBox)sender).Equals(PeriodNameTextbox))) && PeriodNameFocused)
            {
                // The user is saved only when the name actually changed.
                if (!Program.user.Period[Program.user.ActivePeriod].PeriodName.Equals(PeriodNameTextbox.Text))
                {
                    Program.user.Period[Program.user.ActivePeriod].PeriodName = PeriodNameTextbox.Text;
                    save(false);
                }
                // Shows the stored name again in the shortened form StringFormat gives for the box
                // width and header font, then locks the box.
                PeriodNameTextbox.Text = TextProcessor.StringFormat(Program.user.Period[Program.user.ActivePeriod].PeriodName, PeriodNameTextbox.Width, headerfont);
                PeriodNameFocused = false;
                PeriodNameTextbox.Enabled = false;
            }
        }

        private void periodNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter commits the name the same way a click elsewhere does.
            if (e.KeyCode == Keys.Return)
                diaryScreen_Click(sender, e);
        }

        private void AddDefocusToControls(EventHandler e)
        {
            // Clicks on the form and on these controls all commit an open name edit. The
            // common-desktop and help buttons run this in addition to their own handlers.
            Click += e;
            PanelMiddle.Click += e;
            PanelBottom.Click += e;
            ButtonCommonDesktop.Click += e;
            ButtonHelp.Click += e;
            DateScroller.Click += e;
            DiaryControlsPanel.Click += e;
        }

        /// <summary>
        /// Writes the panel into the stored day for currentDay and then calls
        /// Program.SaveUser(saveZip). The stored day is cleared first, so it ends up with exactly
        /// the panel's items in panel order: three controls give three objects, and an empty panel
        /// gives an empty day.
        /// </summary>
        public void save(bool saveZip)
        {
            int index = Program.user.Period[Program.user.ActivePeriod].getIndexOf(currentDay);

            if(Program.user.ActivePeriod >= 0)
            {
                List<DiaryDay> days = Program.user.Period[Program.user.ActivePeriod].Days;
                // When currentDay has no stored day in the list, nothing is written and SaveUser
                // is not called.
                if (index < days.Count)
                {
                    Program.user.Period[Program.user.ActivePeriod].Days[index].clearObjects();

                    foreach (Control c in DiaryControlsPanel.Controls)
                    {
                        // Every child must be a DiaryContainer; any other control here throws
                        // InvalidCastException and stops the save before SaveUser.
                        DiaryContainer dc = (DiaryContainer) c;
                        Program.user.Period[Program.user.ActivePeriod].Days[index].add(dc.GetDiaryObject());
                    }
                    Program.SaveUser(saveZip);
                }
            }
        }

        /// <summary>
        /// Rebuilds DiaryControlsPanel from the stored day at currentDay, building one control per
        /// stored object with the matching open and remove handlers. It does nothing while loading
        /// is true or when the day is not in the list.
        /// </summary>
        public void LoadCurrentDay()
        {
            int index = Program.user.Period[Program.user.ActivePeriod].getIndexOf(currentDay);
            if (!loading && Program.user.ActivePeriod >= 0)
            {
                List<DiaryDay> days = Program.user.Period[Program.user.ActivePeriod].Days;
                if (index < days.Count)
                {
                    // The panel is cleared before the day is loaded, so items from the previous
                    // day never carry over. Their controls are disposed; the items' images stay.
                    DiaryControlsPanel.Controls.Cast<Control>().ToList().ForEach(c => c.Dispose());
                    DiaryControlsPanel.Controls.Clear();
                    // Image and YouTube objects both use DiaryImageControl and differ only in the
                    // full-screen handler. An object whose Type matches none of the four strings
                    // gets no control, so the next save, which rebuilds the day from the panel,
                    // leaves it out.
                    foreach (DiaryObject o in Program.user.Period[Program.user.ActivePeriod].Days[index].Objects)
                    {
                        if (o.Type == "text")
                        {
                            AddDiaryControl(new DiaryTextControl(new EventHandler(StartTextEditor), new EventHandler(RemoveTextEditor), o));
                        }
                        else if (o.Type == "image")
                        {
                            AddDiaryControl(new DiaryImageControl(o, new EventHandler(RemoveTextEditor), new EventHandler(ShowImageFullscreen)));
                        }
                        else if (o.Type == "youtube")
                        {
                            AddDiaryControl(new DiaryImageControl(o, new EventHandler(RemoveTextEditor), new EventHandler(ShowYoutubeFullscreen)));
                        }
                        else if (o.Type == "media")
                        {
                            AddDiaryControl(new DiaryMediaControl(o, new EventHandler(RemoveMediaEditor), new EventHandler(ShowMediaFullscreen)));
                        }
                    }
                }
            }
        }
    }
}
