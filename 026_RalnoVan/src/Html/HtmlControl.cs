using System;
using System.IO;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Html;

namespace RalnoVan.HTML
{
    /// <summary>
    /// The browser of the older HTML views (026 HtmlUnit): it shows a local page; a recording link (the showcase
    /// protocol, a file beside the page) is handed on through RecordingLinkClickedEvent, and a web link, when
    /// OpenWebLinks is set, opens in the system browser tagged with the analytics medium and source, as 039's
    /// ShowcaseController and LinkHelper treat the same links.
    /// </summary>
    public class HtmlControl : WebBrowser
    {
        public readonly RegisteredEventHandler<RecordingLinkEventArgs> RecordingLinkClickedEvent = new RegisteredEventHandler<RecordingLinkEventArgs>();

        public string AnalyticsMedium { get; set; }

        public string AnalyticsSource { get; set; }

        /// <summary>
        /// The page shown; recording links are files beside it.
        /// </summary>
        public string LocalFileName { get; set; }

        public bool OpenWebLinks { get; set; }

        protected override void OnNavigating(WebBrowserNavigatingEventArgs e)
        {
            base.OnNavigating(e);
            if (e.Url.Scheme == RalnoVan.Html.Resources.ShowcaseProtocol)
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(LocalFileName));
                RecordingLinkClickedEvent.Raise(this, new RecordingLinkEventArgs(Path.Combine(directory, e.Url.Host + e.Url.AbsolutePath)));
                e.Cancel = true;
            }
            else if (OpenWebLinks && (e.Url.Scheme == Uri.UriSchemeHttp || e.Url.Scheme == Uri.UriSchemeHttps))
            {
                LinkHelper.OpenLink(e.Url.ToString(), AnalyticsMedium, AnalyticsSource);
                e.Cancel = true;
            }
        }
    }
}
