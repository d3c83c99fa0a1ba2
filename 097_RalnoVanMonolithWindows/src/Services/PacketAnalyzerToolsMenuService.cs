/*
 * Menu service exported to MEF that pairs three analyzer menu items with their launch services. It
 * also holds the pcap writer, the scanning state and the event aggregator, and keeps in _anyOpen
 * whether any analyzer counts as open.
 */
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.MenuManager.Items;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using System.ComponentModel.Composition;

namespace RalnoVan.Monolith.Windows.Services
{
	//Open and Close packet analyzer programs
	[Export]
	public class PacketAnalyzerToolsMenuService
    {
        private MGMenuItem _eyePa;
		private MGMenuItem _wireshark;
		private MGMenuItem _omnipeek; 

		private readonly IEventAggregator _eventAggregator;

        private readonly ILaunchEyePaService _launchEyePaService;

		private readonly ILaunchWiresharkService _launchWiresharkService;

		private readonly ILaunchOmnipeekService _launchOmnipeekService;

		private readonly IPcapWriterService _pcapWriterService;

		private readonly ScanningStateModel _scanningStateModel;

        private bool _anyOpen;
    }
}
