/*
 * Base for module definitions that the container composes. Importing the menu, data-provider,
 * analytics and pass-through services makes the container build them, even though this class never
 * calls them. Once the imports are filled, the license is verified, a network-adapter selection is
 * made to trigger a rescan on the UI thread, and then the adapter scan starts. Because the
 * subscription exists before scanning begins, later adapter selections rescan with the chosen
 * adapter.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Inssider.Mac.Services
{
	public abstract class BaseModuleDefinition : IPartImportsSatisfiedNotification
	{
		[Import]
		InssiderMenuService _menuService;

		[Import]
		IWiFiDataEmitter _wifiDataEmitter;
		
		[Import]
		protected IEventAggregator _eventAggregator;

		[Import]
		IAccessPointStore _apStore;

		[Import]
		NetworkDataProvider _networkDataProvider;

		[Import]
		FiltersAnalyticsService _FilterAnalyticsService;

		[Import]
		NetworksAnalyticsService _networksAnalyticsService;

		[Import]
		NetworkAdaptersAnalyticsService _networkAdaptersAnalyticsService;

		[Import]
		PassThroughWiFiDataDirector _passThroughWifiDataDirector;

		[Import]
		MacLicenseService _licenseService;

		public virtual void OnImportsSatisfied()
		{
			_licenseService.Verify ();

			_eventAggregator.GetEvent<NetworkAdapterSelectedEvent> ().Subscribe (na => _wifiDataEmitter.RescanWithNetworkAdapter (na), ThreadOption.UIThread);

			_wifiDataEmitter.StartAdapterScan();
		}
	}
}
