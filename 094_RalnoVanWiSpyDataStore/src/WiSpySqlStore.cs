/*
 * Declares a sealed store derived from SqlStoreBase that exposes loaded, live and current
 * data-path properties, an initialization flag and a public state-change event handler field. Each
 * instance keeps two string-to-long dictionaries, a signal-sample list and an event aggregator,
 * while two static fields are shared by all instances.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using RalnoVan.DataStoreConnection.SQLite;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Configuration;
using RalnoVan.Model.Events;
using RalnoVan.Model.Properties;
using RalnoVan.SweepDeviceBase;
using RalnoVan.WiSpy.Properties;

namespace RalnoVan.WiSpyDataStore
{
    public sealed class WiSpySqlStore : SqlStoreBase
    {
        /// <summary>
        /// Readonly fixes the list reference after construction; its items can still change.
        /// </summary>
        private readonly List<string> ItsFrequentlyReferencedChannelWidthUnitLabels;

        #region Public Interface

        public RalnoVan.Diagnostics.RegisteredEventHandler<DataStoreStateEventArgs> DataStoreStateChangeEvent;

        public override string ItsLoadedDataPath { get; set; }

        public override string ItsLiveDataPath { get; set; }

        /// <summary>
        /// Get-only, so it can be set only during construction.
        /// </summary>
        public override string ItsCurrentDataPath { get; }

        public override bool ItsDataStoreInitializedFlag { get; set; }

        private string _MicroMigrationLog = "";

        private IDictionary<string, long> _AmpsSweepColumns;
        private IDictionary<string, long> _WiFiSweepColumns;

        #endregion Public Interface

        #region Private Interface

        #region Private Columns

        /// <summary>
        /// Static, so every store instance reads and writes the same value.
        /// </summary>
        private static bool _IsUpgradeQueryAppendingAllowed;


        private static string _SqliteOperationId;

        #endregion Private Columns

        private List<SignalSample> _SignalSamples;

        private readonly IEventAggregator _EventAggregator;

        internal class SignalSample
        {
            private float _Value;
            private long _Ticks;
            private int _Index;
            private float _Weight;
        }

        internal sealed class SessionHolder
        {
            public SweepDeviceSessionInfo sessionInfo;
        }
        #endregion Private Interface
    }
}
