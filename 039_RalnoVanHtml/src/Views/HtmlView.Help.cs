using System;
using RalnoVan.Chrome;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;

namespace RalnoVan.Html.Views
{
    /// <summary>
    /// What the Learn tab (026 LearnTabController) sets on the view: the help folder, its start page,
    /// the browser's context menu, and a background that follows the colour scheme. The licence
    /// service is taken as its caller hands it; tagging page addresses with the licence state (the
    /// 026 copy of this view, Duplicates.props) is not done here.
    /// </summary>
    public partial class HtmlView
    {
        private readonly StyleProvider itsStyleProvider;

        public HtmlView(IEventAggregator eventAggregator, StyleProvider styleProvider, IChanalyzerAuthenticationService licenseService)
            : this()
        {
            itsStyleProvider = styleProvider;
            BackColor = styleProvider.ItsDisplayColorScheme.ItsBackColor;
            eventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(OnColorSchemeChanged);
        }

        public string ItsBaseUrl { get; set; }

        public string ItsDefaultUrl { get; set; }

        public bool ItsContextMenuEnabledFlag
        {
            set { WebBrowser.IsWebBrowserContextMenuEnabled = value; }
        }

        private void OnColorSchemeChanged(EventArgs e)
        {
            BackColor = itsStyleProvider.ItsDisplayColorScheme.ItsBackColor;
        }
    }
}
