/*
 * Builds a map from each world save file in the editor folder to its thumbnail image, for showing
 * saved editor worlds. GetEditorWorlds lists the folder, loads each thumbnail from the path
 * GetThumbnailPath gives, and uses a 1×1 blank bitmap when loading fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using _BRIVODOR.Model;

namespace _BRIVODOR.Controller {
    public class EditorProcessor {
        public static Dictionary<string, Image> GetEditorWorlds(string savePath) {
            Dictionary<string, Image> output = new Dictionary<string, Image>();

            // Creating the thumb subfolder also creates the editor folder above it, so the
            // GetFiles call below has a folder to list.
            if (!Directory.Exists(savePath + @"\brivodor\save\editor\thumb")) {
                Directory.CreateDirectory(savePath + @"\brivodor\save\editor\thumb");
            }

            String[] files = Directory.GetFiles(savePath + @"\brivodor\save\editor\");

            foreach (string file in files) {
                if (!file.EndsWith(".ini")) {
                    Image newImage = null;

                    try {
                        FileInfo fileInfo = new FileInfo(file);

                        newImage = new ImageProcessor().LoadImage(GetThumbnailPath(savePath, fileInfo.Name));
                    }
                    catch {
                        // Any failure, such as a missing thumbnail, becomes a blank placeholder,
                        // so every listed world still gets an entry.
                        newImage = new Bitmap(1, 1);
                    }

                    // The key is the full file path, with any ".jpg" in it removed.
                    output.Add(file.Replace(".jpg", ""), newImage);
                }
            }

            return output;
        }

        /// <summary>
        /// Where the thumbnail of the world file with this name lives: its name plus ".jpg" in the
        /// thumb folder.
        /// </summary>
        public static string GetThumbnailPath(string savePath, string worldFileName) {
            return savePath + @"\brivodor\save\editor\thumb\" + worldFileName + ".jpg";
        }
    }
}
