using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.App
{
	public partial class PassThroughWiFiDataDirector
	{
		/// <summary>
		/// Subscribes to the scanner's readings at once; the store's time span is read from the
		/// settings (milliseconds), 0 leaving the store's own default.
		/// </summary>
		[ImportingConstructor]
		public PassThroughWiFiDataDirector(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
		{
			this.ItsEventAggregator = eventAggregator;
			this.ItsAppSettingsAccessor = appSettingsAccessor;
			this.ItsApStoreTimeSpan = TimeSpan.FromMilliseconds(Math.Max(0, this.ItsAppSettingsAccessor.ReadDefaultSetting<int>(AP_STORE_TIMESPAN_MS_SETTINGS_KEY)));
			this.ItsSubscriptionToken = this.ItsEventAggregator.GetEvent<RawNetworkDataAvailableEvent>().Subscribe(this.OnRawNetworkDataAvailable, true);
		}

		/// <summary>
		/// Every scan goes to the store unchanged, stamped with the time it arrived, and to export.
		/// </summary>
		private void OnRawNetworkDataAvailable(List<IRawNetworkData> networks)
		{
			this.SendDataToApStore(new ApStoreEventArgs(networks, this.ItsApStoreTimeSpan, false, DateTime.Now));
			this.ExportRawNetworkData(networks);
		}

		public void SendDataToApStore(ApStoreEventArgs args)
		{
			this.ItsEventAggregator.GetEvent<RawNetworkDataForApStoreEvent>().Publish(args);
		}

		public void ExportRawNetworkData(List<IRawNetworkData> args)
		{
			this.ItsEventAggregator.GetEvent<RawNetworkDataForExportEvent>().Publish(args);
		}

		public void Dispose()
		{
			this.ItsEventAggregator.GetEvent<RawNetworkDataAvailableEvent>().Unsubscribe(this.ItsSubscriptionToken);
		}
	}
}
