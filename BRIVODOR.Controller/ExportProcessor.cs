using System;
using System.Collections.Generic;
using _BRIVODOR.Model;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;

namespace _BRIVODOR.Controller
{
    /// <summary>
    /// Builds the PDF export of a user's diary; all work is in static methods, so the instance
    /// constructor has no use.
    /// </summary>
    public class ExportProcessor
    {
        public ExportProcessor()
        {

        }

        /// <summary>
        /// Exporteert de persoonlijke informatie naar een bestand.
        /// </summary>
        /// <param name="appPath">Het pad naar het programma (niet de appdata)</param>
        /// <param name="savePath">Het pad naar het op te slaan bestand.</param>
        /// <param name="u">De User die de informatie tot zich bevat.</param>
        /// <param name="detailed">Indicatie voor abstract of gedetailleerd verzoek.</param>
        /// <param name="pass">Het wachtwoord voor het beveiligen</param>
        /// <returns>True als de export succesvol is. Anders false.</returns>
        public static bool ExportInfo(string ProgramPath, string appPath, string savePath, User u,bool detailed,string pass, Language lang)
        {
            // Any failure, such as an unwritable folder or a missing Tahoma font entry, makes the
            // method return false rather than throw.
            FileStream stream = null;
            try
            {
                // The file name is always export.pdf in savePath, so an earlier export in the same
                // folder is overwritten.
                Document pdf = new Document(PageSize.A4);
                // add the logos
                Image img1=null;
                Image img2=null;
                // The FileStream is opened here; on an exception after this point the catch closes
                // it, and the incomplete file is left behind.
                PdfWriter writer = PdfWriter.GetInstance(pdf, stream = new FileStream(savePath + "\\export.pdf", FileMode.Create));
                // Encryption must be set before Open; the empty owner password lets iText generate
                // one. Only printing is allowed, and the user password is needed to open the file.
                writer.SetEncryption(PdfWriter.ENCRYPTION_AES_128,pass,"",PdfWriter.ALLOW_PRINTING);
                // Metadata must be added before Open, or iText ignores it.
                pdf.AddTitle("My Diary");
                pdf.AddCreator("BRIVODOR");
                pdf.AddKeywords("private information");
                // Uses the user's name as author because the export is about that person.
                pdf.AddAuthor(u.Name);//Author is already de persoon want hem gaat het toch ook om zijn informatie
                pdf.Open();
                // Missing logo files are ignored so the export still succeeds without them.
                try
                {
                    img1 = iTextSharp.text.Image.GetInstance(ProgramPath + "\\Icons\\almetia_logo_small.png");
                    img1.ScaleToFit(150f,150f);
                    img1.Alignment = Image.ALIGN_RIGHT | Image.TEXTWRAP;
                    img2 = iTextSharp.text.Image.GetInstance(ProgramPath + "\\Icons\\logo_new_big.png");
                    img2.ScaleToFit(100f,100f);
                    img2.Alignment = Image.ALIGN_RIGHT | Image.TEXTWRAP;
                    // The big logo is added before the small one, so the big one comes first in
                    // the text flow.
                    pdf.Add(img2);
                    pdf.Add(img1);
                }
                catch
                {
                }
                // Both fonts are passed down and changed in place by PeriodInfo, so later sections
                // use the smaller sizes.
                Font nfont = FontFactory.GetFont("Tahoma", 12, BaseColor.Black); // normal font
                Font hfont = FontFactory.GetFont("Tahoma", 13, Font.BOLD, BaseColor.Black);// header font
                pdf.Add(UserInfo(u, nfont, hfont,lang));
                // Periods follow the order of u.Period; this order decides page order in the PDF.
                u.Period.ForEach(p => 
                {
                    pdf.Add(PeriodInfo(appPath,p, nfont, hfont, detailed,lang));
                });
                // Printed in the header font, which PeriodInfo reduced to 12 if there was at least
                // one period.
                pdf.Add(new Paragraph("\n"+lang.LabelUserStatText, hfont));
                pdf.Add(new Paragraph(UserProcessor.interpretNumbers(UserProcessor.getTotalNumbers(u),lang),nfont));
                // Close writes the file; it must not be skipped on the success path or the PDF
                // would be unreadable.
                pdf.Close();
                return true;
            }
            catch (Exception e)
            {
                System.Console.Write(e.StackTrace.ToString());
                if (stream != null) stream.Close();
                return false;
            }
        }

