/*
 * Holds the startup state of the product bootstrapper, a disposable Bootstrapper: a lazily
 * imported analytics logger, an event aggregator, a SQLite connection with its sweep device store,
 * the data model, the user, a network connection service and a startup flag.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Provisioning.Models;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Monolith.Windows
{
	internal sealed class ProBootstrapper : Bootstrapper, IDisposable
	{
		/// <summary>
		/// Lazy defers building the logger until its Value is first read, so the import itself
		/// creates nothing.
		/// </summary>
		[Import]
		private Lazy<IUnilyticsLogger> _unilyticsLogger;

		private EventAggregator _eventAggregator;
		private readonly SqliteConnection _dbConnection;
		private readonly SweepDeviceSQLiteStore _sweepDeviceSQLiteStore;
		private readonly WsxDataModel _dataModel;
		private bool _disposed;
		private string _amplitudeUser;

		/// <summary>
		/// The application settings accessor handle.
		/// </summary>
		protected IAppSettingsAccessor appSettingsAccessor;

		protected string apiKey;

		private readonly User _user;
		private INetworkConnectionService _networkConnectionService;
		private bool _startupFlag;

		/// <summary>
		/// Gets the Amplitude API key.
		/// </summary>
		/// <value>The Amplitude API key.</value>
		protected string ItsAmplitudeApiKey { get; }
    }
}
