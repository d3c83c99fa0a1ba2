/*
 * Hosts an embedded WebBrowser and appends the current display brightness, session timing mode and
 * license status to each http page URL it loads. Construction builds the browser and subscribes to
 * its Navigating and DocumentCompleted events. It also subscribes to aggregator events for color
 * scheme, session and license changes; each recomputes one piece of state and re-navigates the
 * current URL so the page receives the new tags. The Navigating handler lets an http load through
 * only when it names an existing stub file and already carries the current tags. It publishes file
 * links as recording clicks and hands mailto and ftp links to LinkHelper. Pages whose path starts
 * with /step_ arm a one-shot timer that falls back to the default URL.
 */
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Event;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Interface;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.Resources.Properties;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Windows.Forms;

namespace RalnoVan.Html.Views
{
    public class HtmlView : UserControl
    {
        #region Public Properties

        /// <summary>
        /// Prefix joined to the local path of file links before they are published as
        /// RecordingLinkClickedEvent; it is concatenated as-is, with no separator added.
        /// </summary>
        public String ItsBaseUrl
        {
            get { return itsBaseUrl; }
            set { itsBaseUrl = value; }
        }

        public bool ItsContextMenuEnabledFlag
        {
            // Write-only pass-through to the hosted browser's context-menu switch; the browser is
            // created with the menu enabled.
            set { ItsWebBrowser.IsWebBrowserContextMenuEnabled = value; }
        }

        /// <summary>
        /// Page loaded by the fallback timer one second after a /step_ page finishes loading.
        /// </summary>
        public String ItsDefaultUrl
        {
            get { return itsDefaultUrl; }
            set { itsDefaultUrl = value; }
        }

        private WebBrowser ItsWebBrowser
        {
            get { return itsWebBrowser; }
            set { itsWebBrowser = value; }
        }

        #endregion Public Properties

        #region Public Fields

        public readonly RegisteredEventHandler<WebBrowserDocumentCompletedEventArgs> BrowserLoadedEvent = new RegisteredEventHandler<WebBrowserDocumentCompletedEventArgs>();

        public readonly RegisteredEventHandler<WebBrowserNavigatingEventArgs> NavigationRequestedEvent = new RegisteredEventHandler<WebBrowserNavigatingEventArgs>();

        #endregion Public Fields

        #region Private Fields

        private readonly IEventAggregator eventAggregatorValue;
        /// <summary>
        /// True when the scheme's background brightness is above 0.5; adds
        /// isEligibleForDisplay=true to tagged URLs.
        /// </summary>
        private bool isEligibleForDisplay;
        /// <summary>
        /// One-shot fallback timer; it is set to null after it fires, so it runs at most once per
        /// view.
        /// </summary>
        private System.Timers.Timer tooLateTimer;
        private StyleProvider styleProvider;
        private readonly IChanalyzerAuthenticationService licenseService;
        private bool useDefaultUrl;
        /// <summary>
        /// These stay "Unknown" until the matching update method finds a value to map.
        /// </summary>
        private String currentLicenseStatus = "Unknown";
        private String currentTimingMode = "Unknown";
        private String itsBaseUrl;
        private String itsDefaultUrl;
        private WebBrowser itsWebBrowser;

        #endregion Private Fields

        #region Protected Constructors

        public HtmlView(IEventAggregator eventAggregator, StyleProvider styleProvider, IChanalyzerAuthenticationService licenseService)
        {
            eventAggregatorValue = eventAggregator;
            this.styleProvider = styleProvider;
            this.licenseService = licenseService;
            // The fields above must be set first, because initialization reads styleProvider and
            // licenseService.
            InitializeHtmlView();
        }

        #endregion Protected Constructors

        #region Public Methods

        public new void Dispose()
        {
            base.Dispose();

            UnsubscribeFromWebBrowserEvents();
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on the managed path, before base disposal tears down the
            // child browser.
            if (disposing)
            {
                UnsubscribeFromWebBrowserEvents();
            }

            base.Dispose(disposing);
        }

        public void Browse(String url)
        {
            useDefaultUrl = false;
            // WebBrowser_Navigating redirects an untagged http URL to its tagged form.
            ItsWebBrowser.Navigate(url);
        }

        #endregion Public Methods
        #region Private Methods

