/*
 * Loads the program's icon images and produces scaled versions of images for display. Each icon
 * enum member maps to a file name under the Icons folder. LoadImage reads the file and falls back
 * to a blank image on failure. GetResizedImage does the aspect-ratio scaling, and the blackened
 * and editor variants start from its output and then draw over it. Every drawing pass uses the
 * high-quality settings.
 */
using System;
using _BRIVODOR.Model;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace _BRIVODOR.Controller
{
    public class ImageProcessor
    {
        /// <summary>
        /// Only the members handled in LoadIconImage have a file name attached.
        /// </summary>
        public enum ControlIcon
        {
            pictures,
            text,
            webcam,
            website,
            editor,
            shutdown,
            save,
            delete,
            main,
            pointericon,
            almetialogo,
            slidericon,
            resizeicon,
            youtube,
            media,
            Message,
            Refresh48
        }

        public ImageProcessor()
        {
        }

        /// <summary>
        /// Favours smooth edges and bicubic resampling over speed; the resize and overlay methods
        /// use this.
        /// </summary>
        public void SetHighQualityGraphics(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
        }

        /// <summary>
        /// The speed-first counterpart of the high-quality preset.
        /// </summary>
        public void SetLowQualityGraphics(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.HighSpeed;
            g.InterpolationMode = InterpolationMode.Low;
            g.PixelOffsetMode = PixelOffsetMode.HighSpeed;
        }

        /// <summary>
        /// Icon files are expected in an Icons folder directly under programpath; main is the only
        /// .ico, the rest are .png.
        /// </summary>
        public Image LoadIconImage(string programpath,ControlIcon icon)
        {
            string iconpath = programpath + "\\Icons\\";
            string path = "";
            if (icon == ControlIcon.pictures)
                path = iconpath + "addpictures.png";
            else if (icon == ControlIcon.text)
                path = iconpath + "addtext.png";
            else if (icon == ControlIcon.webcam)
                path = iconpath + "addwebcam.png";
            else if (icon == ControlIcon.website)
                path = iconpath + "addwebsite.png";
            else if (icon == ControlIcon.editor)
                path = iconpath + "add3deditor.png";
            else if (icon == ControlIcon.shutdown)
                path = iconpath + "shutdown.png";
            else if (icon == ControlIcon.save)
                path = iconpath + "save.png";
            else if (icon == ControlIcon.delete)
                path = iconpath + "delete.png";
            else if (icon == ControlIcon.main)
                path = iconpath + "mainicon.ico";
            else if (icon == ControlIcon.pointericon)
                path = iconpath + "pointericon.png";
            else if (icon == ControlIcon.almetialogo)
                path = iconpath + "almetialogo3mr.png";
            else if (icon == ControlIcon.slidericon)
                path = iconpath + "slidericon.png";
            else if (icon == ControlIcon.resizeicon)
                path = iconpath + "resizeicon.png";
            else if (icon == ControlIcon.youtube)
                path = iconpath + "addyoutube.png";
            else if (icon == ControlIcon.media)
                path = iconpath + "addmedia.png";
            return LoadImage(path);
        }

        /// <summary>
        /// On any failure the stack trace is written out and a 1x1 bitmap is returned, so callers
        /// get an image rather than an exception.
        /// </summary>
        public Image LoadImage(string path)
        {
            Image bm;
            try
            {
                // Read through System.IO, which takes the backslash paths under Mono as well.
                bm = Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(path)));
            }
            catch(Exception e)
            {
                Console.WriteLine(e.StackTrace,this.ToString());
                bm = new Bitmap(1, 1);
            }
            return bm;
        }

        /// <summary>
        /// Scales the image, then lays a black rectangle of the given alpha over the whole result,
        /// so a higher opacity gives a darker image; a null input returns null.
        /// </summary>
        public Image GetBlackenedResizedImage(Image imgToBlacken, Size size, bool zoomIn, bool exactFit, int opacity)
        {
            Bitmap bmResized = null;
            if (imgToBlacken != null)
            {
                bmResized = (Bitmap)GetResizedImage(imgToBlacken, size, zoomIn, exactFit);

                Graphics g = Graphics.FromImage(bmResized);
                SetHighQualityGraphics(g);
                
                // Clamped to the 0–255 alpha range that Color.FromArgb accepts, so 300 becomes 255
                // and -5 becomes 0.
                opacity = opacity > 255? 255 : opacity < 0? 0 : opacity;

                using (SolidBrush brush = new SolidBrush(Color.FromArgb(opacity, Color.Black)))
                    g.FillRectangle(brush, new Rectangle(0, 0, bmResized.Width, bmResized.Height));
                g.Dispose();
            }
            return bmResized;
        }

        public Image GetEditorImage(Image editorImage, string text)
        { 
            Bitmap bmResized = null;
            if (editorImage != null)
            {
                // zoomIn with exactFit gives a 200x200 square that the image fully covers, cropped
                // on its longer side.
                bmResized = (Bitmap)GetResizedImage(editorImage, new Size(200, 200), true, true);

                Graphics g = Graphics.FromImage(bmResized);
                SetHighQualityGraphics(g);
                int fsize = 50;
                Font font = new Font("Arial",fsize,FontStyle.Bold);
                // The font shrinks one point at a time from 50 until the text fits 190 pixels
                // wide, leaving a 5-pixel margin each side, or the size reaches 1.
                while (g.MeasureString(text, font).Width > (200-10) && fsize > 1)
                {
                    fsize -= 1;
                    font.Dispose();
                    font = new Font("Arial", fsize, FontStyle.Bold);
                }
                SizeF stringMeasurement = g.MeasureString(text, font);
                using (SolidBrush brush = new SolidBrush(Color.Black))
                    g.DrawString(text, font, brush, 5, 200-10-stringMeasurement.Height);
                font.Dispose();
                g.Dispose();
            }
            return bmResized;
        }

        /// <summary>
        /// Scales uniformly by one factor. With zoomIn, the larger of the width and height ratios
        /// is used, so the image covers the target. Without it, the smaller ratio is used, so the
        /// image fits inside. Example: 400x200 into 100x100 gives ratios 0.25 and 0.5. With zoomIn
        /// the result is 200x100, and without it 100x50.
        /// </summary>
        public Image GetResizedImage(Image imgToResize, Size size, bool zoomIn, bool exactFit)
        {
            Bitmap bmResized = null;
            if (imgToResize != null)
            {
                float nPercentW = ((float)size.Width / imgToResize.Width);
                float nPercentH = ((float)size.Height / imgToResize.Height);
                float nPercent;
                if ((zoomIn && nPercentH > nPercentW) || (!zoomIn && nPercentH < nPercentW))
                    nPercent = nPercentH;
                else
                    nPercent = nPercentW;

                // The int casts truncate, so sizes can come out one pixel short of the exact
                // product.
                int destWidth = (int)(imgToResize.Width * nPercent);
                int destHeight = (int)(imgToResize.Height * nPercent);
                // With exactFit the canvas is exactly the requested size; otherwise it is just the
                // scaled image's size.
                bmResized = new Bitmap(exactFit ? size.Width : destWidth,
                         exactFit ? size.Height : destHeight);

                Graphics g = Graphics.FromImage(bmResized);
                // The canvas starts transparent, so any padding left around a fitted image stays
                // see-through.
                g.Clear(Color.Transparent);
                SetHighQualityGraphics(g);

                // With exactFit the image is centred. For 100x50 in 100x100 the y offset is 25.
                // For a zoomed 200x100, x is -50, which crops 50 pixels from each side.
                g.DrawImage(imgToResize,
                    exactFit ? (size.Width - destWidth) / 2 : 0,
                    exactFit ? (size.Height - destHeight) / 2 : 0,
                    destWidth,
                    destHeight);
                g.Dispose();
            }
            return bmResized;
        }

    }
}
