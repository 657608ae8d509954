/*
 * Loads and stores a small XML settings file, config.cfg, under the given base folder's
 * brivodor\config directory; it holds a language name and a sessions count. Reading walks the XML
 * node by node, keeps the last text seen and assigns it when the matching element closes. Saving
 * writes temp.cfg first and then moves it over the old file.
 */
using System;
using System.Xml;
using _BRIVODOR.Model;
using System.IO;

namespace _BRIVODOR.Controller
{
    public class ConfigProcessor
    {
        public ConfigProcessor() { }

        /// <summary>
        /// Returns a new Config; when config.cfg is absent, only Language is set, to English. A
        /// sessions value that Convert.ToInt16 cannot parse throws FormatException out of this
        /// method, since nothing here catches it.
        /// </summary>
        public Config ReadConfigFromFile(string filepath)
        {
            Config config = new Config();

            string path = filepath + "\\brivodor\\config\\config.cfg";
            string temp = "";
            if (File.Exists(path))
            {
                using (XmlTextReader textReader = new XmlTextReader(path))
                {
                    // A null resolver stops the reader from fetching external DTDs or entities
                    // named in the file.
                    textReader.XmlResolver = null;
                    while (textReader.Read())
                    {
                        switch (textReader.NodeType)   
                        {
                            case XmlNodeType.Text:
                                temp = textReader.Value;
                                break;
                            case XmlNodeType.EndElement:
                                switch (textReader.Name)
                                {
                                    case "Language":
                                        config.Language = temp;
                                        temp = "";
                                        break;
                                    case "sessions":
                                        config.Sessions = Convert.ToInt16(temp);
                                        temp = "";
                                    break;
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                config.Language = "English";
            }

            return config;
        }

        public void SaveConfig(string path, Config config)
        {
            // Locking on the instance keeps two SaveConfig calls on one processor from using the
            // shared temp.cfg at once.
            lock (this)
            {
                string configPath = path + "\\brivodor\\config\\config.cfg";
                string configTempPath = path + "\\brivodor\\config\\temp.cfg";
                if (!Directory.Exists(path + "\\brivodor\\config\\"))
                {
                    Directory.CreateDirectory(path + "\\brivodor\\config\\");
                }

                XmlTextWriter textWriter = new XmlTextWriter(configTempPath, null);
                textWriter.WriteStartDocument();
                textWriter.WriteComment("config file of user profile");
                textWriter.WriteComment("config.cfg in %appdata% dir");

                textWriter.WriteStartElement("Config");
                textWriter.WriteElementString("Language", config.Language);
                textWriter.WriteElementString("sessions", config.Sessions.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteEndDocument();
                textWriter.Close();
                // File.Move throws when the destination exists, so the old file is deleted first;
                // by this point the new content is complete in temp.cfg.
                if (File.Exists(configPath))
                    File.Delete(configPath);
                File.Move(configTempPath, configPath);
                File.Delete(configTempPath);
            }
        }
    }
}
