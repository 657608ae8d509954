using System;

namespace _BRIVODOR.Model
{
    public class Config
    {
        /// <summary>
        /// Name of the language file's language
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// Number of sessions
        /// </summary>
        public int Sessions { get; set; }
        /// <summary>
        /// Folder the save folder lives in; the application data folder unless the user picks another
        /// </summary>
        public string SavePath { get; set; }

        /// <summary>
        /// Constructor - sets the default save location.
        /// </summary>
        public Config()
        {
            this.Language = "";
            this.Sessions = 0;
            this.SavePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }
    }//Config

}
