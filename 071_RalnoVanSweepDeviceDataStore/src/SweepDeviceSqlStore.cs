/*
 * Holds state for a SQL-backed sweep device store: row-id lookups keyed by string for information
 * sources and networks, buffered reading samples, table names and data paths. ItsCurrentDataPath
 * resolves which path is active.
 */
using System.Collections.Generic;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.SweepDeviceBase.Models;

namespace RalnoVan.SweepDeviceDataStore;

public sealed partial class SweepDeviceSqlStore : SqlStoreBase
{
    public RegisteredEventHandler<DataStoreStateEventArgs> DataStoreStateChangeEvent;
    private readonly IEventAggregator _eventAggregator;

    /// <summary>
    /// These are static, so one value is shared by every store instance rather than held per
    /// instance.
    /// </summary>
    private static bool _createReadOnlyDatabase;
    private static string _pathForReadOnlyDatabase;

    private IDictionary<string, long> _rowIdForInformationSources;
    private IDictionary<string, long> _rowIdForNetworks;

    private List<ReadingSample> _sampleData;
    
    private readonly List<string> _databaseTables;

    private string _wiSpyFirmwareVersion;

    public override string ItsCurrentDataPath
    {
        // Prefers the live path and falls back to the loaded path only when the live path is null;
        // if both are null, the result is null.
        get { return ItsLiveDataPath ?? ItsLoadedDataPath; }
    }

    public override bool ItsDataStoreInitializedFlag { get; set; }

    public override string ItsLiveDataPath { get; set; }

    public override string ItsLoadedDataPath { get; set; }

    internal class ReadingSample
    {
        private float _amplitude;
        private long _timestamp;
        private int _index;
        private float _frequency;
    }

    internal sealed class SessionHolder
    {
        public SweepDeviceSessionInfo Session;
    }
}
