using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Html.Views;
using RalnoVan.Settings;
namespace RalnoVan.Html.Controllers
{
    /// <summary>
    /// A controller for the news HtmlView.
    /// It determines if a file path is valid and passes it to its View
    /// for loading.
    /// </summary>
    public class NewsController : IDisposable
    {
        #region Constructor
        /// <summary>
        /// Constructor.  Sets up variables and registers event handlers.
        /// </summary>
        public NewsController()
        {
            // Start must run before anything touches ItsView, because the view, the paths and the
            // logger are all created there.
            Start();
        }
        #endregion // Constructor
        /// <summary>
        /// A constant representing the name of the RSS XML containing news information
        /// </summary>
        private static readonly string LocalNewsRss = Resources.News_RssXml;

        /// <summary>
        /// A constant representing the name of a local copy of an RSS XML that will be transformed into
        /// an HTML file containing version number, length of the news file, length of the minidriver file
        /// as well as html links to these files.  The primary way to access and download newer versions
        /// of our software.
        /// </summary>
        private static readonly string LocalDownloadTemplateRss = Resources.News_DefaultRss;

        #region Properties
        /// <summary>
        /// A private setter and public getter for the view to view
        /// </summary>
        public HtmlView ItsView { get; private set; }

        /// <summary>
        /// Source passed on with links opened in the default browser
        /// </summary>
        private string LaunchPath { get; set; }

        /// <summary>
        /// Path of the news file browsed to once the view has loaded.
        /// </summary>
        private string FilePath { get; set; }

        /// <summary>
        /// Local path of the news file that is kept up to date from the remote location
        /// </summary>
        private string DefaultNewsPath { get; set; }

        /// <summary>
        /// Application name
        /// </summary>
        private string ApplicationName { get; set; }

        /// <summary>
        /// Log for warnings
        /// </summary>
        private Logger _logger;

        #endregion
        /// <summary>
        /// Home folder for program
        /// </summary>
        private string _appDataPath;

        /// <summary>  
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Only the view's handlers are removed; a pending DownloadCompleted subscription stays
            // on the static Download event until a download completes.
            Stop();
        }

        #region Methods
        /// <summary>
        /// Private method to display a generic new file so the user is aware something is happenening if the remote file is stale and needs update.
        /// </summary>
        private void CopyNewsFile()
        {
            // Creating the folder first lets both copies below succeed on a first run, when the
            // program folder does not exist yet.
            DirectoryInfo dir = Directory.CreateDirectory(_appDataPath);
            // Copy news xml template to local last downloaded
            File.Copy(LocalNewsRss, DefaultNewsPath, true);
            // Both copies overwrite existing files, so a stale copy in the program folder is
            // replaced by the bundled default each time the news file is missing.
            File.Copy(LocalDownloadTemplateRss, String.Format(Resources.TemplateAppDataFormat, _appDataPath), true);
        }
        #endregion // Methods

        #region Event handlers
        /// <summary>
        /// Event called when the file has been downloaded.
        /// </summary>
        /// <param name="sender">Always null</param>
        /// <param name="e">Empty Event args</param>
        private void DownloadCompleted(object sender, EventArgs e)
        {
            // The finally block detaches this handler even when Reload throws, so one download
            // produces at most one reload.
            try
            {
                // The view is reloaded before the copy below, so a failed copy still leaves the
                // freshly downloaded news on screen.
                ItsView.Reload(DefaultNewsPath);
                try
                {
                    // The downloaded file is copied back over the bundled news file, so later runs
                    // with a missing file start from the most recent news.
                    File.Copy(DefaultNewsPath, LocalNewsRss, true);
                }
                catch (Exception ex)
                {
                    // Try not to freeze on startup if Rss file is in use, just log the exception
                    _logger.Warn(ex.Message);
                }
            }
            finally
            {
                // The download event is static and shared, so leaving this handler attached would
                // keep the controller alive and reload it on every later download.
                Download.DownloadCompletedEvent.ItsEvent -= DownloadCompleted;
            }
        }

        /// <summary>
        /// Event called when a page is loaded in the view.
        /// Browses to the news file and stops listening for further loads.
        /// </summary>
        /// <param name="sender">Always null</param>
        /// <param name="e">Contains whether the load was successful</param>
        private void PageLoaded(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The first completed load is the initial blank page; only then is the real news file
            // browsed to, and the handler is detached so the news page's own load does not trigger
            // another browse.
            HandlePageLoaded();
            ItsView.BrowserLoadedEvent.ItsEvent -= PageLoaded;
        }

        /// <summary>
        /// Event fired when a link on a page is clicked
        /// If the link is intended to display content, do nothing
        /// If the link is a link external to the application, open in the default browser and cancel navigation in the view
        /// </summary>
        /// <param name="sender">Always null</param>
        /// <param name="e">Contains the URI to which navigation was requested</param>
        private void NavigationRequested(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Navigation already cancelled by another handler is left alone, so the link is not
            // opened twice.
            if (e.Cancel)
                return;

            bool shouldBeOpenedExternally = ShouldBeOpenedExternally(e.Url);
            if (!shouldBeOpenedExternally)
                return;

            LinkHelper.OpenLink(e.Url.ToString(), ApplicationName, LaunchPath);
            // Cancelling keeps the embedded view on the news page while the link opens in the
            // default browser.
            e.Cancel = true;
        }
        #endregion // Event handlers

