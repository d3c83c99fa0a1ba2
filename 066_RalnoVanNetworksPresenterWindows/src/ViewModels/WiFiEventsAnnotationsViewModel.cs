using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using SciChart.Charting.Model.ChartSeries;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// Event icon on the capture navigator's event graph: the Wi-Fi event it marks and the
    /// ESSIDs, BSSIDs and clients the event names, so a click can select them.
    /// </summary>
    public class WiFiEventsAnnotationsViewModel : TextAnnotationViewModel
    {
        public WiFiEvents ItsEvent { get; set; }

        public WiFiEventSeverity ItsSeverity { get; set; }

        public WiFiEventTypes ItsEventType { get; set; }

        public IList<IEssidDetails> ItsEssidList { get; set; }

        public IList<IBssidDetails> ItsBssidList { get; set; }

        public IList<IClientDetails> ItsClientList { get; set; }
    }
}
