/*
 * Downloads a remote file asynchronously into a temporary copy of a local path and announces
 * success through a shared static event. UpdateFile swaps the path's extension for the temporary
 * one and hands it to a per-call HandleCallback, whose handler runs when the download ends. On
 * success the handler converts RSS to HTML beside the file when the extension matches, raises
 * DownloadCompletedEvent, then deletes the temporary file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using RalnoVan.Diagnostics;

namespace RalnoVan.Html
{
    public static class Download
    {
        /// <summary>
        /// Holds one download's temporary path so its completion handler knows which file to
        /// transform and delete.
        /// </summary>
        private sealed class HandleCallback
        {
            public string localFile;

            public void HandleDownloadCompletedCallback(object sender, AsyncCompletedEventArgs e)
            {
                if (e.Cancelled || e.Error != null)
                {
                    // A cancelled download carries no Error, so a fixed message is logged; the
                    // partial file is then removed.
                    Logger.Warn(e.Error != null ? e.Error.Message : "Download cancelled.");
                    File.Delete(localFile);
                    return;
                }
                if (Path.GetExtension(localFile) == Resources.XmlExtension)
                {
                    var transform = new Transforms.RssTransformer();
                    string localNewsFile = Path.ChangeExtension(localFile, Resources.HtmlExtension);
                    transform.RssToHtml(localFile, localNewsFile);
                }
                // Raised before the delete, with a null sender and empty arguments.
                DownloadCompletedEvent.Raise(null, System.EventArgs.Empty);
                File.Delete(localFile);
            }
        }

        private static readonly Logger Logger = new Logger(Resources.LogFile);

        #region Event Handlers
        /// <summary>
        /// This Event is fired after successfully completion a Download.UpdateFile.
        /// </summary>
        public static RegisteredEventHandler<EventArgs> DownloadCompletedEvent = new RegisteredEventHandler<EventArgs>();

        #endregion // Event Handlers

        /// <summary>
        ///  Download file from remote host
        ///  If it's an Rss file, run XML -> HTML transform on it
        /// </summary>
        public static void UpdateFile(string localFile, string remotePath)
        {
            var callback = new HandleCallback { localFile = localFile };
            callback.localFile = Path.ChangeExtension(callback.localFile, Resources.TempExtension);
            try
            {
                using (var client = new WebClient())
                {
                    client.DownloadFileAsync(new Uri(remotePath), callback.localFile);
                    client.DownloadFileCompleted += callback.HandleDownloadCompletedCallback;
                }
            }
            catch(Exception ex)
            {
                Logger.Warn(ex.Message);
            }
        }
    }
}
