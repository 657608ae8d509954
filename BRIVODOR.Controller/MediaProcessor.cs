using System;
using System.IO;

namespace _BRIVODOR.Controller
{
    public class MediaProcessor
    {
        public MediaProcessor() { }

        /// <summary>
        /// True when the file was copied.
        /// </summary>
        public bool copyFile(string sourceLoc, string destLoc, string newName)
        {
            try {
                if (!Directory.Exists(destLoc + "\\brivodor\\save\\media\\")) 
                {
                    Directory.CreateDirectory(destLoc + "\\brivodor\\save\\media\\");
                }   
                // destLoc is joined directly to newName, so newName must carry its own separator
                // and folder; overwrite is off, so an existing target throws and, like every other
                // failure here, gives false.
                File.Copy(sourceLoc, destLoc + newName, false);       
                return true;
            }
            catch (Exception) { return false; }
        }

        public string getNewFilename(string savepath, string newName, string oldName)
        {
            return savepath + "\\brivodor\\save\\media\\" + newName;
        }

        public string getNewFilename(string newName, string oldName)
        {
            // Keeps the original file's extension; the three-argument overload above appends none.
            return "\\brivodor\\save\\media\\" + newName + System.IO.Path.GetExtension(oldName);
        }

    }
}
