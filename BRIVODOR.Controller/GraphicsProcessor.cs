/*
 * Keeps a small settings file, settings.ini, under the save folder below the given path, with one
 * key=value pair per line and the language on the first line. SetSettings writes the defaults once
 * and leaves any existing file alone. UpdateSettings swaps only that first line for a new language
 * and keeps the remaining lines as they were. Any I/O failure prints its stack trace to the
 * console.
 */
using System;
using System.IO;


namespace _BRIVODOR.Controller
{
    public class GraphicsProcessor
    {
        public GraphicsProcessor() {}

        public void SetSettings(string path,string lang)
        {
            string settingsPath = path + "\\brivodor\\save\\settings.ini";
            try
            {
                // The file is written in the save folder, which is made first on a first run.
                if(!Directory.Exists(path+"\\brivodor\\save\\"))
                {
                    Directory.CreateDirectory(path + "\\brivodor\\save\\");
                }

                // An existing file is never overwritten here, so a stored language survives later
                // calls; changes go through UpdateSettings.
                if (!File.Exists(settingsPath))
                {
                    using (StreamWriter writer = new StreamWriter(settingsPath))
                    {
                        //Set language
                        writer.WriteLine("lang="+lang);
                        //Set files in menus yes/no
                        writer.WriteLine("menus=True");
                        //Speed of the mouse in brivodor
                        writer.WriteLine("mousespeed=5");
                    }
                }
            }
            catch (System.Exception e)
            {
                Console.Write(e.StackTrace.ToString());
            }
        }

        public void UpdateSettings(string path,string currentLang, string newLang) {
            string settingsPath = path + "\\brivodor\\save\\settings.ini";
            string tempSettingsPath = path + "\\brivodor\\save\\tempsettings.ini";
            string restOfString = "";
            // When the two languages match, nothing is read or written.
            if (!currentLang.Equals(newLang))
            {
                try
                {
                    if (!Directory.Exists(path + "\\brivodor\\save\\"))
                    {
                        Directory.CreateDirectory(path + "\\brivodor\\save\\");
                    }

                    if (File.Exists(settingsPath))
                    {
                        using (StreamReader reader = new StreamReader(settingsPath))
                        {
                            // The first line is skipped unread, since SetSettings always writes
                            // lang= first; everything after it is carried over verbatim.
                            reader.ReadLine();
                            restOfString = reader.ReadToEnd();
                        }

                        // The new content goes to a separate file first, and only then replaces
                        // settings.ini through the delete and move below.
                        using (StreamWriter writer = new StreamWriter(tempSettingsPath))
                        {
                            //Set language
                            writer.WriteLine("lang=" + newLang);
                            writer.Write(restOfString);
                        }

                        File.Delete(settingsPath);

                        File.Move(tempSettingsPath, settingsPath);

                        File.Delete(tempSettingsPath);
                    }
                    else
                        SetSettings(path,newLang);
                }
                catch (System.Exception e)
                {
                    Console.Write(e.StackTrace.ToString());
                }
            }
        }
    }
}
