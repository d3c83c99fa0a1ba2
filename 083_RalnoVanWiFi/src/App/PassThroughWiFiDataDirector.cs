/*
 * Fields of a MEF-exported director that implements IWiFiDataDirector and IDisposable. It holds an
 * event aggregator, a subscription token, a store time span and a settings accessor, and it names
 * two settings keys for a store time span and an application time span.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.App
{
	[Export(typeof (PassThroughWiFiDataDirector))]
	public partial class PassThroughWiFiDataDirector : IWiFiDataDirector, IDisposable
	{
		public const string AP_STORE_TIMESPAN_MS_SETTINGS_KEY = "apStoreTimeSpanMS";
		public const string APPLICATION_TIMESPAN_SECONDS = "applicationTimeSpanSeconds";

		private readonly IEventAggregator ItsEventAggregator;
		private SubscriptionToken ItsSubscriptionToken;
		private TimeSpan ItsApStoreTimeSpan;
		private readonly IAppSettingsAccessor ItsAppSettingsAccessor;
	}
}
