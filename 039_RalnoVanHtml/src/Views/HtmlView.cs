using System;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.Html.Views
{
    public partial class HtmlView: UserControl
    {
        public readonly RegisteredEventHandler<WebBrowserDocumentCompletedEventArgs> BrowserLoadedEvent = new RegisteredEventHandler<WebBrowserDocumentCompletedEventArgs>();
        public readonly RegisteredEventHandler<WebBrowserNavigatingEventArgs> NavigationRequestedEvent = new RegisteredEventHandler<WebBrowserNavigatingEventArgs>();
        private WebBrowser webBrowser;

        /// <summary>
        /// Constructor
        /// </summary>
        public HtmlView()
        {
            Start();
        }

        private WebBrowser WebBrowser
        {
            get { return webBrowser; }
            set { webBrowser = value; }
        }

        /// <summary>  
        /// Dispose the control and unregister the browser event handlers.
        /// </summary>
        public new void Dispose()
        {
            // The override is hidden with new rather than overridden, so only callers holding an
            // HtmlView reach Stop.
            base.Dispose();
            Stop();
        }

        /// <summary>
        /// Browse to specified URL
        /// </summary>
        /// <param name="url">
        /// Destination URL
        /// </param>
        public void Browse(string url)
        {
            WebBrowser.Navigate(url);
        }

        public void Reload(string url)
        {
            // Refresh comes before Navigate so that a reload of the same path does not show a
            // cached copy.
            WebBrowser.Refresh();
            WebBrowser.Navigate(url);
        }

        #region Event Handlers
        /// <summary>
        /// When the browser raises a DocumentCompleted event, relay it to the registered
        /// event handlers.
        /// </summary>
        /// <param name="sender">
        /// The Browser object of this instance
        /// </param>
        /// <param name="e">
        /// Object defining the URL of the opened document
        /// </param>
        private void BrowserDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            BrowserLoadedEvent.Raise(this, e);
        }

        /// <summary>
        /// When the browser raises a Navigating event, relay it to the
        /// registered eventhandlers
        /// </summary>
        /// <param name="sender">
        /// The Browser object of this instance
        /// </param>
        /// <param name="e">
        /// Contains a URI object indicating what was to be navigated to.
        /// </param>
        private void BrowserNavigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            NavigationRequestedEvent.Raise(this, e);
        }
        #endregion // Event Handlers

        #region Private Methods -- Do not manually maintain
        private void RegisterEventHandler()
        {
            // Register event handlers
            WebBrowser.DocumentCompleted += BrowserDocumentCompleted;
            WebBrowser.Navigating += BrowserNavigating;
        }

        /// <summary>
        /// The starting point of this view.  It needs to create the
        /// browser object, display the blank page, and register event handlers.
        /// </summary>
        private void Start()
        {
            InitializeComponent();
            // This initial blank page raises the first DocumentCompleted event, which the
            // controllers wait for before browsing to their own file.
            WebBrowser.Navigate(Resources.BlankNewsPage);
            // Handlers are attached after the first Navigate call; the first load completes later,
            // so it still reaches the subscribers.
            RegisterEventHandler();
        }
        private void InitializeComponent()
        {
            SuspendLayout();
            // webBrowser
            var browser = new WebBrowser
                              {
                                  ScriptErrorsSuppressed = true,
                                  Dock = DockStyle.Fill,
                                  IsWebBrowserContextMenuEnabled = true,
                                  Location = new System.Drawing.Point(0, 0),
                                  MinimumSize = new System.Drawing.Size(20, 20),
                                  Size = new System.Drawing.Size(797, 370),
                                  TabIndex = 0,
                                  Url = new Uri(Resources.BlankNewsPage, UriKind.Absolute)
                              };
            WebBrowser = browser;
            // This
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(WebBrowser);
            Size = new System.Drawing.Size(797, 370);
            ResumeLayout(false);
        }
        void Stop()
        {
            WebBrowser.DocumentCompleted -= BrowserDocumentCompleted;
            WebBrowser.Navigating -= BrowserNavigating;
        }
        #endregion // Private Methods -- Do not manually maintain
    }
}
