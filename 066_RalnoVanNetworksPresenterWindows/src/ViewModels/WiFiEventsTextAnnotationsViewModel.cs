/*
 * A text annotation view model that also carries a Wi-Fi event value in ItsEvent; ClientWiFiEvents
 * aliases the WiFiEvents enum.
 */
using RalnoVan.WiFi.Core.Enums;
using ClientWiFiEvents = RalnoVan.WiFi.Core.Enums.WiFiEvents;
using SciChart.Charting.Model.ChartSeries;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    public class WiFiEventsTextAnnotationsViewModel : TextAnnotationViewModel
    {
        public ClientWiFiEvents ItsEvent { get; set; }

        private ClientWiFiEvents itsEvent;
    }
}
