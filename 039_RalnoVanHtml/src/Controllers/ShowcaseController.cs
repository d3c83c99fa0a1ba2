using System;
using System.IO;
using RalnoVan.Html.Views;
using RalnoVan.Diagnostics;


namespace RalnoVan.Html.Controllers
{
    /// <summary>
    /// A Model to control the behavior of the showcase view.
    /// </summary>
    public class ShowcaseController : IDisposable
    {
        #region Constructor
        /// <summary>
        /// Constructor.  Sets up variables and registers event handlers.
        /// </summary>
        public ShowcaseController()
        {
            // Start must come first, because RegisterEventHandlers subscribes to the view that
            // Start creates.
            Start();
            RegisterEventHandlers();
        }
        #endregion // Constructor

        /// <summary>
        /// A constant representing the protocol to trigger file retrieval from local storage of files in the same
        /// directory.
        /// </summary>
        private static readonly string ShowcaseProtocol = Resources.ShowcaseProtocol;

        #region Properties

        /// <summary>
        /// A private setter and public getter for the view to view
        /// </summary>
        public HtmlView ItsView { get; private set; }

        /// <summary>
        /// Path of the showcase file browsed to once the view has loaded.
        /// </summary>
        private string FilePath { get; set; }

        /// <summary>
        /// Called when a URI that indicates a file to be referred to record.
        /// </summary>
        public readonly RegisteredEventHandler<RecordingLinkEventArgs> RecordingLinkClickedEvent = new RegisteredEventHandler<RecordingLinkEventArgs>();
        #endregion

        /// <summary>  
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Stop();
        }
        private string GetFileFromUri(Uri uri)
        {
            // The showcase file's folder is the root that all recording links must stay inside.
            string directory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            string path = uri.Host + uri.AbsolutePath;
            path = path.Replace(Resources.ShowcaseProtocolSlash, Resources.ShowcaseProtocolSlashReplacement);
            // When the showcase file sits at a drive root, there is no folder, so no recording
            // path is returned.
            if (directory == null)
                return String.Empty;
            string fullPath = Path.GetFullPath(Path.Combine(directory, path));
            // The trailing separator stops a sibling folder that shares the prefix, such as
            // "Showcase2" next to "Showcase", from passing the check.
            string root = directory.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? directory
                : directory + Path.DirectorySeparatorChar;
            // A path that resolves outside the showcase folder, for example through "..", gives an
            // empty string and is ignored.
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? fullPath : String.Empty;
        }

        #region Event handlers

        /// <summary>
        /// Event called when a page is loaded in the view.
        /// Browses to the showcase file and stops listening for further loads.
        /// </summary>
        /// <param name="sender">Always null</param>
        /// <param name="e">Contains whether the load was successful</param>
        private void PageLoaded(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            HandlePageLoaded();
            ItsView.BrowserLoadedEvent.ItsEvent -= PageLoaded;
        }

        /// <summary>
        /// Event fired when a link on a page is clicked
        /// If the link does not refer to a recording, do nothing
        /// If the link refers to a recording, raise the recording link event and cancel navigation in the view
        /// </summary>
        /// <param name="sender">Always null</param>
        /// <param name="e">Contains the URI to which navigation was requested</param>
        private void NavigationRequested(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            // Check to ensure the URI is intended as a recording
            if (!e.Url.Scheme.Equals(ShowcaseProtocol))
                return;

            // An empty result means the link lies outside the showcase folder, so it is left to
            // navigate normally.
            string recordingPath = GetFileFromUri(e.Url);
            if (string.IsNullOrEmpty(recordingPath))
                return;

            RecordingLinkClickedEvent.Raise(this, new RecordingLinkEventArgs(recordingPath));
            // Navigation is cancelled only after the host has been told about the recording, so
            // the view keeps showing the showcase.
            e.Cancel = true;
        }
        #endregion // Event handlers

        #region Private Methods
        private void Start()
        {
            // The showcase page is looked for beside the executable, not in the per-user data
            // folder.
            FilePath = String.Format(Resources.AppDataShowcaseFormat, Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath));
            ItsView = new HtmlView { Name = Resources.ShowcaseName };
        }

        /// <summary>
        /// Register the view's navigation and page loaded event handlers
        /// </summary>
        private void RegisterEventHandlers()
        {
            ItsView.NavigationRequestedEvent.ItsEvent += NavigationRequested;
            ItsView.BrowserLoadedEvent.ItsEvent += PageLoaded;
        }

        /// <summary>
        /// Browse to the html file, but only if the file exists
        /// </summary>
        private void HandlePageLoaded()
        {
            if (File.Exists(LinkHelper.SanitizeFilename(FilePath)))
                ItsView.Browse(Path.GetFullPath(FilePath));
        }

        /// <summary>
        /// Unregister all event handlers
        /// </summary>
        private void Stop()
        {
            ItsView.NavigationRequestedEvent.ItsEvent -= NavigationRequested;
            ItsView.BrowserLoadedEvent.ItsEvent -= PageLoaded;
        }
        #endregion // Private Methods
    }
}
