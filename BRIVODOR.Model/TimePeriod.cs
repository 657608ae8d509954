using System;
using System.Collections.Generic;
using System.Linq;

namespace _BRIVODOR.Model
{
    public class TimePeriod
    {
        /// <summary>
        /// Collection of diaries
        /// </summary>
        public List<DiaryDay> Days { get; set; }
        /// <summary>
        /// Period start date
        /// </summary>
        public DateTime From { get; set; }
        /// <summary>
        /// Period end date
        /// </summary>
        public DateTime To { get; set; }
        /// <summary>
        /// Period name (chosen by the client/analyst)
        /// </summary>
        public string PeriodName { get;set;}

        /// <summary>
        /// Description of the computer / deskspace the client was working in the period.
        /// Takes the form of text data (e.g. computer model), image data (e.g. a screenshot) or both.
        /// </summary>
        public CommonDeskspace CommonDeskspace { get; set; }

        /// <summary>
        /// Constructor - creates a new, empty list of diaries.
        /// </summary>
        public TimePeriod()
        {
            this.Days = new List<DiaryDay>();
            // DateTime.MinValue stands for "not set yet" on both period bounds.
            this.From = DateTime.MinValue;
            this.To = DateTime.MinValue;
            this.PeriodName = "";
            this.CommonDeskspace = new CommonDeskspace();
        }

        /// <summary>
        /// (Overloaded) Constructor - sets diaries
        /// </summary>
        /// <param name="day"></param>
        /// <param name="f">Date (day) period starts</param>
        /// <param name="t">Date (day) period ends</param>
        /// <param name="n">Period name</param>
        public TimePeriod(DateTime f, DateTime t, string n, List<DiaryDay> day)
        {
            // The caller's list is kept by reference, so later changes to it show up here. A null
            // list is replaced only by add; the other methods would throw.
            this.Days = day;
            this.PeriodName = n;
            this.From = f;
            this.To = t;
            this.CommonDeskspace = new CommonDeskspace();
        }

        /// <summary>
        /// Add diary to list
        /// </summary>
        /// <param name="day">diary to add</param>
        public void add(DiaryDay day)
        {
            if (Days == null)
            {
                Days = new List<DiaryDay>();
            }
            // Contains uses DiaryDay.Equals, which compares date and objects. So a second day with
            // the same date but different objects is still added.
            if (!Days.Contains(day))
            {
                Days.Add(day);
            }
        }

        /// <summary>
        /// Gets day's index
        /// </summary>
        /// <param name="date">day's date</param>
        /// <returns></returns>
        public int getIndexOf(DateTime date)
        {
            // Lookup has a side effect. A missing date gets a new empty day appended, so this
            // never returns -1. Days must not be null here.
            int index = Days.FindIndex(d => d.Date.Equals(date));
            if (index == -1)
            {
                DiaryDay newDay = new DiaryDay(date);
                Days.Add(newDay);
                // No day had this date before, so the first match is the one just appended, at
                // Days.Count - 1.
                index = Days.FindIndex(d => d.Date.Equals(date));
            }
            return index;
        }

        /// <summary>
        /// Remove diary from list
        /// </summary>
        /// <param name="day">diary to remove</param>
        public void remove(DiaryDay d)
        {
            Days.Remove(d);
        }

        /// <summary>
        /// Gets a diary object
        /// </summary>
        /// <param name="day">the day this diary belongs to</param>
        /// <returns></returns>
        public DiaryDay getDay(DateTime day)
        {
            // Returns null when no day matches. DateTime == compares ticks, so a time of day other
            // than midnight will not match a date-only value.
            return Days.Find(d => d.Date == day);
        }

        public override string ToString()
        {
            string res = "\n[TimePeriod]\nPeriod: "+From.ToShortDateString()+" - "+To.ToShortDateString()+" - "+PeriodName+"\n";
                Days.ForEach(d => res += d.ToString());
            return res;
        }

        public override bool Equals(Object obj)
        {
            //Check for null and type.
            if (obj == null) return false;
            TimePeriod period = obj as TimePeriod;
            if (period == null) return false;
            // Order of Days matters, and CommonDeskspace is not compared.
            return (From.Equals(period.From)) && (To.Equals(period.To)) && (PeriodName.Equals(period.PeriodName)) && (Days.SequenceEqual(period.Days));
        }

        public override int GetHashCode()
        {
            // The hash is built from the ToString text, so it changes when any day or object
            // changes. Don't mutate a period while it is a key in a hashed collection.
            return this.ToString().GetHashCode();
        }

        public string ExportInfo(bool detailed)
        {
            string res = "\n[TimePeriod: "+PeriodName+"]\nPeriod: "+From.ToShortDateString()+" - "+To.ToShortDateString()+"\n";
            Days.ForEach(d => res += d.ExportInfo(detailed));
            return res;
        }
    }//TimePeriod

}