        /// <summary>
        /// Genereert een Paragraph op basis van de USer u.
        /// Deze paragraph bevat de persoonlijke info
        /// </summary>
        /// <param name="u">De informatie bevattenende User</param>
        /// <returns>Een Paragraph om toe te voegen aan een iText Document</returns>
        private static Paragraph UserInfo(User u, Font nfont, Font hfont,Language lang)
        {
            // Returns a paragraph that starts with a heading and ends with blank lines so the
            // first period is set apart.
            Paragraph par = new Paragraph();
            par.Add(new Phrase(lang.LabelUserInfoText,hfont));
            string s = "";
            s += "\n" + lang.LabelNaamText + " " + u.Name;
            s += "\n" + lang.LabelGeboortejaarText + " " + u.Birthdate.ToShortDateString();
            // Shows progress as current over total, for example 3/8.
            s += "\n" + lang.LabelSessionText + ": " + u.Session + "/" + u.TotalSessions + "\n\n\n";
            par.Add(new Phrase(s,nfont));
            return par;
        }
        /// <summary>
        /// Genereert een Paragraph op basis van de Timeperiod p.
        /// Deze paragraph bevat de informatie over alle dagen.
        /// </summary>
        /// <param name="p">De informatie bevattende Timeperiod</param>
        /// <returns>Een Paragraph om toe te voegen aan een iText Document</returns>
        private static Paragraph PeriodInfo(string appPath, TimePeriod p, Font nfont,Font hfont, bool detailed, Language lang)
        {
            // Builds one block per period, listing only days that hold at least one object.
            string s = "";
            s += "\n"+lang.LabelPeriodText+": " + p.PeriodName + ", " + lang.LabelDateFromText +" " + p.From.ToShortDateString() + " " + lang.LabelDateToText+ " " + p.To.ToShortDateString()+"\n";

            //Daarna het overzicht van de dagen mits die text-objecten of beeld-objecten bevatten.

            hfont.Size = 12f;
            nfont.Size = 11f;
            Paragraph par = new Paragraph();
            par.Add(new Phrase(s,hfont));
            p.Days.ForEach(d =>
            {
                // Days with no objects are left out, including their editor object list from the
                // save file.
                if(d.Objects.Count>0)
                    par.Add(DayInfo(appPath,d,nfont,hfont,detailed,lang));
            });
            return par;
        }
        /// <summary>
        /// Genereert een Paragraph op basis van het Diaryday d.
        /// Deze paragraph bevat de informatie over alle objecten in de dag d.
        /// </summary>
        /// <param name="d">De informatie bevattende Diaryday</param>
        /// <returns>Een Paragraph om toe te voegen aan een iText Document</returns>
        private static Paragraph DayInfo(string appPath,DiaryDay d, Font nfont, Font hfont, bool detailed, Language lang)
        {
            // Lists a day's objects, then any editor objects stored in that day's save file.
            Paragraph par = new Paragraph();
            string s = "";
            s += "    -  " + lang.LabelDateText + ": " + d.Date.ToShortDateString();
            par.Add(new Paragraph(s,hfont));
            d.Objects.ForEach(o =>
            {
                par.Add(ObjectInfo(o,nfont,hfont,detailed,lang));
            });
            // Save files are named by date as ddMMyyyy; for example 5 March 2024 becomes 05032024.
            par.Add(getEditorObjectList(appPath, d.Date.ToString("ddMMyyyy"),nfont,lang));
            return par;
        }

