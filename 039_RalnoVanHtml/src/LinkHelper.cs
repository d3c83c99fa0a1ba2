using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using RalnoVan.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

namespace RalnoVan.Html
{
    public static partial class LinkHelper
    {
        #region Constants

        private static readonly Logger Logger = new Logger(Resources.LogFile);

        private const int ErrorFail = -2147467259;
        #endregion // Constants

        /// <summary>
        /// Open link in the operating system default browser
        /// </summary>
        /// <param name="url">
        /// Fully qualified URL
        /// </param>
        /// <param name="medium">
        /// Medium of the action.
        /// </param>
        /// <param name="source">
        /// Used to pass the source page to the referring web page
        /// so that an external web server can identify where the action
        /// took place.
        /// </param>
        public static void OpenLink(string url, string medium, string source)
        {
            var sb = new StringBuilder(url, 100);
            // Uses '&' when the URL already has a query, so "a?x=1" becomes
            // "a?x=1&utm_source=...".
            var firstSeparator = url.Contains("?") ? '&' : '?';
            sb.Append(firstSeparator);
            sb.Append("utm_source=");
            sb.Append(medium);
            sb.Append("&utm_medium=");
            sb.Append(source);
            try
            {
                Process.Start(sb.ToString());
            }
            catch (Win32Exception w)
            {
                Logger.Warn(w.ToString());
                // Only the generic failure code is shown to the user; other Win32 errors are
                // logged only.
                if(w.ErrorCode == ErrorFail)
                {
                    MessageBox.Show(w.Message);
                }
            }
            catch (FileNotFoundException fex)
            {
                Logger.Warn(fex.Message);
                MessageBox.Show(string.Concat(Resources.LinkNotFoundMessage, url), Resources.ErrorMessageCaption);
            }
            catch (ObjectDisposedException ox)
            {
                Logger.Warn(ox.Message);
                MessageBox.Show(string.Concat(Resources.LinkNotFoundMessage, url), Resources.ErrorMessageCaption);
            }
            catch (ArgumentOutOfRangeException ax)
            {
                Logger.Warn(ax.Message);
                MessageBox.Show(string.Concat(Resources.LinkNotFoundMessage, url), Resources.ErrorMessageCaption);
            }
        }

        /// <summary>
        /// Sanitize the filename prior to validation as specified in CWE 114 and 23
        /// see http://en.wikipedia.org/wiki/Absolute_path_traversal_vulnerability
        /// </summary>
        /// <param name="filename">
        /// A string representing the filename to be sanitized.
        /// </param>
        public static string SanitizeFilename(string filename)
        {
            string path = filename;
            // A '#' at position 0 is kept, because only idx > 0 trims the string; "page.html#top"
            // becomes "page.html".
            int idx = filename.IndexOf('#');
            if (idx > 0)
                path = filename.Remove(idx);

            return path;
        }
    }
    /// <summary>
    /// Argument class utilized for the RecordingLinkClicked event
    /// </summary>
    public class RecordingLinkEventArgs: EventArgs
    {
        public RecordingLinkEventArgs(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
