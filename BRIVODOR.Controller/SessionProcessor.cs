using System;
using System.Collections.Generic;
using System.Linq;
using _BRIVODOR.Model;
using System.Xml;
using System.IO;
namespace _BRIVODOR.Controller
{
    /// <summary>
    /// Builds session lists either from a list of names or from a sessions XML file.
    /// </summary>
    public class SessionProcessor
    {
        public SessionProcessor()
        {

        }

        /// <summary>
        /// maakt sessies aan op basis van een integer waarde van het aantal sessies dat gemaakt moet worden. Elke sessie heeft namen uit de lijst names en een id die bij 0 begint.
        /// </summary>
        /// <param name="length">het aantal sessies dat gemaakt moet worden</param>
        /// <param name="names">de namen van elke sessie</param>
        /// <returns>Een List<Session> van nieuwe Sessie objecten.</Session></returns>
        public List<Session> MakeSessions(int length, List<string> names)
        {
            // The capacity is only a hint; the result holds at most the smaller of length and
            // names.Count entries.
            List<Session> sessions = new List<Session>(length);
            // Stops at the shorter bound, so length 5 with 3 names gives 3 sessions, ids 0 to 2.
            for (int k = 0; k < length && k < names.Count(); k++)
                sessions.Add(new Session(names[k], k));
            return sessions;
        }

        /// <summary>
        /// maakt voor elke naam uit de lijst names een sessie aan, met een id die bij 0 begint.
        /// </summary>
        /// <param name="names">de namen van elke sessie</param>
        /// <returns>Een List<Session> van nieuwe Sessie objecten.</Session></returns>
        public List<Session> MakeSessions(List<string> names)
        {
            // Ids start at 0 here, but ReadSessionFromFile numbers from 1; the two sources do not
            // share ids.
            List<Session> sessions = new List<Session>(names.Count());
            for (int k = 0; k < names.Count(); k++)
                sessions.Add(new Session(names[k], k));
            return sessions;
        }

        /// <summary>
        /// leest sessie namen van een xml bestand
        /// </summary>
        /// <param name="filepath">het filepath waarin de sessies xml bestand te vinden is</param>
        /// <returns>Geeft een lijst van sessie objecten terug</returns>
        public List<Session> ReadSessionFromFile(string filepath)
        {
            // A missing file gives an empty list; malformed XML throws, because this method has no
            // catch.
            List<Session> sessions = new List<Session>();
            
            // The file must be named sessions.xml in a Sessions subfolder of filepath.
            string path = filepath + "\\Sessions\\sessions.xml";
            string str = "";
            // Ids in the file order start at 1: the third session element gets id 3.
            int id = 1;
            if (System.IO.File.Exists(path))
            {
                using (XmlTextReader textReader = new XmlTextReader(path))
                {
                            textReader.XmlResolver = null;
                            // Disables external entity resolution before the first Read.
                            while (textReader.Read())
                            {
                                switch (textReader.NodeType)
                                {

                                    case XmlNodeType.Text:
                                        str = textReader.Value;
                                        break;
                                    case XmlNodeType.EndElement:
                                        switch (textReader.Name)
                                        {
                                            case "session":
                                                // An empty session element still adds a session with
                                                // an empty name, because str is cleared after each
                                                // one.
                                                sessions.Add(new Session(str,id));
                                                id++;
                                                str = "";
                                                break;
                                        }
                                        break;
                                }

                            }
                }
            }
            return sessions;
        }
    }
}
