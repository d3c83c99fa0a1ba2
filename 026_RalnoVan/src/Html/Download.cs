/*
 * Downloads a remote resource into a local file in two stages. UpdateFile starts a
 * BackgroundWorker whose DoWork handler opens the web response. The completion handler then copies
 * the response stream into the file and, for a non-empty .txt target, writes an .htm file beside
 * it with RssTransformer. DownloadResult carries the path and open stream between the stages.
 * Exceptions from starting, requesting and copying are logged as warnings.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

using RalnoVan.WiSpy;
using ManagedWifi;
using System.ComponentModel;
using log4net;
using RalnoVan.Properties;

namespace RalnoVan.HTML
{
    /// <summary>
    /// Downloads a remote file to a local path on a background worker.
    /// </summary>
    public sealed class Download
    {
        private static ILog ourLog;

        private static ILog MyLog
        {
            get
            {
                if (ourLog == null)
                {
                    log4net.Config.XmlConfigurator.Configure();
                    ourLog = log4net.LogManager.GetLogger(Properties.Resources.GetString("RubidiumTxtFile"));
                }

                return ourLog;
            }
        }

        /// <summary>
        /// Returns as soon as the worker starts, so callers cannot learn from it whether the
        /// download succeeded. The argument array holds the remote path first and the local file
        /// second, matching sArgs[0] and sArgs[1] in OnDownload.
        /// </summary>
        public static void UpdateFile(string localFile, string remotePath)
        {
            try
            {
                BackgroundWorker oBG = new BackgroundWorker();

                oBG.RunWorkerCompleted += OnDownloadCompleted;
                oBG.DoWork += OnDownload;

                // Push the work off to another thread... that way we can do cleanup work in the main thread
                oBG.RunWorkerAsync(new string[] { remotePath, localFile });
            }
            catch (Exception e)
            {
                MyLog.Warn(e.ToString());
            }

        }

        private static void OnDownload(Object sender, DoWorkEventArgs e)
        {
            // This is done in a background thread
            WebResponse oHttpWebResponse = null;

            try
            {
                string[] sArgs = e.Argument as string[];

                WebRequest oHttpWebRequest;
                oHttpWebRequest = WebRequest.Create(sArgs[0]);
                oHttpWebResponse = oHttpWebRequest.GetResponse();

                if (oHttpWebResponse != null)
                {
                    // Result is set only when a response arrives; after an exception it stays
                    // null, and DownloadInBackground then returns 0.
                    e.Result = new DownloadResult()
                    {
                        LocalFile = sArgs[1],
                        ResponseStream = oHttpWebResponse.GetResponseStream()
                    };
                }
            }

            catch (Exception ex)
            {
                MyLog.Warn(ex.ToString());
            }
            finally
            {
                // The response stream is handed on and closed once it has been read
                if (oHttpWebResponse != null && e.Result == null)
                    oHttpWebResponse.Close();
            }
        }


        private static void OnDownloadCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            int fileLength = 0;
            DownloadResult oDownloadResult = e.Result as DownloadResult;
            try
            {
                fileLength = DownloadInBackground(oDownloadResult);
            }
            catch (Exception ex)
            {
                MyLog.Warn(ex.ToString());
            }
            finally
            {
                // Conversion needs at least one copied byte; an empty or failed download gives
                // fileLength 0, so no .htm file is written.
                if ((fileLength > 0) && (oDownloadResult != null))
                {
                    if (Path.GetExtension(oDownloadResult.LocalFile) == ".txt")
                    {
                        RalnoVan.Html.Transforms.RssTransformer oConverter = new RalnoVan.Html.Transforms.RssTransformer();
                        string outFile = Path.ChangeExtension(oDownloadResult.LocalFile, ".htm");
                        oConverter.RssToHtml(oDownloadResult.LocalFile, outFile);
                    }

                }
            }
        }

        private static int DownloadInBackground(DownloadResult args)
        {
            int fileLength = 0;
            if (args != null)
            {
                Stream oFileStream = null;

                oFileStream = File.Create(args.LocalFile);

                byte[] aByte = new byte[1024];
                // Reads 1024-byte chunks until Read returns 0, checking only after the write. For
                // a 2500-byte body the reads are 1024, 1024, 452 and 0, so fileLength ends at 2500
                // and the final zero-length write adds nothing.
                while (true)
                {
                    // Read a bunch of bytes
                    int nRead = args.ResponseStream.Read(aByte, 0, aByte.Length);

                    // Write them to the file
                    oFileStream.Write(aByte, 0, nRead);

                    fileLength += nRead;
                    if (nRead <= 0)
                        break;
                }
                oFileStream.Flush();
                oFileStream.Close();
                // The response stream is closed only here, after the copy, because OnDownload
                // leaves it open whenever it hands it on.
                args.ResponseStream.Close();
            }

            return (fileLength);
        }
    }
    /// <summary>
    /// Hands the target path and the still-open response stream from the worker thread to the
    /// completion handler.
    /// </summary>
    public sealed class DownloadResult
    {
        public String LocalFile;
        public Stream ResponseStream;
    }
}
