/*
 * Finds the language files in a Languages subfolder of a base directory and turns a chosen one
 * into a Language object of interface texts. At construction LoadLanguages scans the .xml files
 * there, reads each only as far as its first closing language element, and maps the text found to
 * the file's name, while the base path is kept in a field. ReadLanguageFromFile later looks a name
 * up in that map, rebuilds the full path from the same field, and walks the whole file, copying
 * the text of each recognised closing element into a matching Language property. Failures in
 * either step are swallowed, so callers get an empty map or a partly filled Language rather than
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _BRIVODOR.Model;
using System.Xml;
using System.IO;

namespace _BRIVODOR.Controller
{
    /// <summary>
    /// Holds one map from language names to file names, built once in the constructor. The Language
    /// objects it builds carry the label texts that ExportProcessor reads when writing the PDF,
    /// such as LabelUserInfoText and LabelPeriodText.
    /// </summary>
    public class LanguageProcessor
    {
        /// <summary>
        /// Keys are the text of each file's first language element; values are bare file names such
        /// as nl.xml, not full paths. ReadLanguageFromFile prefixes them with path and the
        /// Languages folder.
        /// </summary>
        private Dictionary<string, string> languageList;
        /// <summary>
        /// Base directory given to the constructor and never changed afterwards;
        /// ReadLanguageFromFile builds every file path from it, so replacing LanguagesList does not
        /// change where files are read from.
        /// </summary>
        private string path;

        /// <summary>
        /// maakt de lijst met alle talen aan en laadt de talen uit bestandslocatie p
        /// </summary>
        /// <param name="p">bestandslocatie</param>
        public LanguageProcessor(string p)
        {
            // LoadLanguages takes the directory as its parameter and does not read this field;
            // ReadLanguageFromFile is the method that depends on it.
            path = p;
            // The map is filled only here, so language files added to the folder later are not
            // seen unless a new LanguageProcessor is made or LanguagesList is replaced.
            languageList = LoadLanguages(p);
        }

        /// <summary>
        /// omdat dit een property is kan de languageList parameter van LanguageProcessor andere waarden achterhalen
        /// </summary>
        public Dictionary<string,string> LanguagesList
        {
            // Returns the live dictionary, not a copy, so a caller that adds or removes entries
            // changes what ReadLanguageFromFile can find.
            get { return languageList; }
            // Replaces the map without any check; a null value makes the lookup in
            // ReadLanguageFromFile throw, and its catch then hands back a default Language.
            set { languageList = value; }
        }


        /// <summary>
        /// laadt alle talen uit bestanden
        /// </summary>
        /// <param name="p">Taalbestandslocatie</param>
        /// <returns>Een dictionary<string,string> met alle beschikbare talen in het programma</returns>
        private Dictionary<string,string> LoadLanguages(string p)
        {
            // A fresh dictionary per call, returned even when the scan fails, so the result is
            // never null, only possibly empty.
            Dictionary<string, string> languages = new Dictionary<string, string>();
           
            // Outer guard: DirectoryInfo does not check that the folder exists, so a missing
            // Languages folder only fails at GetFiles, and the method then returns the empty
            // dictionary.
            try{
                DirectoryInfo d = new DirectoryInfo(p + "\\Languages\\");
                // Only files directly in the folder are listed, not those in subfolders.
                FileInfo[] Files = d.GetFiles("*.xml");
                // Holds the most recent text node; it is reset for each file, so an empty language
                // element takes no text left over from the file before it.
                string str = "";
                // pakt alle taal xml-bestanden in de aangegeven bestandslocatie en haalt hieruit de talen die toegevoegd worden aan de dictionary
                foreach (FileInfo file in Files) 
                { 
                    // Per-file guard: a file that cannot be opened, or is not well-formed XML
                    // before its language element, is skipped and the scan moves on to the next
                    // file.
                    try
                    {
                        // Set once the first closing language element is handled; it stops the
                        // loop so the rest of the file is never parsed.
                        Boolean langFound = false;
                        str = "";
                        // The using block closes the file even when parsing throws, so a skipped
                        // file is not left open.
                        using (XmlTextReader textReader = new XmlTextReader(file.FullName))
                        {
                        // With no resolver the reader does not fetch external resources, such as a
                        // DTD or entity file, that the language file refers to.
                        textReader.XmlResolver = null;
                        // Read runs before langFound is tested, so one node past the language
                        // element is read before the loop exits; the resulting entry is the same.
                        while (textReader.Read() && langFound==false)
                        {
                            switch (textReader.NodeType)
                            {

                                // Only Text nodes are kept; whitespace between elements arrives as
                                // Whitespace nodes under the reader's default handling, and CDATA
                                // arrives as CDATA nodes, so neither overwrites str.
                                case XmlNodeType.Text:
                                    str = textReader.Value;
                                    break;
                                // The name check runs at the closing tag, so str holds the last
                                // text seen before it, which for <language>Nederlands</language>
                                // is Nederlands; parent elements and nesting do not matter.
                                case XmlNodeType.EndElement:
                                    switch (textReader.Name)
                                    {
                                        // Matching is exact and case-sensitive on the qualified
                                        // name, so Language or a prefixed x:language is not
                                        // recognised and the whole file is read without producing
                                        // an entry.
                                        case "language":
                                            // The first file to claim a name keeps it; a later
                                            // file with the same name is ignored rather than
                                            // overwriting the entry.
                                            if (!languages.ContainsKey(str))
                                                languages.Add(str, file.Name);
                                            // Set even when the name was already taken, so a
                                            // duplicate file is still abandoned right after its
                                            // language element.
                                            langFound = true;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;

                            }
                        }
                        }
                    }
                    catch
                    {

                    }
                    
                }
            }
            catch
            {

            }
            return languages;
        }

        /// <summary>
        /// pakt een taal bestand geidentificeerd door de gegeven taalstring om deze in te kunnen lezen
        /// </summary>
        /// <param name="lang">gewenste taal</param>
        /// <returns>een taal object met de ingelezen taal</returns>
        public Language ReadLanguageFromFile(string lang)
        {
            // Created before the try, so the caller always receives an object: fully filled,
            // partly filled if parsing stopped midway, or untouched if the lookup or file check
            // failed. Tags absent from the file leave their properties at whatever Language sets
            // itself.
            Language returnLang = new Language();
            try
            {
                // The indexer throws KeyNotFoundException for a name not in the map and
                // ArgumentNullException for null; both land in the catch below and the default
                // Language is returned.
                string pathToFile = path + "\\Languages\\" + languageList[lang];
                // Unlike LoadLanguages, str here is reset after every recognised element, so such
                // an element with no text of its own gets an empty string rather than the previous
                // element's text. Elements not in the switch leave str as it is, and their text
                // passes on to the next recognised element that has none.
                string str = "";
                // If the file was removed after the constructor scanned the folder, no exception
                // is raised and the default Language comes back.
                if (System.IO.File.Exists(pathToFile))
                {
                    using (XmlTextReader textReader = new XmlTextReader(pathToFile))
                    {
                                            textReader.XmlResolver = null;
                                            // Unlike the scan, this loop reads to the end of the
                                            // file, so a tag that appears twice is assigned twice
                                            // and its last occurrence wins.
                                            while (textReader.Read())
                                            {
                                                switch (textReader.NodeType)
                                                {

                                                    case XmlNodeType.Text:
                                                        str = textReader.Value;
                                                        break;
                                                    // Only real closing tags arrive here; a self-closing
                                                    // element such as <save/> is reported as an Element
                                                    // node with no EndElement, so it never sets its
                                                    // property and does not reset str. The same holds
                                                    // for <language/> in LoadLanguages, which then
                                                    // yields no entry for that file.
                                                    case XmlNodeType.EndElement:
                                                        switch (textReader.Name)
                                                        {
                                                            // When the file has one language element with text
                                                            // of its own, Lang receives the same text
                                                            // LoadLanguages used as the key, so that name finds
                                                            // this file again as long as the map is unchanged.
                                                            case "language":
                                                                returnLang.Lang = str;
                                                                str = "";
                                                                break;
                                                            case "shutdown":
                                                                returnLang.ButtonShutdownText = str;
                                                                str = "";
                                                                break;
                                                             case "save":
                                                                returnLang.ButtonSaveText = str;
                                                                str = "";
                                                                break;
                                                            case "addPeriod":
                                                                returnLang.ButtonAddPeriodText = str;
                                                                str = "";
                                                                break;
                                                            // ExportProcessor.UserInfo prints LabelNaamText in
                                                            // front of the user's name, separated by one space.
                                                            case "name":
                                                                returnLang.LabelNaamText = str;
                                                                str = "";
                                                                break;
                                                             // LabelGeboortejaarText precedes the birth date in
                                                             // the same block, which ExportProcessor formats with
                                                             // ToShortDateString.
                                                             case "bdate":
                                                                returnLang.LabelGeboortejaarText = str;
                                                                str = "";
                                                                break;
                                                            case "perInfo":
                                                                returnLang.LabelPersonalDataText = str;
                                                                str = "";
                                                                break;
                                                            case "sessionOverview":
                                                                returnLang.LabelSessionOverviewText = str;
                                                                str = "";
                                                                break;
                                                             case "perOverview":
                                                                returnLang.LabelOverviewText = str;
                                                                str = "";
                                                                break;
                                                             case "qBdate":
                                                                returnLang.TextBoxGeboortejaarText = str;
                                                                str = "";
                                                                break;
                                                              case "qName":
                                                                returnLang.TextBoxNaamText = str;
                                                                str = "";
                                                                break;
                                                              case "qDescription":
                                                                returnLang.TextboxDescriptionWrapperText = str;
                                                                str = "";
                                                                break;
                                                              // LabelDateToText and LabelDateFromText frame a
                                                              // period's dates in ExportProcessor.PeriodInfo,
                                                              // giving a line of the form period-label: name,
                                                              // from-text date to-text date.
                                                              case "to":
                                                                returnLang.LabelDateToText = str;
                                                                str = "";
                                                                break;
                                                              case "from":
                                                                returnLang.LabelDateFromText = str;
                                                                str = "";
                                                                break;
                                                              case "description":
                                                                returnLang.LabelDescriptionText = str;
                                                                str = "";
                                                                break;
                                                              case "back":
                                                                returnLang.ButtonBackText = str;
                                                                str = "";
                                                                break;
                                                              case "commonDesktop":
                                                                returnLang.ButtonCommonDesktopText = str;
                                                                str = "";
                                                                break;
                                                              case "export":
                                                                returnLang.ButtonExportText = str;
                                                                str = "";
                                                                break;
                                                              // ButtonAfbeeldingText is the heading
                                                              // ExportProcessor.ObjectInfo writes for an image
                                                              // object whose Comment is not viz.
                                                              case "img":
                                                                returnLang.ButtonAfbeeldingText = str;
                                                                str = "";
                                                                break;
                                                              case "site":
                                                                returnLang.ButtonWebsiteText = str;
                                                                str = "";
                                                                break;
                                                              // ButtonTextText heads each text object in the
                                                              // export, followed by either the quoted text or a
                                                              // word count, depending on the detailed flag.
                                                              case "text":
                                                                returnLang.ButtonTextText = str;
                                                                str = "";
                                                                break;
                                                              case "webcam":
                                                                returnLang.ButtonWebcamText = str;
                                                                str = "";
                                                                break;
                                                              case "editor":
                                                                returnLang.ButtonEditorText = str;
                                                                str = "";
                                                                break;
                                                              case "delete":
                                                                returnLang.ButtonDeleteText = str;
                                                                str = "";
                                                                break;
                                                               case "shutdownMessage":
                                                                returnLang.LabelShutdownText = str;
                                                                str = "";
                                                                break;
                                                              case "cancel":
                                                                returnLang.ButtonCancelText = str;
                                                                str = "";
                                                                break;
                                                               case "close":
                                                                returnLang.ButtonCloseText = str;
                                                                str = "";
                                                                break;
                                                              case "edit":
                                                                returnLang.ButtonEditText = str;
                                                                str = "";
                                                                break;
                                                               case "takeSnapshot":
                                                                returnLang.ButtonTakeSnapshotText = str;
                                                                str = "";
                                                                break;
                                                              case "addNote":
                                                                returnLang.ButtonAddNoteText = str;
                                                                str = "";
                                                                break;
                                                             case "toDiary":
                                                                returnLang.ButtonToDiaryText = str;
                                                                str = "";
                                                                break;
                                                             case "confirmToDiary":
                                                                returnLang.MessageConfirmToDiaryText = str;
                                                                str = "";
                                                                break;
                                                              case "openDatepicker":
                                                                returnLang.ButtonOpenDatepickerText = str;
                                                                str = "";
                                                                break;
                                                             case "exportOptions":
                                                                returnLang.ExportOptionsText = str;
                                                                str = "";
                                                                break;
                                                              case "abstractExport":
                                                                returnLang.AbstractExportText = str;
                                                                str = "";
                                                                break;
                                                              case "detailedExport":
                                                                returnLang.DetailedExportText = str;
                                                                str = "";
                                                                break;
                                                                case "selectFolder":
                                                                returnLang.SelectFolderText = str;
                                                                str = "";
                                                                break;
                                                                case "messageBdateError":
                                                                returnLang.MessageBdateErrorText = str;
                                                                str = "";
                                                                break;
                                                              case "messageSelectExport":
                                                                returnLang.MessageSelectExportText = str;
                                                                str = "";
                                                                break;
                                                              case "messageExportSuccess":
                                                                returnLang.MessageExportSuccessText = str;
                                                                str = "";
                                                                break;
                                                              case "messageExportFail":
                                                                returnLang.MessageExportFailText = str;
                                                                str = "";
                                                                break;
                                                              // The twelve month tags fill MonthName by zero-based
                                                              // index, jan at 0 through dec at 11. If MonthName is
                                                              // missing or has fewer than twelve entries the write
                                                              // throws, the outer catch ends the read, and only
                                                              // the fields set before this tag keep their values.
                                                              case "jan":
                                                                returnLang.MonthName[0] = str;
                                                                str = "";
                                                                break;
                                                              case "feb":
                                                                returnLang.MonthName[1] = str;
                                                                str = "";
                                                                break;
                                                              case "mar":
                                                                returnLang.MonthName[2] = str;
                                                                str = "";
                                                                break;
                                                              case "apr":
                                                                returnLang.MonthName[3] = str;
                                                                str = "";
                                                                break;
                                                              case "may":
                                                                returnLang.MonthName[4] = str;
                                                                str = "";
                                                                break;
                                                              case "jun":
                                                                returnLang.MonthName[5] = str;
                                                                str = "";
                                                                break;
                                                              case "jul":
                                                                returnLang.MonthName[6] = str;
                                                                str = "";
                                                                break;
                                                              case "aug":
                                                                returnLang.MonthName[7] = str;
                                                                str = "";
                                                                break;
                                                              case "sep":
                                                                returnLang.MonthName[8] = str;
                                                                str = "";
                                                                break;
                                                              case "oct":
                                                                returnLang.MonthName[9] = str;
                                                                str = "";
                                                                break;
                                                              case "nov":
                                                                returnLang.MonthName[10] = str;
                                                                str = "";
                                                                break;
                                                              case "dec":
                                                                returnLang.MonthName[11] = str;
                                                                str = "";
                                                                break;
                                                                case "help":
                                                                returnLang.ButtonHelpText = str;
                                                                str = "";
                                                                break;
                                                              case "options":
                                                                returnLang.ButtonOptionsText = str;
                                                                str = "";
                                                                break;
                                                              case "labelLanguage":
                                                                returnLang.LabelLanguageText = str;
                                                                str = "";
                                                                break;
                                                              case "labelChooseLanguage":
                                                                returnLang.LabelChooseLanguageText = str;
                                                                str = "";
                                                                break;
                                                              case "show":
                                                                returnLang.ButtonShowText = str;
                                                                str = "";
                                                                break;
                                                              case "sessionName":
                                                                // The only tag that collects instead of overwriting:
                                                                // each sessionName is appended in file order, so
                                                                // three such elements give a list of three. A list
                                                                // of this kind fits
                                                                // SessionProcessor.MakeSessions(names), which
                                                                // numbers sessions from 0 in list order.
                                                                returnLang.SessionNames.Add(str);
                                                                str = "";
                                                                break;
                                                              case "labelLoadingText":
                                                                returnLang.LabelLoadingText = str;
                                                                str = "";
                                                                break;
                                                              case "labelSaveText":
                                                                returnLang.LabelSavingText = str;
                                                                str = "";
                                                                break;
                                                              case "messageNoChanges":
                                                                returnLang.MessageNoChanges = str;
                                                                str = "";
                                                                break;
                                                              case "qSessionCompleted":
                                                                returnLang.QSessionCompleted = str;
                                                                str = "";
                                                                break;
                                                              case "qSessionTitle":
                                                                returnLang.TitleSessionCompleted = str;
                                                                str = "";
                                                                break;
                                                              case "go":
                                                                returnLang.ButtonGoText = str;
                                                                str = "";
                                                                break;
                                                              case "dateFailureText":
                                                                returnLang.DateFailureText = str;
                                                                str = "";
                                                                break;
                                                              case "qRemove":
                                                                returnLang.RemoveText = str;
                                                                str = "";
                                                                break;
                                                              case "qRemoveTitle":
                                                                returnLang.RemoveTitle = str;
                                                                str = "";
                                                                break;
                                                              case "qSessionUnCheck":
                                                                returnLang.QSessionUnCheckText = str;
                                                                str = "";
                                                                break;
                                                              case "qSessionUnCheckTitle":
                                                                returnLang.TitleSessionUnCheckText = str;
                                                                str = "";
                                                                break;
                                                              case "errorPeriodName":
                                                                returnLang.ErrorPeriodNameText = str;
                                                                str = "";
                                                                break;
                                                              case "messageSaveConfirm":
                                                                returnLang.MessageSaveConfirmText = str;
                                                                str = "";
                                                                break;
                                                               // LabelUserStatText is the heading
                                                               // ExportProcessor.ExportInfo writes before the
                                                               // interpreted totals at the end of the PDF.
                                                               case "userStat":
                                                                returnLang.LabelUserStatText = str;
                                                                str = "";
                                                                break;
                                                              // LabelUserInfoText is the first heading of the
                                                              // export, written by ExportProcessor.UserInfo in the
                                                              // header font.
                                                              case "userInfo":
                                                                returnLang.LabelUserInfoText = str;
                                                                str = "";
                                                                break;
                                                              // ExportProcessor.UserInfo writes LabelSessionText
                                                              // followed by a colon and session/total, so with
                                                              // session 2 of 5 the line ends in : 2/5.
                                                              case "sessionLabel":
                                                                returnLang.LabelSessionText = str;
                                                                str = "";
                                                                break;
                                                              // LabelPeriodText starts each period block in
                                                              // ExportProcessor.PeriodInfo, followed by a colon
                                                              // and the period name.
                                                              case "periodLabel":
                                                                returnLang.LabelPeriodText = str;
                                                                str = "";
                                                                break;
                                                              // LabelSumEnvObjText heads the editor-object list
                                                              // that ExportProcessor.getEditorObjectList builds
                                                              // from a day's save file, followed by the number of
                                                              // entries found.
                                                              case "sumEnvObj":
                                                                returnLang.LabelSumEnvObjText = str;
                                                                str = "";
                                                                break;
                                                              // LabelNumWordsText is used only when the export is
                                                              // not detailed, in front of the result of
                                                              // TextProcessor.countWords on the text object's
                                                              // Comment.
                                                              case "numWords":
                                                                returnLang.LabelNumWordsText = str;
                                                                str = "";
                                                                break;
                                                              // LabelEnvImgText is written above each image object
                                                              // whose Comment equals viz, before the picture
                                                              // itself.
                                                              case "envImg":
                                                                returnLang.LabelEnvImgText = str;
                                                                str = "";
                                                                break;
                                                                case "versionHome":
                                                                returnLang.ButtonVersionHomeText = str;
                                                                str = "";
                                                                break;
                                                              case "versionPort":
                                                                returnLang.ButtonVersionPortText = str;
                                                                str = "";
                                                                break;
                                                              // LabelDateText precedes each day's short date in
                                                              // ExportProcessor.DayInfo; PeriodInfo skips days
                                                              // with no objects, so the label appears only for
                                                              // days with content.
                                                              case "labelDate":
                                                                returnLang.LabelDateText = str;
                                                                str = "";
                                                                break;
                                                              case "sumPer":
                                                                returnLang.LabelSumPerText = str;
                                                                str = "";
                                                                break;
                                                              case "sumDay":
                                                                returnLang.LabelSumDayText = str;
                                                                str = "";
                                                                break;
                                                              case "sumObj":
                                                                returnLang.LabelSumObjText = str;
                                                                str = "";
                                                                break;
                                                              case "sumTObj":
                                                                returnLang.LabelSumTObjText = str;
                                                                str = "";
                                                                break;
                                                              case "sumWords":
                                                                returnLang.LabelSumWordsText = str;
                                                                str = "";
                                                                break;
                                                              case "sumImg":
                                                                returnLang.LabelSumImgText = str;
                                                                str = "";
                                                                break;
                                                              case "langFileMissing":
                                                                returnLang.LabelLangFilesMissingText = str;
                                                                str = "";
                                                                break;
                                                              case "saveAs":
                                                                returnLang.LabelSaveAsText = str;
                                                                str = "";
                                                                break;
                                                              case "saveTo":
                                                                returnLang.LabelSaveToText = str;
                                                                str = "";
                                                                break;
                                                              case "confirmLoc":
                                                                returnLang.LabelConfirmLocationText = str;
                                                                str = "";
                                                                break;
                                                              case "deleteCDAfterAdd":
                                                                returnLang.LabelDeleteCDAfterAddText = str;
                                                                str = "";
                                                                break;
                                                              case "dragCopyToDiary":
                                                                returnLang.LabelDragCopyToDiaryText = str;
                                                                str = "";
                                                                break;
                                                               case "youtube":
                                                                returnLang.ButtonYouTubeText = str;
                                                                str = "";
                                                                break;
                                                                case "media":
                                                                returnLang.ButtonMediaText = str;
                                                                str = "";
                                                                break;
                                                                case "addVideo":
                                                                returnLang.ButtonAddVideoText = str;
                                                                str = "";
                                                                break;
                                                                case "searchResults":
                                                                returnLang.LabelSearchResultsText = str;
                                                                str = "";
                                                                break;
                                                                case "video":
                                                                returnLang.LabelVideoText = str;
                                                                str = "";
                                                                break;
                                                                case "addYtVideoSuccess":
                                                                returnLang.LabelAddYtVideoSuccessText = str;
                                                                str = "";
                                                                break;
                                                                case "titleAddYtVideoSuccess":
                                                                returnLang.LabelTitleAddYtVideoSuccessText = str;
                                                                str = "";
                                                                break;
                                                                case "addYtVideoFail":
                                                                returnLang.LabelAddYtVideoFailText = str;
                                                                str = "";
                                                                break;
                                                                // Like every recognised tag, the last case clears
                                                                // str after use; an end element not listed falls
                                                                // through the inner switch, which has no default,
                                                                // and leaves str untouched.
                                                                case "titleAddYtVideoFail":
                                                                returnLang.LabelTitleAddYtVideoFailText = str;
                                                                str = "";
                                    break;
                                                        }
                                                        break;
                                                }

                                            }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the stack trace is printed, not the message, and the method still returns
                // returnLang, so the caller cannot tell a failed read from a file that simply
                // lacks some tags.
                System.Console.Write(e.StackTrace.ToString());
            }
            return returnLang;
        }
    }
}
