using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Winssider
{
	public abstract partial class ModuleDefinition
	{
		/// <summary>
		/// Called by the module initializer once the imports are satisfied: the licence is
		/// verified first, and the UI is composed and scanning started only for a verified licence.
		/// </summary>
		public void Initialize()
		{
			_licenseService.Verify();

			if (_licenseService.IsLicenseVerified)
			{
				ComposeUI();
				StartScanning(_eventAggregator, _dataEmitter);
			}
		}

		/// <summary>
		/// As the Mac modules start: choosing another network adapter restarts the scan with it (on the
		/// UI thread), then the adapters are listed.
		/// </summary>
		internal static void StartScanning(IEventAggregator eventAggregator, IWiFiDataEmitter dataEmitter)
		{
			eventAggregator.GetEvent<NetworkAdapterSelectedEvent>().Subscribe(na => dataEmitter.RescanWithNetworkAdapter(na), ThreadOption.UIThread, true);
			dataEmitter.StartAdapterScan();
		}
	}
}
