using System;
using System.Collections.Generic;
using System.Linq;

namespace _BRIVODOR.Model
{
    public class User
    {
        /// <summary>
        /// User's name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// User's birthdate; the year 1900 means it was never set
        /// </summary>
        public DateTime Birthdate { get; set; }
        /// <summary>
        /// Number of completed sessions
        /// </summary>
        public int Session { get; set; }
        public int TotalSessions { get; set; }
        /// <summary>
        /// The deskspace shared by all periods
        /// </summary>
        public CommonDeskspace CommonDeskspace { get; set; }
        /// <summary>
        /// Collection of periods
        /// </summary>
        public List<TimePeriod> Period { get; set; }
        /// <summary>
        /// Index of the opened period (-1: none)
        /// </summary>
        public int ActivePeriod { get; set; }

        /// <summary>
        /// Constructor - creates a new user with no data.
        /// </summary>
        public User()
        {
            this.Name = "";
            this.Birthdate = new DateTime(1900, 1, 1);
            this.Session = 0;
            this.TotalSessions = 0;
            this.CommonDeskspace = new CommonDeskspace();
            this.Period = new List<TimePeriod>();
            this.ActivePeriod = -1;
        }

        /// <summary>
        /// Add period to list
        /// </summary>
        /// <param name="p">period to add</param>
        public void add(TimePeriod p)
        {
            Period.Add(p);
        }

        /// <summary>
        /// Marks the next session as done
        /// </summary>
        public void sessionCompleted()
        {
            Session++;
        }

        /// <summary>
        /// Copies the user with its own periods, days, objects and deskspace.
        /// </summary>
        public User Clone()
        {
            User u = (User)this.MemberwiseClone();
            u.CommonDeskspace = new CommonDeskspace();
            u.CommonDeskspace.DiaryObjects = CommonDeskspace.DiaryObjects.Select(CloneObject).ToList();
            u.Period = Period.Select(p =>
            {
                TimePeriod c = new TimePeriod(p.From, p.To, p.PeriodName,
                    p.Days.Select(d => new DiaryDay(d.Date, d.Objects.Select(CloneObject).ToList())).ToList());
                c.CommonDeskspace.DiaryObjects = p.CommonDeskspace.DiaryObjects.Select(CloneObject).ToList();
                return c;
            }).ToList();
            return u;
        }

        private static DiaryObject CloneObject(DiaryObject o)
        {
            return new DiaryObject(o.Link, o.X, o.Y, o.Width, o.Height, o.Opacity, o.Type, o.Comment, o.Image);
        }

        public string ExportInfo(bool detailed)
        {
            string res = "[User: " + Name + "]\nBirthdate: " + Birthdate.ToShortDateString() + "\nSession: " + Session + "/" + TotalSessions + "\n";
            Period.ForEach(p => res += p.ExportInfo(detailed));
            return res;
        }
    }//User

}
