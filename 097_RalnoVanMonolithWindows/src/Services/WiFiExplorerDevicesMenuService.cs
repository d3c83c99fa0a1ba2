/*
 * Exported menu service that keeps a detect menu item and two flags, one for no adapters and one
 * for active scanning, alongside an event aggregator and scanner controller.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.WiFiAnalytics.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.Monolith.Windows.Services
{
	[Export]
	public class WiFiExplorerDevicesMenuService
    {
		#region Variables

		private MGMenuItem _detect;

		private bool _isCurrentlyNoNetworkAdaptersFound;
		private bool _isCurrentlyAnyScanning;

		/// <summary>
		/// Used to publish system events within the Pro application.
		/// </summary>
		private IEventAggregator _events;

		private IScannerController _scannerController;

		#endregion Variables
	}
}