        /// <summary>
        /// Reads a day's save file and lists the names of entries that end in .obj' or .cfg'; a
        /// missing file gives an empty paragraph.
        /// </summary>
        private static Paragraph getEditorObjectList(string appPath, string date,Font nfont,Language lang)
        {
            Paragraph par = new Paragraph();
            // No extension is added; the file must be named exactly by the date.
            string path = appPath + "\\brivodor\\save\\" + date;
            Font f = FontFactory.GetFont("Tahoma", 11, Font.ITALIC,BaseColor.Black);
            
            try
            {
                // A missing save file is normal and gives an empty paragraph.
                if (File.Exists(path))
                {
                    using (StreamReader sr = new StreamReader(path))
                    {
                        List<string> edObjs = new List<string>();
                        string s;
                        while ((s = sr.ReadLine()) != null)
                        {
                            // The match runs from the last backslash to the end of the line, so
                            // only the file name is kept; the obj group is empty and never read,
                            // and the whole match in Groups[0] is used.
                            Match m = Regex.Match(s, @"[^\\\\]+(?<obj>)\.obj\'$");
                            if (m.Success)
                            {
                                // For example a line ending in \tree.obj' gives "tree".
                                edObjs.Add(m.Groups[0].Value.Replace(".obj'", ""));
                            }
                            else
                            {
                                // Only tried when there is no .obj match, so a line is counted
                                // once at most.
                                m = Regex.Match(s, @"[^\\\\]+(?<obj>)\.cfg\'$");
                                if (m.Success)
                                {
                                    edObjs.Add(m.Groups[0].Value.Replace(".cfg'", ""));
                                }
                            }
                        }
                        // The heading with the count is only written when at least one object was
                        // found.
                        if (edObjs.Count > 0)
                        {
                            bool firstLine = true;
                            // The count includes duplicates; the same name on two lines counts
                            // twice.
                            par.Add(new Paragraph("\n           "+lang.LabelSumEnvObjText+": "+edObjs.Count+"\n", f));
                            edObjs.ForEach(obj =>
                            {
                                if (firstLine)
                                {
                                    // The first line is indented one space less than the others,
                                    // which shows in the layout.
                                    par.Add(new Phrase("              -  " + obj + "\n", nfont));
                                    firstLine = false;
                                }
                                else
                                    par.Add(new Phrase("               -  " + obj + "\n", nfont));
                            });

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Read errors are logged and the paragraph built so far is returned, so the export
                // can continue.
                System.Console.WriteLine(ex.ToString());
            }
            return par;
        }
        /// <summary>
        /// Genereert een Paragraph op basis van de DiaryObject p.
        /// Deze paragraph bevat de informatie over dit object.
        /// Afhankelijk van het detailniveau is dit de anstract informatie of meer gedetailleerd.
        /// </summary>
        /// <param name="p">De informatie bevattende DiaryObject</param>
        /// <returns>Een Paragraph om toe te voegen aan een iText Document</returns>
        private static Paragraph ObjectInfo(DiaryObject o, Font nfont,Font hfont, bool detailed,Language lang)
        {
            // Text objects show their full text when detailed, otherwise only a word count; image
            // objects show only a label unless the comment is "viz".
            Paragraph par = new Paragraph();
            Font f = FontFactory.GetFont("Tahoma", 11, Font.ITALIC, BaseColor.Black);
            // Types are compared exactly and case-sensitively; any other type gives an empty
            // paragraph.
            if (o.Type.Equals("text"))
            {
                par.Add(new Paragraph("\n           "+lang.ButtonTextText,f));
                if (detailed)
                    par.Add(new Phrase("           \"" + o.Comment + "\"",nfont));
                else
                    par.Add(new Phrase("           "+lang.LabelNumWordsText+" "+TextProcessor.countWords(o.Comment),nfont));
            }
            else if (o.Type.Equals("image"))
            {
                // Only images marked "viz" are embedded; a null Comment here throws, and that is
                // not caught in this method.
                if (o.Comment.Equals("viz"))
                {
                    Image img =null;
                    par.Add(new Paragraph("\n          " + lang.LabelEnvImgText, f));
                    try
                    {
                        // The image is passed to iText as JPEG, whatever its source format.
                        MemoryStream jpeg = new MemoryStream();
                        o.Image.Save(jpeg, ImageFormat.Jpeg);
                        img = iTextSharp.text.Image.GetInstance(jpeg.ToArray());
                        img.ScaleToFit(250f, 250f);
                        img.Alignment = Image.ALIGN_LEFT;
                        img.IndentationLeft = 40f;
                        // A value of 15 sets all four borders (top, bottom, left, right) as bit
                        // flags.
                        img.Border=15;
                    img.BorderColor = BaseColor.Black;
                    img.BorderWidth = 3f;
                        par.Add(img);
                    }
                    catch (Exception e)
                    {
                        // A bad image is logged and skipped, and its label remains in the export.
                        System.Console.WriteLine(e.ToString());
                    }

                }
                else
                    par.Add(new Phrase("\n           " + lang.ButtonAfbeeldingText, f));
            }
            return par;
        }
    }
}