        private void UpdateLicensingState(License license)
        {
            // A signed-in user decides the status ahead of the license: paid beats trial, and
            // anything else counts as expired.
            RalnoVan.Provisioning.Models.User user = licenseService.ItsUser;
            if (user != null)
            {
                if (licenseService.ItsUser.ItsPaidUserFlag)
                {
                    currentLicenseStatus = "Paid";
                }
                else if (licenseService.ItsUser.ItsInTrialFlag)
                {
                    currentLicenseStatus = "Trial";
                }
                else
                {
                    currentLicenseStatus = "Expired";
                }
            }
            else if (license != null)
            {
                // Used only when there is no user; license types not listed here, and a null
                // license with no user, leave the previous status in place.
                switch (license.ItsLicenseType)
                {
                    case License.LicenseTypeEnum.AutoDetect:
                    case License.LicenseTypeEnum.PermanentFull:
                    case License.LicenseTypeEnum.Standard:
                    case License.LicenseTypeEnum.UnlimitedAll:
                        currentLicenseStatus = "Paid";
                        break;

                    case License.LicenseTypeEnum.Trial:
                        currentLicenseStatus = "Trial";
                        break;

                    case License.LicenseTypeEnum.Expired:
                        currentLicenseStatus = "Expired";
                        break;
                }
            }
        }

        private void SubscribeToWebBrowserEvents()
        {
            ItsWebBrowser.DocumentCompleted += WebBrowser_DocumentCompleted;
            ItsWebBrowser.Navigating += WebBrowser_Navigating;
            
            // Each aggregator event updates one tag source and re-navigates the current page so
            // the new value reaches it.
            eventAggregatorValue.GetEvent<ColorSchemeChangedEvent>().Subscribe(UpdateWebBrowserDisplay);
            eventAggregatorValue.GetEvent<SessionMapChangedEvent>().Subscribe(UpdateLicensingTimingState);
            // Routes to the License overload, which refreshes the status and reloads the page.
            eventAggregatorValue.GetEvent<LicenseVerifiedEvent>().Subscribe(InitializeHtmlView);
        }

        private void InitializeHtmlView(License license)
        {
            UpdateLicensingState(license);

            // Reloads the current page with the refreshed license status; nothing happens before a
            // URL exists.
            if (ItsWebBrowser.Url != null)
            {
                useDefaultUrl = false;
                ItsWebBrowser.Navigate(TagUrlLater(ItsWebBrowser.Url.ToString()));
            }
        }

        private void UpdateLicensingTimingState(SessionStateContainer sessionStateInfo)
        {
            String oldSessionTimingState = currentTimingMode;
            // Live wins over playback; a start year after 1970 marks a recorded session, and
            // anything at or before 1970 counts as no session.
            if (sessionStateInfo.ItsActiveSession.ItsLiveFlag)
            {
                currentTimingMode = "Live";
            }
            else if (sessionStateInfo.ItsActiveSession.ItsStartTime.Year > 1970 )
            {
                currentTimingMode = "Playback";
            }
            else
            {
                currentTimingMode = "None";
            }

            // Reloads only when the mode actually changed, so repeated session map events with the
            // same mode cause no navigation.
            if (oldSessionTimingState != currentTimingMode && ItsWebBrowser.Url != null)
            {
                useDefaultUrl = false;
                ItsWebBrowser.Navigate(TagUrlLater(ItsWebBrowser.Url.ToString()));
            }
        }
        
        private void UpdateWebBrowserDisplay(EventArgs args)
        {
            UpdateWebBrowserDisplay();
        }
        
        private String TagUrl(String url)
        {
            int urlEndIndex = url.IndexOf('#');
            if (urlEndIndex == -1)
            {
                return String.Empty;
            }
            else
            {
                String file = url.Substring(urlEndIndex + 1);
                int backslashIndex = file.IndexOfAny(new char[] {'?', '&', '%', '#'});
                if (backslashIndex != -1)
                {
                    file = file.Substring(0, backslashIndex);
                }

                return String.Format("{0}file:///{1}", (file.Length > 0) ? "&" : String.Empty, file);
            }
        }

        private String TagUrlLater(String url)
        {
            String tag = StripParams(url);
            if (isEligibleForDisplay)
            {
                tag += "&isEligibleForDisplay=true";
            }

            // The timing mode is appended on both branches of this test.
            if (tag.Contains("isPaidUser"))
            {
                tag += "&currentTimingMode=" + currentTimingMode;
            }
            else
            {
                tag += "&currentTimingMode=" + currentTimingMode;
            }

            tag += "&currentLicenseStatus=" + currentLicenseStatus;
            tag += TagUrl(url);
            return tag;
        }

        /// <summary>
        /// The browser must exist before events are wired, and the license state is read before the
        /// first display update so the first tagged navigation carries it.
        /// </summary>
        private void InitializeHtmlView()
        {
            InitializeWebBrowser();
            ItsWebBrowser.AllowWebBrowserDrop = false;
            SubscribeToWebBrowserEvents();
            UpdateLicensingState(licenseService.ItsLicense);
            LinkHelper.ItsMedium = "Technology_Details";

            UpdateWebBrowserDisplay();
        }

