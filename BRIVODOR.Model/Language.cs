/*
 * Holds every user-interface string the program shows (button captions, labels, prompts,
 * confirmations and error messages), plus a list of month names and a list of session names. The
 * constructor fills each property with an English default and sets Lang to "Default". Every
 * property has a public setter, so code outside the class can overwrite any text on an existing
 * instance. Nothing in the class checks the values it is given, so callers receive exactly what
 * was last assigned, including null.
 */
using System.Collections.Generic;

namespace _BRIVODOR.Model
{
    /// <summary>
    /// A mutable bag of display texts with no behaviour of its own. All members are string
    /// properties except MonthName and SessionNames, which are List&lt;string&gt;. Two instances
    /// share nothing, because each constructor call builds its own lists.
    /// </summary>
    public class Language
    {

        /// <summary>
        /// These five fields back the first five properties and are touched only through those
        /// properties' accessors. They are null until the constructor assigns them.
        /// </summary>
        private string buttonShutdownText;
        private string buttonSaveText;
        private string buttonAddPeriodText;
        private string labelNaamText;
        private string labelGeboortejaarText;

        /// <summary>
        /// Initializes a new instance of the Language class.
        /// Creates default language.
        /// </summary>
        public Language()
        {
            // Every assignment goes through a property setter, so the five field-backed properties
            // store their values in the private fields. No setter reads another property, so the
            // order of these lines does not affect the result.
            ButtonShutdownText = "Shut down";
            ButtonSaveText = "Save";
            ButtonAddPeriodText = "Add Period";
            LabelNaamText = "Name:";
            LabelGeboortejaarText = "Birthdate:";
            LabelPersonalDataText = "Personal Information";
            LabelSessionOverviewText = "Session Overview";
            LabelOverviewText = "Period Overview";
            TextBoxGeboortejaarText = "Fill in your birthdate.";
            TextBoxNaamText = "Fill in your name.";
            TextboxDescriptionWrapperText = "Fill in your description of the period";
            LabelDateToText = "To:";
            LabelDateFromText = "From:";
            LabelDescriptionText = "Description:";
            ButtonDeleteText = "Remove";
            ButtonBackText = "Back";
            ButtonCommonDesktopText = "Notepad";
            ButtonExportText = "Export";
            ButtonAfbeeldingText = "Image";
            ButtonWebsiteText = "Maps";
            ButtonTextText = "Text";
            ButtonWebcamText = "Webcam";
            ButtonEditorText = "Editor";
            // Lang is set to "Default" and is only stored here; nothing in this class compares it
            // or uses it to choose texts.
            Lang = "Default";
            ButtonCancelText = "Cancel";
            ButtonCloseText = "Close";
            ButtonEditText = "Edit";
            ButtonTakeSnapshotText = "Take Snapshot";
            ButtonAddNoteText = "Add new note";
            ButtonToDiaryText = "To Diary";
            MessageConfirmToDiaryText = "Text is placed in your diary.";
            ButtonOpenDatepickerText = "Choose date";
            LabelShutdownText = "Shutting down...";
            ExportOptionsText = "Export Options";
            // The two export descriptions carry their own label before the colon, so a caller can
            // show them as complete option captions without adding a prefix.
            AbstractExportText = "Abstract Export: Only reports the word and picture count per day.";
            DetailedExportText = "Detailed Export: Exports the exact text and picture count per day.";
            SelectFolderText = "Select Folder";
            MessageBdateErrorText = "Birthdate not filled in correctly.";
            MessageSelectExportText = "Select an export option.";
            MessageExportSuccessText = "Export successful.";
            // The failure message tells the user to check that the target file is not in use and
            // to retry, so it suits a failed file write.
            MessageExportFailText = "Something went wrong, make sure the file is not in use. Try again.";
            ButtonHelpText = "Help";
            ButtonOptionsText = "Options";
            // Twelve entries in calendar order with January at index 0, so month number m (1 to
            // 12) maps to index m - 1. For example, month 3 gives index 2, which is "March". Each
            // instance gets its own list, so editing one instance's months leaves other instances
            // unchanged.
            MonthName = new List<string>(new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" });
            LabelLanguageText = "Language options";
            LabelChooseLanguageText = "Choose the language:";
            ButtonShowText = "Show";
            // Starts as an empty list rather than null, so callers can iterate or Add without a
            // null check. The constructor supplies no session names.
            SessionNames = new List<string>();
            LabelLoadingText = "Loading, please wait...";
            LabelSavingText = "Saving, please wait...";
            MessageNoChanges = "All changes have been saved.";
            QSessionCompleted = "Are you sure you completed the session?";
            TitleSessionCompleted = "Session completed";
            ButtonGoText = "Go";
            DateFailureText = "Invalid dates selected";
            RemoveText = "Are you sure you want to remove this item?";
            RemoveTitle = "Remove item";
            QSessionUnCheckText = "Are you sure you want to uncheck the session?";
            TitleSessionUnCheckText = "Unchecking session";
            ErrorPeriodNameText = "The period description is not filled in.";
            MessageSaveConfirmText = "Your data has been saved.";
            LabelUserStatText = "User statistics";
            LabelUserInfoText = "User information";
            LabelSessionText = "Session";
            LabelPeriodText = "Period";
            // This label and LabelNumWordsText end with a colon, so a number can follow them
            // directly. The LabelSum texts set further down have no colon.
            LabelSumEnvObjText = "3D-environment - List - Total number of objects:";
            LabelNumWordsText = "Word count:";
            LabelEnvImgText = "3D-environment - Image";
            ButtonVersionHomeText = "Save and open data from the default location (Recommended)";
            ButtonVersionPortText = "Choose where to store and open the data";
            LabelDateText = "Date";
            LabelSumPerText = "Total number of periods";
            LabelSumDayText = "Total number of days";
            LabelSumObjText = "Totaal number of diary objects";
            LabelSumTObjText = "Total number of text objects";
            LabelSumWordsText = "Total number of words";
            LabelSumImgText = "Total number of images";
            LabelLangFilesMissingText = "Language files missing";
            LabelSaveAsText = "Save as...";
            // The trailing space lets a folder path be appended directly and still read correctly,
            // e.g. "Save information to: " + path.
            LabelSaveToText = "Save information to: ";
            LabelConfirmLocationText = "Confirm location";
            LabelDeleteCDAfterAddText = "Delete from common deskspace after copy!";
            LabelDragCopyToDiaryText = "Drag to copy to diary!";
            ButtonMediaText = "Media";
            ButtonYouTubeText = "YouTube";
            ButtonAddVideoText = "Add Video";
            LabelSearchResultsText = "Search results:";
            LabelVideoText = "Video";
            LabelAddYtVideoSuccessText = "The video has been added to the diary!";
            LabelTitleAddYtVideoSuccessText = "Video added!";
            LabelAddYtVideoFailText = "No video has been selected to add!";
            LabelTitleAddYtVideoFailText = "No video selected!";
        }
        /// <summary>
        /// This property and the four after it use explicit get/set bodies over the private fields.
        /// Reading and writing them behaves the same as for the auto-properties that follow.
        /// </summary>
        public string ButtonShutdownText
        {
            get => buttonShutdownText;
            set => buttonShutdownText = value;
        }
        public string ButtonSaveText
        {
            get => buttonSaveText;
            set => buttonSaveText = value;
        }
        public string ButtonAddPeriodText
        {
            get => buttonAddPeriodText;
            set => buttonAddPeriodText = value;
        }
        public string LabelNaamText
        {
            get => labelNaamText;
            set => labelNaamText = value;
        }
        public string LabelGeboortejaarText
        {
            get => labelGeboortejaarText;
            set => labelGeboortejaarText = value;
        }
        public string LabelPersonalDataText
        {
            get; set;
        }
        /// <summary>
        /// From here on the properties are auto-implemented, so the compiler supplies the storage
        /// and each one is null until the constructor assigns it.
        /// </summary>
        public string LabelSessionOverviewText
        {
            get; set;
            }
        public string LabelOverviewText
        {
            get; set;
            }
        public string TextBoxGeboortejaarText
        {
            get; set;
            }
        public string TextBoxNaamText
        {
            get; set;
            }
        public string TextboxDescriptionWrapperText
        {
            get; set;
            }
        public string LabelDateToText
        {
            get; set;
            }
        public string LabelDateFromText
        {
            get; set;
        }
        public string LabelDescriptionText
        {
            get; set;
        }
        public string ButtonDeleteText
        {
            get; set;
        }
        public string ButtonBackText
        {
            get; set;
        }
        public string ButtonCommonDesktopText
        {
            get; set;
        }
        public string ButtonExportText
        {
            get; set;
        }
        public string ButtonAfbeeldingText
        {
            get; set;
        }
        public string ButtonWebsiteText
        {
            get; set;
        }
        public string ButtonTextText
        {
            get; set;
        }
        public string ButtonWebcamText
        {
            get; set;
        }
        public string ButtonEditorText
        {
            get; set;
        }
        public string ButtonCancelText
        {
            get; set;
        }
        public string ButtonCloseText
        {
            get; set;
        }
        public string ButtonEditText
        {
            get; set;
        }
        public string ButtonTakeSnapshotText
        {
            get; set;
        }
        public string ButtonAddNoteText
        {
            get; set;
        }
        public string ButtonToDiaryText
        {
            get; set;
        }
        public string MessageConfirmToDiaryText
        {
            get; set;
        }
        public string ButtonOpenDatepickerText
        {
            get; set;
        }
        public string LabelShutdownText
        {
            get; set;
        }
        public string ExportOptionsText
        {
            get; set;
        }
        public string AbstractExportText
        {
            get; set;
            }
        public string DetailedExportText
        {
            get; set;
            }
        public string SelectFolderText
        {
            get; set;
            }
        public string MessageBdateErrorText
        {
            get; set;
            }
        public string MessageSelectExportText
        {
            get; set;
            }
        public string MessageExportSuccessText
        {
            get; set;
            }
        public string MessageExportFailText
        {
            get; set;
            }
        public string ButtonHelpText
        {
            get; set;
            }
        public string ButtonOptionsText
        {
            get; set;
        }
        /// <summary>
        /// The setter accepts a list of any length or null. Replacing it with fewer than twelve
        /// entries makes an m - 1 lookup throw ArgumentOutOfRangeException for the missing months.
        /// </summary>
        public List<string> MonthName { get; set; }
        public string LabelLanguageText
        {
            get; set;
        }
        public string LabelChooseLanguageText
        {
            get; set;
        }
        /// <summary>
        /// Declared between the text properties, but the constructor sets it like the others.
        /// Declaration order here has no effect on behaviour.
        /// </summary>
        public string Lang { get; set; }
        public string ButtonShowText
        {
            get; set;
        }
        /// <summary>
        /// The setter can replace the empty list with any list or with null. After a null
        /// assignment, callers that Add or iterate without checking will throw.
        /// </summary>
        public List<string> SessionNames { get; set; }

        public string LabelLoadingText
        {
            get; set;
        }
        public string LabelSavingText
        {
            get; set;
        }
        /// <summary>
        /// Despite the name, the default text says that all changes have been saved, so it is a
        /// confirmation rather than a warning.
        /// </summary>
        public string MessageNoChanges
        {
            get; set;
        }
        /// <summary>
        /// A yes/no question whose caption is TitleSessionCompleted. The two are set separately, so
        /// changing one leaves the other as it was.
        /// </summary>
        public string QSessionCompleted
        {
            get; set;
        }
        public string TitleSessionCompleted
        {
            get; set;
        }
        public string ButtonGoText
        {
            get; set;
        }
        public string DateFailureText
        {
            get; set;
        }
        /// <summary>
        /// RemoveText is the question and RemoveTitle the caption for the same removal prompt. Both
        /// should be replaced together to keep the dialog in one language.
        /// </summary>
        public string RemoveText
        {
            get; set;
        }
        public string RemoveTitle
        {
            get; set;
        }
        /// <summary>
        /// Question and caption pair for unchecking a session, the reverse of the QSessionCompleted
        /// and TitleSessionCompleted pair above.
        /// </summary>
        public string QSessionUnCheckText
        {
            get; set;
        }
        public string TitleSessionUnCheckText
        {
            get; set;
        }
        /// <summary>
        /// The default text names the period description as the missing field, so it fits a check
        /// on an empty description.
        /// </summary>
        public string ErrorPeriodNameText
        {
            get; set;
        }
        public string MessageSaveConfirmText
        {
            get; set;
        }
        public string LabelUserStatText
        {
            get; set;
        }
        public string LabelUserInfoText
        {
            get; set;
        }
        public string LabelSessionText
        {
            get; set;
        }
        public string LabelPeriodText
        {
            get; set;
        }
        public string LabelSumEnvObjText
        {
            get; set;
        }
        public string LabelNumWordsText
        {
            get; set;
        }
        public string LabelEnvImgText
        {
            get; set;
        }
        /// <summary>
        /// The two version button texts offer a choice between the default storage location (marked
        /// as recommended) and a user-chosen one, so the texts are meant to be shown together.
        /// </summary>
        public string ButtonVersionHomeText
        {
            get; set;
        }
        public string ButtonVersionPortText
        {
            get; set;
        }
        /// <summary>
        /// The LabelSum properties hold plain captions without a trailing colon, for headings or
        /// table columns rather than for inline "label: value" text.
        /// </summary>
        public string LabelSumPerText
        {
            get; set;
        }
        public string LabelSumDayText
        {
            get; set;
        }
        public string LabelSumObjText
        {
            get; set;
        }
        public string LabelSumTObjText
        {
            get; set;
        }
        public string LabelSumWordsText
        {
            get; set;
        }
        public string LabelSumImgText
        {
            get; set;
        }
        /// <summary>
        /// Declared after the LabelSum properties but assigned earlier in the constructor. The
        /// property order in the class does not change when or how it is set.
        /// </summary>
        public string LabelDateText
        {
            get; set;
        }
        public string LabelLangFilesMissingText
        {
            get; set;
        }
        public string LabelSaveAsText
        {
            get; set;
        }
        public string LabelSaveToText
        {
            get; set;
        }
        public string LabelConfirmLocationText
        {
            get; set;
        }
        /// <summary>
        /// The default warns that items are deleted from the common deskspace after copying; it is
        /// paired in wording with LabelDragCopyToDiaryText below.
        /// </summary>
        public string LabelDeleteCDAfterAddText
        {
            get; set;
        }
        public string LabelDragCopyToDiaryText
        {
            get; set;
        }
        /// <summary>
        /// ButtonYouTubeText, ButtonMediaText and ButtonAddVideoText are declared in a different
        /// order from their constructor assignments, which has no effect.
        /// </summary>
        public string ButtonYouTubeText
        {
            get; set;
        }
        public string ButtonMediaText
        {
            get; set;
        }
        public string ButtonAddVideoText
        {
            get; set;
        }
        public string LabelSearchResultsText
        {
            get; set;
        }
        public string LabelVideoText
        {
            get; set;
        }
        /// <summary>
        /// The success message and its caption (the next property) form one notice; the two fail
        /// properties below form the matching notice for the case where no video was selected.
        /// </summary>
        public string LabelAddYtVideoSuccessText
        {
            get; set;
        }
        public string LabelTitleAddYtVideoSuccessText
        {
            get; set;
        }
        public string LabelAddYtVideoFailText
        {
            get; set;
        }
        /// <summary>
        /// Last text property. A new text needs a property here and a default in the constructor,
        /// otherwise it stays null on every new instance.
        /// </summary>
        public string LabelTitleAddYtVideoFailText
        {
            get; set;
        }
    }
}
