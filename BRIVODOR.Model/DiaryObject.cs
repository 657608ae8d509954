using System;
using System.Drawing;

namespace _BRIVODOR.Model
{
    public class DiaryObject
    {
        /// <summary>
        /// Object's link: the file name of its media or its image entry in the save archive.
        /// </summary>
        public string Link { get; set; }
        /// <summary>
        /// Position and size on the diary panel
        /// </summary>
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Darkening of the object (0 leaves it unchanged)
        /// </summary>
        public int Opacity { get; set; }
        /// <summary>
        /// Object type: text, image, youtube or media
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// The text of a text object, the video id, the media file name or "viz" for an editor image
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// The object's image, if any
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Constructor - creates an empty object.
        /// </summary>
        public DiaryObject()
            : this("", 0, 0, 0, 0, 0, "", "")
        {
        }

        /// <summary>
        /// (Overloaded) Constructor - sets an object without an image.
        /// </summary>
        public DiaryObject(string link, int x, int y, int width, int height, int opacity, string type, string comment)
            : this(link, x, y, width, height, opacity, type, comment, null)
        {
        }

        /// <summary>
        /// (Overloaded) Constructor - sets an object with an image.
        /// </summary>
        public DiaryObject(string link, int x, int y, int width, int height, int opacity, string type, string comment, Image image)
        {
            this.Link = link;
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
            this.Opacity = opacity;
            this.Type = type;
            this.Comment = comment;
            this.Image = image;
        }

        public override string ToString()
        {
            return "\n[DiaryObject]\n" + Type + " - " + Link + " - " + X + "," + Y + " - " + Width + "x" + Height + " - " + Opacity + "\n" + Comment + "\n";
        }

        public override bool Equals(Object obj)
        {
            //Check for null and type.
            if (obj == null) return false;
            DiaryObject o = obj as DiaryObject;
            if (o == null) return false;
            // The image is not compared.
            return Link == o.Link && X == o.X && Y == o.Y && Width == o.Width && Height == o.Height
                && Opacity == o.Opacity && Type == o.Type && Comment == o.Comment;
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public string ExportInfo(bool detailed)
        {
            string res = "\t[DiaryObject: " + Type + "]\n\t";
            if (detailed)
                res += "\t" + Comment + "\n\t";
            return res;
        }
    }//DiaryObject

}