        private void InitializeWebBrowser()
        {
            SuspendLayout();
            WebBrowser webBrowser = new WebBrowser();
            webBrowser.ScriptErrorsSuppressed = true;
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.IsWebBrowserContextMenuEnabled = true;
            webBrowser.Location = new Point(0, 0);
            webBrowser.MinimumSize = new Size(20, 20);
            webBrowser.Size = new Size(797, 370);
            webBrowser.TabIndex = 0;
            webBrowser.Url = new Uri(@"about:blank", UriKind.Absolute);
            // Hidden until a document outside /step_ finishes loading.
            webBrowser.Visible = false;
            ItsWebBrowser = webBrowser;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(ItsWebBrowser);
            Size = new Size(797, 370);
            ResumeLayout(false);

            tooLateTimer = new System.Timers.Timer();
            tooLateTimer.AutoReset = false;
            // Elapsed is marshalled onto the control's UI thread, so the handler may touch the
            // browser; AutoReset false makes it fire once per Start.
            tooLateTimer.SynchronizingObject = this;
            tooLateTimer.Elapsed += tooLateTimer_Elapsed;
            tooLateTimer.Interval = 1000;
        }

        private void UpdateWebBrowserDisplay()
        {
            BackColor = styleProvider.ItsDisplayColorScheme.ItsBackColor;
            // GetBrightness is HSL lightness from 0 to 1: white (1.0) sets the flag, while black
            // (0) or pure red (0.5) clears it.
            isEligibleForDisplay = (styleProvider.ItsDisplayColorScheme.ItsBackColor.GetBrightness() > .5f);

            if (ItsWebBrowser.Url != null)
            {
                useDefaultUrl = false;
                ItsWebBrowser.Navigate(TagUrlLater(ItsWebBrowser.Url.ToString()));
            }
        }

        private void tooLateTimer_Elapsed(Object _, ElapsedEventArgs __)
        {
            useDefaultUrl = false;
            // This load goes through WebBrowser_Navigating like any other.
            ItsWebBrowser.Navigate(ItsDefaultUrl);
            // From now on the null-conditional Start in DocumentCompleted does nothing.
            tooLateTimer = null;
        }

        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // Any exception here, such as a null e.Url, is logged as a warning by the catch
                // below.
                if (e.Url.AbsolutePath.StartsWith("/step_"))
                {
                    tooLateTimer?.Start();
                }
                else
                {
                    ItsWebBrowser.Visible = true;
                }
            }
            catch (Exception)
            {
                Trace.TraceWarning("Url property is null");
            }
        }

        private void WebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Schemes not listed here pass through uncancelled.
            switch (e.Url.Scheme)
            {
                case "http":
                    {
                        String requestedUrl = e.Url.ToString().Replace(@"https:///", @"http://");
                        String navigatingUrl = TagUrlLater(requestedUrl);
                        if (!StubFileExists(navigatingUrl))
                        {
                            e.Cancel = true;
                        }
                        else if (requestedUrl != navigatingUrl)
                        {
                            // Swaps an untagged or stale URL for its tagged form; the new load
                            // raises Navigating again and passes once tagging leaves it unchanged.
                            // The early return skips the flag assignment below.
                            e.Cancel = true;
                            ItsWebBrowser.Navigate(navigatingUrl);
                            return;
                        }

                        break;
                    }
                case "file":
                    {
                        // File links are not cancelled; GetFullPath normalizes the joined path
                        // before it is published on the aggregator.
                        String targetFile = String.Format("{0}{1}", ItsBaseUrl, e.Url.LocalPath);
                        targetFile = Path.GetFullPath(targetFile);

                        eventAggregatorValue.GetEvent<RecordingLinkClickedEvent>().Publish(targetFile);
                        break;
                    }
                case "mailto":
                case "ftp":
                    {
                        // Mail and FTP links never load inside the control; LinkHelper opens them
                        // instead.
                        e.Cancel = true;
                        LinkHelper.OpenLink(e.Url.ToString(), "Content_Area");
                        break;
                    }
            }

            this.useDefaultUrl = true;
        }
        /// <summary>
        /// Returns the text before the first '?', '&amp;', '%' or '#'; a string with none of them
        /// comes back whole, and an empty string gives an empty string.
        /// </summary>
        private String StripParams(string path)
        {
            char[] delimiter = { '?', '&', '%', '#' };
            var tokens = path.Split(delimiter);
            return tokens[0];
        }

        private bool StubFileExists(string navigatingUrl)
        {
            string file = navigatingUrl.Replace(@"http://block_desktop/FileStubs/", string.Empty);
            return File.Exists(StripParams(file));
        }

        private void UnsubscribeFromWebBrowserEvents()
        {
            // Detaches the browser handlers and the color scheme and session subscriptions made in
            // SubscribeToWebBrowserEvents.
            ItsWebBrowser.DocumentCompleted -= WebBrowser_DocumentCompleted;
            ItsWebBrowser.Navigating -= WebBrowser_Navigating;

            eventAggregatorValue.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(UpdateWebBrowserDisplay);
            eventAggregatorValue.GetEvent<SessionMapChangedEvent>().Unsubscribe(UpdateLicensingTimingState);
        }

        #endregion Private Methods
    }
}
