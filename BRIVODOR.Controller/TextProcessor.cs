using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

namespace _BRIVODOR.Controller {
    public class TextProcessor {

        public TextProcessor() { }

        /// <summary>
        /// Formats a string to fit in a stringspace
        /// </summary>
        /// <param name="s">The string to fit in the space</param>
        /// <param name="n">The maximum number of characters</param>
        /// <returns >A clean string that fits.</returns>
        public static string StringFormat(string s, int n) {

            string dots = "...";
            string result = "";

            // Newlines are removed before any length check, so the limit counts only the
            // characters that stay.
            s = ReplaceNewlines(s, "");

            if (s == null || s.Length == 0 || n < 0) {  // nothing to format...
                return dots;
            }
            else if (s.Length <= n || n <= 3) {  // it already fits or won't be able to fit
                // An n from 0 to 3 leaves no room for the dots, so s comes back unchanged even
                // when it is longer than n.
                return s;
            }
            else {  // shorten it

                // Example: 20 characters with n = 10 keeps the first 7, drops trailing whitespace,
                // then adds the dots, for at most 10 characters.
                result = s.Substring(0, n - 3);  // getting a substring long enough for the dots plus an extra

                int ind = result.Length - 1;
                while (ind >= 0 && System.Char.IsWhiteSpace(result[ind])) {  // removing any extra whitespace left over from a mid-word
                    result = result.Substring(0, ind);
                    ind--;
                }

                return result + dots;  // putting the dots on the end of a cleanly cut string
            }
        }

        public static string StringFormat(string s, int n, Font f) {

            string dots = "...";
            string result = "";

            s = ReplaceNewlines(s, "");

            // Widths are in pixels for font f, and n is compared against them as a pixel limit.
            int dotssize = TextRenderer.MeasureText(dots, f).Width;
            int ssize = TextRenderer.MeasureText(s, f).Width;

            if (s == null || s.Length == 0 || n < dotssize) {  // nothing to format...
                return dots;
            } else if (ssize <= n || n <= dotssize) { // it fits or won't be able to fit
                return s;
            } else {  // shorten it

                result = s;

                int ind = result.Length - 1;

                // Drops one trailing character per pass until the text plus the dots fits within n
                // pixels.
                while (TextRenderer.MeasureText(result, f).Width + dotssize > n) {

                    result = result.Substring(0, ind);
                    ind--;
                }

                while (ind >= 0 && System.Char.IsWhiteSpace(result[ind])) {  // removing any extra whitespace left over from a mid-word
                    result = result.Substring(0, ind);
                    ind--;
                }

                return result + dots;  // putting the dots on the end of a cleanly cut string
            }
        }

        // Counts the number of words in a string
        public static int countWords(string s) {
            // A word is any run of non-whitespace characters, so "a  b\n c" counts 3.
            return Regex.Matches(s, @"[\S]+").Count;

        }

        /// <summary>
        /// Finds the largest font that will fit a specified width
        /// </summary>
        /// <param name="s">The word to fit</param>
        /// <param name="width">The maximum width</param>
        /// <returns>The largest font</returns>
        public static Font FitString(string s, int width, int fontsize) {
            int maxlength = 200;
            int count = 0;

            float size = fontsize;
            System.Drawing.Font newFont = new System.Drawing.Font("Arial", size, FontStyle.Regular);

            if (width > 0) {
                // Shrinks in 0.1 point steps for at most 200 steps (20 points) and not below about
                // 1 point, so the returned font can still be too wide; a width of 0 or less keeps
                // the requested size.
                while (TextRenderer.MeasureText(s, newFont).Width > width && size > 1f) {
                    size -= .1f;
                    newFont.Dispose();
                    newFont = new System.Drawing.Font("Arial", size, FontStyle.Regular);
                    count++;

                    if (count >= maxlength) {
                        break;
                    }
                }
            }

            return newFont;
        }

        private static string ReplaceNewlines(string blockOfText,
                                            string replaceWith) {
            if (blockOfText == null) {
                return null;
            }

            // "\r\n" goes first so each pair is replaced once rather than as two separate
            // characters.
            return blockOfText.
              Replace("\r\n", replaceWith). // first, because it's two chars
              Replace("\n", replaceWith).
              Replace("\r", replaceWith);
        }
    }
}
