/*
 * Loads and saves a user's diary profile under a base folder's brivodor\save directory. The object
 * tree goes to save.xml, whose User element is then encrypted in place with XML Encryption, and
 * object images go as JPEG entries into a password-protected save.zip. GetUser reads the images
 * first, decrypts save.xml on disk, rebuilds the tree from a streaming reader, matches each
 * object's Link to an entry name and re-encrypts the file. Saving runs on a background thread
 * started by the constructor: SetUser queues a user and pulses the queue, and the thread writes
 * only the newest queued user, to the path last given to GetUser, while holding the queue's lock.
 * Static helpers count diary contents, format the counts and copy the save folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using _BRIVODOR.Model;
using System.Drawing;
using System.IO;
using Ionic.Zip;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Threading;


namespace _BRIVODOR.Controller
{
    public class UserProcessor
    {
        private ImageProcessor ip = new ImageProcessor();
        /// <summary>
        /// Runs ThreadCallback for the life of the processor.
        /// </summary>
        public Thread savethread;
        /// <summary>
        /// Base folder that saves go to; it starts as the roaming application-data folder and is
        /// replaced on each GetUser call, under the queue lock, so a save already running finishes
        /// on the old path.
        /// </summary>
        private string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// Holds users waiting to be saved; it is also the lock and Monitor object shared by
        /// SetUser, GetUser and the save thread.
        /// </summary>
        public Queue<User> saves = new Queue<User>();
        /// <summary>
        /// Read only by Saved in this class.
        /// </summary>
        public bool save = true;
        /// <summary>
        /// Cleared by StopProcessor and checked by the save thread once per pass of its loop.
        /// </summary>
        public bool apprunning = true;
        public int saveprogress = 0;
        /// <summary>
        /// Sticky request to also rewrite save.zip: once any queued SetUser passes true, it stays
        /// true until the thread completes its next save.
        /// </summary>
        private bool saveZip = false;
        
        public UserProcessor()
        {
            // The thread starts here; it waits on the queue only while the queue is empty, so a
            // SetUser call made before it first waits is still saved.
            savethread = new Thread(new ThreadStart(ThreadCallback));
            // A background thread does not keep the process alive, so a save still queued at exit
            // is not written.
            savethread.IsBackground = true;
            savethread.Start();
        }

        /// <summary>
        /// Queues the user and wakes the save thread. The thread holds this same lock while it
        /// saves, so a call made during a save waits until that save has finished.
        /// </summary>
        public void SetUser(User user, bool zip)
        {
            lock (this.saves)
            {
                this.saves.Enqueue(user);

                if (!saveZip)
                    saveZip = zip;

                // Pulse needs the lock held; if the thread is not waiting yet, it finds the queue
                // non-empty and skips its wait instead.
                Monitor.Pulse(this.saves);
            }
        }

        /// <summary>
        /// Builds a User from the save files under path, and returns an empty User when save.xml
        /// doesn't exist. Any exception is printed, and whatever has been built by then is
        /// returned, so a partial profile can come back without an error reaching the caller.
        /// </summary>
        public User GetUser(string path)
        {
            lock (this.saves) appPath = path;
            string savePath = path + "\\brivodor\\save\\save.xml";
            User u = new User();
            DiaryDay d = new DiaryDay();
            TimePeriod p = new TimePeriod();
            DiaryObject o = new DiaryObject();
            CommonDeskspace c = new CommonDeskspace();
            // The date parts are shared by Birthdate, From, To and Date: each Day, Month and Year
            // end tag stores its number, and the enclosing element's end tag builds DateTime(year,
            // month, day) from the three.
            int day = 0, month = 0, year = 0;
            string temp = "";
            // Tells where a finished DiaryObject goes: 1 after a CommonDeskspace start tag, 2
            // after a DiaryDay start tag, and 0 before either, in which case the object is
            // dropped.
            int mode = 0;
            try
            {
                // Creating the folder here also gives later saves their directory.
                if (!Directory.Exists(path + "\\brivodor\\save\\"))
                {
                    Directory.CreateDirectory(path + "\\brivodor\\save\\");
                }
                
                //get images from zip
                List<Image> images = new List<Image>();
                string zippath = path + "\\brivodor\\save\\save.zip";
                if (File.Exists(zippath))
                {
                    using (ZipFile zip = ZipFile.Read(zippath))
                    {
                        foreach (ZipEntry ze in zip)
                        {
                            // Each entry is opened with the same password that writeToZIP sets on
                            // the archive.
                            using (var stream = ze.OpenReader("ZIP_PASSWORD_PLACEHOLDER"))
                            {
                                Image img = ReadImageFromStream(stream);
                                // The entry name is kept in Tag, so the Link case below can find
                                // the image by name.
                                img.Tag = ze.FileName;
                                images.Add(img);
                            }
                        }
                    }
                }

                //get userdata from xml
                if (File.Exists(savePath))
                {
                    // Decrypts the file on disk before reading it. When save.xml has no
                    // EncryptedData element, XmlEncryption catches the XmlException and leaves the
                    // file as it is, so plain files load as well.
                    XmlEncryption(savePath, false);
                    using (XmlTextReader textReader = new XmlTextReader(savePath))
                    {
                        textReader.XmlResolver = null;
                        while(textReader.Read())
                        {
                            switch (textReader.NodeType)
                            {
                                // Start tags create fresh containers and reset the date parts, so
                                // values from an earlier element don't carry over; a date part
                                // that never gets a value stays 0, which DateTime rejects, and the
                                // load ends through the catch below.
                                case XmlNodeType.Element: // Element
                                switch (textReader.Name)
                                {
                                    case "User":
                                        u = new User();
                                        break;
                                    case "Day":
                                        day = 0;
                                        break;
                                    case "Month":
                                        month = 0;
                                        break;
                                    case "Year":
                                        year = 0;
                                        break;
                                    case "TimePeriod":
                                        p = new TimePeriod();
                                        break;
                                    case "DiaryDay":
                                        d = new DiaryDay();
                                        mode = 2;
                                        break;
                                    case "DiaryObject":
                                        o = new DiaryObject();
                                        break;
                                    case "CommonDeskspace":
                                        c = new CommonDeskspace();
                                        mode = 1;
                                        break;
                                }
                                break;
                                case XmlNodeType.Text:
                                // Whitespace between elements arrives as a Whitespace node rather
                                // than Text, so temp holds only element content.
                                temp = textReader.Value;
                                break;
                                case XmlNodeType.EndElement:
                                switch (textReader.Name)
                                {
                                    case "Name":
                                        u.Name = temp;
                                        temp = "";
                                        break;

                                    case "Birthdate":
                                        u.Birthdate = new DateTime(year, month, day);
                                        break;

                                    case "Day":
                                        day = Convert.ToInt32(temp);
                                        temp = "";
                                        break;

                                    case "Month":
                                        month = Convert.ToInt32(temp);
                                        temp = "";
                                        break;

                                    case "Year":
                                        year = Convert.ToInt32(temp);
                                        temp = "";
                                        break;

                                    case "Session":
                                        u.Session = Convert.ToInt32(temp);
                                        temp = "";
                                        break;

                                    case "TotalSessions":
                                        u.TotalSessions = Convert.ToInt32(temp);
                                        temp = "";
                                        break;

                                    case "PeriodName":
                                        p.PeriodName = temp;
                                        temp = "";
                                        break;

                                    case "From":
                                        p.From = new DateTime(year, month, day);
                                        break;

                                    case "To":
                                        p.To = new DateTime(year, month, day);
                                        break;

                                    case "Date":
                                        d.Date = new DateTime(year, month, day);
                                        break;

                                    case "Link":
                                        o.Link = temp;
                                        // Find returns null when no zip entry has this name, and
                                        // the object is then left without an image.
                                        o.Image = images.Find(img => img.Tag.ToString() == temp);
                                        temp = "";
                                        break;

                                    case "X":
                                        o.X = Convert.ToInt32(temp);
                                        temp = "";
                                        break;
                                    case "Y":
                                        o.Y = Convert.ToInt32(temp);
                                        temp = "";
                                        break;

                                    case "Width":
                                        o.Width = Convert.ToInt32(temp);
                                        temp = "";
                                        break;

                                    case "Height":
                                        o.Height = Convert.ToInt32(temp);
                                        temp = "";
                                        break;

                                    case "Opacity":
                                        o.Opacity = Convert.ToInt32(temp);
                                        temp = "";
                                        break;

                                    case "Type":
                                        o.Type = temp;
                                        temp = "";
                                        break;

                                    case "Comment":
                                        o.Comment = temp;
                                        temp = "";
                                        break;

                                    // Objects are added when their end tag arrives, after all
                                    // their fields have been assigned.
                                    case "DiaryObject":
                                        if (mode == 1)
                                        {
                                            c.add(o);
                                        }
                                        else if(mode == 2)
                                        {
                                            d.add(o);
                                        }
                                        break;

                                    // Nesting sets the order: objects end before their day, days
                                    // before their period, and periods are added to the user in
                                    // file order.
                                    case "DiaryDay":
                                        p.add(d);
                                        break;

                                    case "TimePeriod":
                                        u.add(p);
                                        break;

                                    case "CommonDeskspace":
                                            u.CommonDeskspace = c;
                                        break;

                                    default:
                                        break;
                                }
                                    break;
                                case XmlNodeType.Attribute:
                                break;
                            }
                        }
                    }
                    // Puts the file back into its encrypted form once reading has finished.
                    XmlEncryption(savePath, true);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            return u;
        }

        /// <summary>
        /// The save thread sees the flag only when its loop comes round again, after any wait it is
        /// in has returned.
        /// </summary>
        public void StopProcessor()
        {
            this.apprunning = false;
        }

        /// <summary>
        /// True when save is false and the queue is empty.
        /// </summary>
        public bool Saved()
        {
            return (!this.save && this.saves.Count == 0);
        }

        /// <summary>
        /// Loops while apprunning is true, waits for a pulse when the queue is empty, then drains
        /// the queue. Only the user dequeued last is saved: if SetUser queues A, B and C before the
        /// thread wakes, A and B are discarded and C is written once.
        /// </summary>
        private void ThreadCallback()
        {
            while (this.apprunning)
            {
                try
                {
                    User u = null;
                    lock (this.saves)
                    {
                        // A pulse sent while no thread is waiting is lost, so the thread waits
                        // only when nothing is queued yet.
                        if (this.saves.Count == 0) Monitor.Wait(this.saves);
                        while (this.saves.Count > 0)
                        {
                            u = this.saves.Dequeue();
                            // saveZip is reset only after a save, so a zip request from any of the
                            // users queued together is honoured by the one save.
                            if (this.saves.Count == 0 && u != null) { saveUser(u, this.appPath); saveZip = false; }
                        }
                    }
                }
                catch (Exception e)
                {
                    // saveUser catches its own errors, so this catch covers the waiting and queue
                    // steps; the loop then goes on to its next pass.
                    Console.WriteLine(e.StackTrace.ToString());
                }
            }
        }

        /// <summary>
        /// Copies the entry stream into memory in 16 KB chunks; a copy is needed because the
        /// caller's using block closes the entry stream right after this returns.
        /// </summary>
        private Image ReadImageFromStream(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                // The image gets a stream of its own, which stays alive as long as the image.
                return Image.FromStream(new MemoryStream(ms.ToArray()));
            }

        }

        /// <summary>
        /// Writes save.zip, only when saveZip is set, and then save.xml, each first under a temp
        /// name that is then moved over the old file, and finally encrypts save.xml in place.
        /// Exceptions are printed and not rethrown, and a failure stops the steps after it.
        /// </summary>
        private void saveUser(User user, string path)
        {
            try
            {
                string tempPath = path + "\\brivodor\\save\\temp.xml";
                string userPath = path + "\\brivodor\\save\\save.xml";
                string tempZIPPath = path + "\\brivodor\\save\\temp.zip";
                string userZIPPath = path + "\\brivodor\\save\\save.zip";
                if (saveZip)
                {
                   if (File.Exists(tempZIPPath))
                       File.Delete(tempZIPPath);
                   writeToZIP(user, tempZIPPath);

                   // File.Move throws when the destination exists, so the old archive is deleted
                   // first.
                   if (File.Exists(userZIPPath))
                       File.Delete(userZIPPath);
                   File.Move(tempZIPPath, userZIPPath);
                   File.Delete(tempZIPPath);
                }

                writeToXML(user, tempPath);

                if (File.Exists(userPath))
                    File.Delete(userPath);
                File.Move(tempPath, userPath);
                File.Delete(tempPath);
                // The User element is encrypted after the move, so save.xml holds plain XML until
                // this call returns.
                XmlEncryption(userPath, true);
                
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Collects the images in an in-memory archive, first from the diary days' objects and then
        /// from the desk's, and writes them to tempPath with the single Save at the end.
        /// </summary>
        private void writeToZIP(User user, string tempPath)
        {
            using (ZipFile zip = new ZipFile())
            {
                // The password applies to the entries added after it is set, which here means all
                // of them.
                zip.Password = "ZIP_PASSWORD_PLACEHOLDER";
                zip.CompressionLevel = Ionic.Zlib.CompressionLevel.BestSpeed;
                // Entries are stored rather than compressed.
                zip.CompressionMethod = CompressionMethod.None;
                zip.BufferSize = 10000000;

                user.Period.ForEach(p =>
                {
                    if (p.Days.Count > 0)
                    {
                        p.Days.ForEach(d =>
                        {
                            if (d.Objects.Count > 0)
                            {
                                // An image copied onto several days is stored once under its
                                // Link.
                                d.Objects.ForEach(o => addImageToZIP(o, zip));
                            }
                        });
                    }
                });
                // Desk images are added after all periods, whether or not there are any; one that
                // was copied into the diary is already stored, hence ContainsEntry.
                user.CommonDeskspace.DiaryObjects.ForEach(o => addImageToZIP(o, zip));
                zip.Save(tempPath);
            }
        }

        /// <summary>
        /// Adds the object's image as a JPEG entry named by its Link, unless it has no image or
        /// Link, or an entry of that name is already there.
        /// </summary>
        private static void addImageToZIP(DiaryObject o, ZipFile zip)
        {
            if (o.Image != null && o.Link != "" && !zip.ContainsEntry(o.Link))
            {
                // Drawing the image into a new Bitmap and saving that as JPEG gives bytes in one
                // format whatever the source image was; ToArray copies the bytes out, so the
                // stream can be disposed afterwards.
                using (MemoryStream stream = new MemoryStream())
                using (Bitmap bmp = new Bitmap(o.Image))
                {
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    zip.AddEntry(o.Link, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Writes the whole document to tempPath; with a null encoding XmlTextWriter writes UTF-8.
        /// </summary>
        private void writeToXML(User user, string tempPath)
        {
            XmlTextWriter textWriter = new XmlTextWriter(tempPath, null);

            textWriter.WriteStartDocument();
            textWriter.WriteComment("Save file of user profile");
            textWriter.WriteComment("save.xml in %appdata% dir");

            writeUserToXML(user, textWriter);

            // WriteEndDocument closes any element still open, and that is how the User element
            // opened by writeUserToXML gets its end tag.
            textWriter.WriteEndDocument();
            textWriter.Close();
        }

        /// <summary>
        /// GetUser assigns each value by its element name when the element ends, so the reader does
        /// not depend on the order of these fields.
        /// </summary>
        private void writeDiaryObjectToXML(DiaryObject o, XmlTextWriter textWriter)
        {
            textWriter.WriteStartElement("DiaryObject");
            textWriter.WriteElementString("Link", o.Link);
            textWriter.WriteElementString("X", o.X.ToString());
            textWriter.WriteElementString("Y", o.Y.ToString());
            textWriter.WriteElementString("Width", o.Width.ToString());
            textWriter.WriteElementString("Height", o.Height.ToString());
            textWriter.WriteElementString("Opacity", o.Opacity.ToString());
            textWriter.WriteElementString("Type", o.Type);
            textWriter.WriteElementString("Comment", o.Comment);
            textWriter.WriteEndElement();
        }

        /// <summary>
        /// The date is written as Day, Month and Year children, which GetUser turns back into a
        /// DateTime at the Date end tag.
        /// </summary>
        private void writeDiaryDayToXML(DiaryDay d, XmlTextWriter textWriter)
        {
            textWriter.WriteStartElement("DiaryDay");
            textWriter.WriteStartElement("Date");
            textWriter.WriteElementString("Day", d.Date.Day.ToString());
            textWriter.WriteElementString("Month", d.Date.Month.ToString());
            textWriter.WriteElementString("Year", d.Date.Year.ToString());
            textWriter.WriteEndElement();

            d.Objects.ForEach(o => {
                writeDiaryObjectToXML(o, textWriter);
            });
            textWriter.WriteEndElement();
        }

        private void writeTimePeriodToXML(TimePeriod p, XmlTextWriter textWriter)
        {
            textWriter.WriteStartElement("TimePeriod");
            textWriter.WriteStartElement("From");
            textWriter.WriteElementString("Day", p.From.Day.ToString());
            textWriter.WriteElementString("Month", p.From.Month.ToString());
            textWriter.WriteElementString("Year", p.From.Year.ToString());
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("To");
            textWriter.WriteElementString("Day", p.To.Day.ToString());
            textWriter.WriteElementString("Month", p.To.Month.ToString());
            textWriter.WriteElementString("Year", p.To.Year.ToString());
            textWriter.WriteEndElement();
            textWriter.WriteElementString("PeriodName", p.PeriodName);

            // Days without objects are not written, so they are gone after the next load.
            if (p.Days != null && p.Days.Count > 0)
            {
                p.Days.ForEach(d => {
                    if (d.Objects != null && d.Objects.Count > 0)
                    {
                        writeDiaryDayToXML(d, textWriter);
                    }
                });
            }
                textWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the user's fields, then the desk, then each period in list order; GetUser's add
        /// calls rebuild the periods in that same order.
        /// </summary>
        private void writeUserToXML(User user, XmlTextWriter textWriter)
        {
            textWriter.WriteStartElement("User");
            textWriter.WriteElementString("Name", user.Name);
            textWriter.WriteStartElement("Birthdate");
            textWriter.WriteElementString("Day", user.Birthdate.Day.ToString());
            textWriter.WriteElementString("Month", user.Birthdate.Month.ToString());
            textWriter.WriteElementString("Year", user.Birthdate.Year.ToString());
            textWriter.WriteEndElement();
            textWriter.WriteElementString("Session", user.Session.ToString());
            textWriter.WriteElementString("TotalSessions", user.TotalSessions.ToString());

            writeCommonDeskspaceToXML(user.CommonDeskspace, textWriter);

            if (user.Period != null && user.Period.Count > 0)
            {
                user.Period.ForEach(p => {
                    writeTimePeriodToXML(p, textWriter);
                });
            }
        }

        /// <summary>
        /// The CommonDeskspace element is written even when cd is null or empty, so on load GetUser
        /// always sets the user's desk to the object it built. Each object has the same shape that
        /// writeDiaryObjectToXML produces.
        /// </summary>
        private void writeCommonDeskspaceToXML(CommonDeskspace cd, XmlTextWriter textWriter)
        {
            textWriter.WriteStartElement("CommonDeskspace");

            if (cd != null && cd.DiaryObjects.Count > 0)
            {
                cd.DiaryObjects.ForEach(o =>
                {
                    textWriter.WriteStartElement("DiaryObject");
                    textWriter.WriteElementString("Link", o.Link);
                    textWriter.WriteElementString("X", o.X.ToString());
                    textWriter.WriteElementString("Y", o.Y.ToString());
                    textWriter.WriteElementString("Width", o.Width.ToString());
                    textWriter.WriteElementString("Height", o.Height.ToString());
                    textWriter.WriteElementString("Opacity", o.Opacity.ToString());
                    textWriter.WriteElementString("Type", o.Type);
                    textWriter.WriteElementString("Comment", o.Comment);
                    textWriter.WriteEndElement();
                }
                );
            }

            textWriter.WriteEndElement();
        }

        public static string ExportInfo(User u, bool detailed)
        {
            return u.ExportInfo(detailed);
        }

        /// <summary>
        /// Counts into six slots: periods, days that have objects, objects, text objects, words in
        /// text comments, and objects of type image or youtube. For one period with an empty day
        /// and a day holding one text object and one image object, the result is {1, 1, 2, 1, w,
        /// 1}, where w is TextProcessor.countWords of the text comment.
        /// </summary>
        public static int[] getTotalNumbers(User user)
        {
            int[] res = new int[6];

            user.Period.ForEach(p => {
                res[0]++; // periods
                p.Days.ForEach(d => {
                    if (d.Objects.Count > 0)
                    {
                        res[1]++; //days
                        d.Objects.ForEach(o =>
                        {
                            res[2]++; // objects
                            // Type is compared case-sensitively, and any other type adds only to
                            // res[2].
                            if (o.Type.Equals("text"))
                            {
                                res[3]++; // text
                                res[4] = res[4] + TextProcessor.countWords(o.Comment);
                            }
                            else if(o.Type.Equals("image") || o.Type.Equals("youtube"))
                            {
                                res[5]++; // images
                            }
                        });
                    }
                });
            });

            return res;
        }

        /// <summary>
        /// Joins the labels in slot order, one per line; the array needs at least six entries.
        /// </summary>
        public static string interpretNumbers(int[] array, Language lang)
        {
            return lang.LabelSumPerText + ": " + array[0] + "\n" +
                  lang.LabelSumDayText + ": " + array[1] + "\n" +
                  lang.LabelSumObjText + ": " + array[2] + "\n" +
                  lang.LabelSumTObjText + ": " + array[3] + "\n" +
                  lang.LabelSumWordsText + ": " + array[4] + "\n" +
                  lang.LabelSumImgText + ": " + array[5];
        }

        /// <summary>
        /// Loads the file, then encrypts its first User element or decrypts its first EncryptedData
        /// element, and writes the result back over the same file. Any error, a missing element
        /// included, is printed and leaves the file unchanged, because Save is reached only on
        /// success.
        /// </summary>
        private void XmlEncryption(string file, bool encrypted)
        {
            RijndaelManaged myRijndael = null;
            try
            {
                myRijndael = new RijndaelManaged();
                // A 32-byte key gives KeySize 256, which Encrypt maps to the AES-256 algorithm
                // URI.
                myRijndael.Key = new Byte[32]; // key placeholder
                myRijndael.IV = new byte[16]
                { 33, 241, 14, 16, 103, 18, 14, 248, 
                   4,  54, 18,  5,  60, 76, 16, 191 };

                // Create a new XML document.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                // Whitespace nodes are kept on load and written back on save.
                doc.PreserveWhitespace = true;

                // Load the passed XML file using it's name.
                doc.Load(file);

                if (encrypted)
                    Encrypt(doc, "User", myRijndael);
                else if (!encrypted)
                    Decrypt(doc, myRijndael);

                // Save the document back to the file.
                doc.Save(file);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                // Clear the key.
                if (myRijndael != null) { myRijndael.Clear(); }
            }
        }

        //-----------encrypting--------------------------------------

        private void Encrypt(XmlDocument Doc, string ElementName, SymmetricAlgorithm Key)
        {
            // Check the args. 
            if (Doc == null)
                throw new ArgumentNullException("Doc");
            if (ElementName == null)
                throw new ArgumentNullException("ElementToEncrypt");
            if (Key == null)
                throw new ArgumentNullException("Alg");

            ////////////////////////////////////////////////
            // Find the specified element in the XmlDocument
            // object and create a new XmlElemnt object.
            ////////////////////////////////////////////////
            XmlElement elementToEncrypt = Doc.GetElementsByTagName(ElementName)[0] as XmlElement;

            // Throw an XmlException if the element was not found.
            if (elementToEncrypt == null)
            {
                throw new XmlException("The specified element was not found");

            }

            ////////////////////////////////////////////////
            // Create a new instance of the EncryptedXml
            // class and use it to encrypt the XmlElement
            // with the symmetric key.
            ////////////////////////////////////////////////
            EncryptedXml eXml = new EncryptedXml();
            // Passing false encrypts the whole element, tags included, so the replacement below
            // swaps the User element itself for EncryptedData.
            byte[] encryptedElement = eXml.EncryptData(elementToEncrypt, Key, false);

            ////////////////////////////////////////////////
            // Construct an EncryptedData object and populate
            // it with the desired encryption information.
            ////////////////////////////////////////////////

            EncryptedData edElement = new EncryptedData();
            // Marks the data as a whole element, which tells decryption to put back an element
            // rather than content.
            edElement.Type = EncryptedXml.XmlEncElementUrl;

            // Create an EncryptionMethod element so that the
            // receiver knows which algorithm to use for decryption.

            //determine encryption type (Tripledes or AES)
            string encryptionMethod = null;
            if (Key is TripleDES)
            {
                encryptionMethod = EncryptedXml.XmlEncTripleDESUrl;
            }
            else if (Key is DES)
            {
                encryptionMethod = EncryptedXml.XmlEncDESUrl;
            }
            // For a Rijndael key a size of 128, 192 or 256 bits picks the matching AES URI; with
            // the instance from XmlEncryption the size is 256.
            if (Key is Rijndael)
            {
                switch (Key.KeySize)
                {
                    case 128:
                        encryptionMethod = EncryptedXml.XmlEncAES128Url;
                        break;
                    case 192:
                        encryptionMethod = EncryptedXml.XmlEncAES192Url;
                        break;
                    case 256:
                        encryptionMethod = EncryptedXml.XmlEncAES256Url;
                        break;
                }
            }
            else
            {
                // Throw an exception if the transform is not in the previous categories
                throw new CryptographicException("The specified algorithm is not supported for XML Encryption.");
            }

            edElement.EncryptionMethod = new EncryptionMethod(encryptionMethod);
            // Add the encrypted element data to the 
            // EncryptedData object.
            edElement.CipherData.CipherValue = encryptedElement;

            ////////////////////////////////////////////////
            // Replace the element from the original XmlDocument
            // object with the EncryptedData element.
            ////////////////////////////////////////////////
            EncryptedXml.ReplaceElement(elementToEncrypt, edElement, false);
        }

        //-----------decrypting---------------------------------------

        private void Decrypt(XmlDocument Doc, SymmetricAlgorithm Alg)
        {
            // Check the arguments.  
            if (Doc == null)
                throw new ArgumentNullException("Doc");
            if (Alg == null)
                throw new ArgumentNullException("Alg");

            ////////////////////////////////////////////////
            // Find the EncryptedData element in the XmlDocument
            // object and create a new XmlElemnt object.
            ////////////////////////////////////////////////
            XmlElement encryptedElement = Doc.GetElementsByTagName("EncryptedData")[0] as XmlElement;

            // If the EncryptedData element was not found, throw an exception.
            if (encryptedElement == null)
            {
                throw new XmlException("The EncryptedData element was not found.");
            }


            ////////////////////////////////////////////////
            // Create an EncryptedData object and populate it.
            ////////////////////////////////////////////////
            EncryptedData edElement = new EncryptedData();
            edElement.LoadXml(encryptedElement);


            ////////////////////////////////////////////////
            // Create a new EncryptedXml object.
            ////////////////////////////////////////////////
            EncryptedXml exml = new EncryptedXml();


            ////////////////////////////////////////////////
            // Decrypt the element using the symmetric key.
            ////////////////////////////////////////////////
            byte[] rgbOutput = exml.DecryptData(edElement, Alg);

            ////////////////////////////////////////////////
            // Replace the encryptedData element with the
            // plaintext XML element.
            ////////////////////////////////////////////////
            exml.ReplaceData(encryptedElement, rgbOutput);
        }


        // COPY \brivodor\save\ 
        public static bool copySaveFolder(string oldPath, string newPath)
        {
            // Both the old save folder and the new base folder must exist, or the result is false.
            // Files are copied without overwriting, so a file of the same name already in the
            // target throws, and the catch returns false, possibly after some files have been
            // copied.
            oldPath = oldPath + "\\brivodor\\save";
           
            if (Directory.Exists(oldPath) && Directory.Exists(newPath))
            {

                try
                {
                    newPath = newPath + "\\brivodor\\save\\";

                    if (!Directory.Exists(newPath))
                    {
                        Directory.CreateDirectory(newPath);
                    }
                    DirectoryCopy(oldPath, newPath);
                    return true;
                }
                catch (Exception) 
                {
                    return false;
                }

            }
            return false;
        }

        /// <summary>
        /// Copies the files first and then each subfolder by recursion, creating each target folder
        /// as needed.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // false means an existing file at temppath makes CopyTo throw instead of replacing
                // it.
                file.CopyTo(temppath, false);
            }

            // copy subdirectories.
            foreach (DirectoryInfo subdir in dirs)
            {
                string temppath = Path.Combine(destDirName, subdir.Name);
                DirectoryCopy(subdir.FullName, temppath);
            }
        }
    }
}
