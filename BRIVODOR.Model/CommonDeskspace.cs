using System.Collections.Generic;

namespace _BRIVODOR.Model
{
    public class CommonDeskspace
    {
        /// <summary>
        /// Collection of objects on the deskspace
        /// </summary>
        public List<DiaryObject> DiaryObjects { get; set; }

        /// <summary>
        /// Constructor - creates a new, empty list of objects.
        /// </summary>
        public CommonDeskspace()
        {
            this.DiaryObjects = new List<DiaryObject>();
        }

        /// <summary>
        /// Add object to list
        /// </summary>
        /// <param name="o">object to add</param>
        public void add(DiaryObject o)
        {
            DiaryObjects.Add(o);
        }

        /// <summary>
        /// Gets the object at index i
        /// </summary>
        public DiaryObject GetObject(int i)
        {
            return DiaryObjects[i];
        }

        /// <summary>
        /// Removes the object at index i
        /// </summary>
        public void removeAt(int i)
        {
            DiaryObjects.RemoveAt(i);
        }
    }//CommonDeskspace

}