        #region Private Methods
        private void Start()
        {
            this._logger = new Logger(Resources.LogFile);
            this.ItsView = new HtmlView { Name = Resources.NewsViewName };
            this.LaunchPath = Resources.AgentLocation;
            this.ApplicationName = Settings.Settings.ApplicationName;
            // The logger is created first so the catch blocks in HandleNewsFileChanges and Update
            // can use it.
            this._appDataPath = String.Format(Resources.AgentNamePathFormat, Settings.Settings.DefaultAppDataDirectory, Path.DirectorySeparatorChar);

            DefaultNewsPath = String.Format(Resources.UrlAppDataFormat, _appDataPath);
            // File handling runs before the handlers are registered, so FilePath is already set
            // when the first page load arrives.
            HandleNewsFileChanges();
            RegisterEventHandlers();
        }

        /// <summary>
        /// Determines if the file is stale enough to be updated.
        /// 
        /// This can be configured as a setting but is believed to be a preferable way for installed applications
        /// to update themselves when time is a factor in getting new information to users.
        /// </summary>
        /// <returns>bool Not updated in the configured number of days</returns>
        private bool ShouldUpdate
        {
            get
            {
                // A missing file gives the earliest possible write time from
                // File.GetLastWriteTime, so the difference is huge and an update is requested.
                // With NewsUpdateDays at 7, a file written 7.0 days ago is updated and one written
                // 6.9 days ago is not.
                return (DateTime.Now - File.GetLastWriteTime(DefaultNewsPath)).TotalDays >= Settings.Settings.NewsUpdateDays;
            }
        }

        /// <summary>
        /// Fairly complex set of conditions to determine if a link should be opened
        /// with the default browser, or display the contents of the view.
        /// </summary>
        /// <param name="uri">A URI representing the page requested.</param>
        /// <returns>A boolean indicating whether the URI should be opened with the default browser.</returns>
        private static bool ShouldBeOpenedExternally(Uri uri)
        {
            // The blank start page is always kept inside the view, whatever its scheme.
            if (uri.AbsolutePath.Equals(Resources.BlankNewsPage))
                return false;

            // Only links whose scheme matches this prefix leave the view; every other scheme
            // navigates inside it.
            return uri.Scheme.Equals(Resources.MgHtmlPrefix);
        }

        /// <summary>
        /// Browse to the html file, but only if the file exists
        /// </summary>
        private void HandlePageLoaded()
        {
            // The part after a '#' is cut off before the existence check, so a link with a
            // fragment still matches its file on disk.
            if (File.Exists(LinkHelper.SanitizeFilename(FilePath)))
                ItsView.Browse(Path.GetFullPath(FilePath));
        }

        /// <summary>
        /// If the file is missing:
        ///     the local default news file is shown, copies of the default files
        ///     are placed in the program folder, and an update
        ///     of the Rss file from remote is started.
        /// If the file is not missing, but is too old, update it.
        /// </summary>
        private void HandleNewsFileChanges()
        {
            try
            {
                // Whether the file was missing is captured before CopyNewsFile creates it, because
                // ShouldUpdate checks the same path afterward.
                var rssFileIsMissing = !File.Exists(DefaultNewsPath);
                if (rssFileIsMissing)
                {
                    // The bundled file is shown until the download finishes, so the user sees
                    // content straight away.
                    FilePath = LocalNewsRss;
                    CopyNewsFile();
                }
                else
                {
                    FilePath = DefaultNewsPath;
                }
                // A missing file always triggers a download; an existing one only when it is older
                // than the configured number of days.
                if (rssFileIsMissing || ShouldUpdate)
                    Update();
            }
            catch (Exception e)
            {
                // Any file error is logged and swallowed, so the controller is still built and the
                // view still works without news.
                _logger.Warn(e.Message);
            }
        }
        /// <summary>
        /// Download the local news Rss file from the remote location.
        /// </summary>
        private void Update()
        {
            try
            {
                // The handler is attached before the download starts, so a fast completion cannot
                // be missed.
                Download.DownloadCompletedEvent.ItsEvent += DownloadCompleted;
                Download.UpdateFile(DefaultNewsPath, Settings.Settings.RssRemotePath);
            }
            catch(Exception e)
            {
                _logger.Warn(e.Message);
            }
        }

        /// <summary>
        /// Register the view's page loaded and navigation event handlers
        /// </summary>
        private void RegisterEventHandlers()
        {
            ItsView.BrowserLoadedEvent.ItsEvent += PageLoaded;
            ItsView.NavigationRequestedEvent.ItsEvent += NavigationRequested;
        }

        /// <summary>
        /// Unregister all event handlers
        /// </summary>
        private void Stop()
        {
            ItsView.BrowserLoadedEvent.ItsEvent -= PageLoaded;
            ItsView.NavigationRequestedEvent.ItsEvent -= NavigationRequested;
        }
        #endregion // Private Methods
    }
}
