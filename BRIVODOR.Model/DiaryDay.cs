using System;
using System.Collections.Generic;
using System.Linq;

namespace _BRIVODOR.Model
{
    public class DiaryDay
    {
        /// <summary>
        /// Diary's date. This is used to check for existence of a diary.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Collection of diary objects.
        /// </summary>
        public List<DiaryObject> Objects { get; set; }

        /// <summary>
        /// Constructor - sets default date and creates a new diaryObject list.
        /// </summary>
        public DiaryDay()
        {
            // DateTime.MinValue marks a day with no date set.
            this.Date = DateTime.MinValue;
            this.Objects = new List<DiaryObject>();
        }

        /// <summary>
        /// (Overloaded) Constructor - sets the supplied date and creates a new diaryObject list.
        /// </summary>
        /// <param name="dateIn">Date to set</param>
        public DiaryDay(DateTime dateIn)
        {
            this.Date = dateIn;
            this.Objects = new List<DiaryObject>();
        }

        /// <summary>
        /// (Overloaded) Constructor - sets the supplied date and diaryObject list
        /// </summary>
        /// <param name="day">Date to set</param>
        /// <param name="list">DiaryObject list to set</param>
        public DiaryDay(DateTime day, List<DiaryObject> list)
        {
            this.Date = day;
            // The list is stored by reference and may be null. add recreates it, but remove,
            // getObject, clearObjects and ToString would throw.
            this.Objects = list;
        }

        /// <summary>
        /// Add diary object to list
        /// </summary>
        /// <param name="o">diary object to add</param>
        public void add(DiaryObject o)
        {
            if (Objects == null)
            {
                Objects = new List<DiaryObject>();
            }

            // Unlike TimePeriod.add, duplicates are allowed here.
            Objects.Add(o);
        }

        /// <summary>
        /// Remove diary object from list
        /// </summary>
        /// <param name="o">diary object to remove</param>
        public void remove(DiaryObject o)
        {
            Objects.Remove(o);
        }

        /// <summary>
        /// Gets a diary object
        /// </summary>
        /// <param name="l">the link</param> 
        /// <param name="t">the type</param>
        /// <returns></returns>
        public DiaryObject getObject(string l, string t)
        {
            // Both strings must match exactly (ordinal, case-sensitive). Returns the first match,
            // or null.
            return Objects.Find(o => o.Link == l && o.Type == t);
        }

        /// <summary>
        /// Clears all objects
        /// </summary>
        public void clearObjects()
        {
            Objects.Clear();
        }


        public override string ToString()
        {
            string res = "\n[DiaryDay]\n"+Date.ToShortDateString()+"\n";
                Objects.ForEach(o => res += o.ToString());
            return res;
        }

        public override bool Equals(Object obj)
        {
            //Check for null and type.
            if (obj == null) return false;
            DiaryDay day = obj as DiaryDay;
            if (day == null) return false;
            // Objects are compared in order using DiaryObject.Equals; a null list equals only a
            // null list.
            return (Date.Equals(day.Date)) && (Objects == day.Objects || (Objects != null && day.Objects != null && Objects.SequenceEqual(day.Objects)));
        }

        public override int GetHashCode()
        {
            // The hash follows the mutable ToString text, so it changes whenever objects are added
            // or removed.
            return this.ToString().GetHashCode();
        }

        public string ExportInfo(bool detailed)
        {
            string res = "";
            // Days with no objects export as an empty string, so export skips them while ToString
            // still lists them.
            if (this.Objects.Count > 0)
            {
                res = "\n\t[DiaryDay]\n\t" + Date.ToShortDateString() + "\n\t";
                this.Objects.ForEach(o => res += o.ExportInfo(detailed));
            }
            return res;
        }
    }//DiaryDay

}
