/*
 * Keeps per-position statistics over the sweeps in a data window and publishes them as density,
 * trace and config definitions for one sweep-device session. Event-aggregator subscriptions made
 * in the constructor drive all work on background tasks. Session swaps, session-map changes and
 * whole-window changes rebuild every tally from the window's data. Added and removed sweeps adjust
 * the tallies incrementally. Both paths run under one lock and end in UpdateData, which derives
 * maximums, averages and the published definitions before NewDensityDataEvent is raised.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiSpy.Models;
using SweepData = RalnoVan.WiSpy.Models.SweepData;
using Ninject;
using RalnoVan.Model.TimeWindow;
using DataWindowAlteredEventArgs = RalnoVan.Model.Events.DataWindowAlteredEventArgs;
using RalnoVan.View.DataContext;

namespace RalnoVan.Controller
{
    public partial class SweepDeviceDensityDataProcessor : IDisposable
    {
        #region Private Fields
        readonly IEventAggregator ItsEventAggregator;
        /// <summary>
        /// Total number of readings tallied at each position, including RSSI 0, recomputed by
        /// UpdateMaximums and used as the divisor in UpdateAverages.
        /// </summary>
        int[] ItsRssiCount;
        /// <summary>
        /// These four tokens are kept so that Dispose can unsubscribe each handler that
        /// DataWindowChangedTokenSubscribe registered.
        /// </summary>
        RalnoVan.Infrastructure.Events.SubscriptionToken SessionMapChangedToken;
        RalnoVan.Infrastructure.Events.SubscriptionToken ItsDataWindowChangedToken;

        SubscriptionToken ActiveSessionSwappedToken;
        RalnoVan.Infrastructure.Events.SubscriptionToken ItsSweepDataAlteredEventToken;

        /// <summary>
        /// Selects whether ItsSweepDeviceSessionInfo reads the model's active or inactive session,
        /// so every tally and event filter follows this flag.
        /// </summary>
        bool itsActiveFlag;
        /// <summary>
        /// Running sums per reading position, with ratp power and raw RSSI respectively; adds
        /// increase them and removals decrease them.
        /// </summary>
        double[] itsAggregatedPower;
        int[] itsAggregatedRssi;
        float[] itsAveragePowerInRssi;
        float[] itsAverageRssi;
        ConfigDataDefinition itsConfigDataDefinition;
        int[] itsCurrentRssi;
        /// <summary>
        /// Serialises RebuildModel and TallyDataAddedAndRemoved, which both run on thread-pool
        /// tasks and mutate the same arrays.
        /// </summary>
        readonly object tallyOperationLockObject = new object();
        IDataModel itsDataModel;

        DensityMapDefinition itsDensityMapDefinition;
        DensityTraceDefinition itsDensityTraceDefinition;
        /// <summary>
        /// Only sweeps of this type are tallied or removed; the rest are dropped by
        /// FilterSweepsByType.
        /// </summary>
        DataElementType itsExpectedSweepType = DataElementType.Spectrum;
        int[] itsMaxRssi;
        int itsMaxRssiEver;
        /// <summary>
        /// Indexed [position, rssi]; each cell counts how many tallied readings at that position
        /// had that RSSI.
        /// </summary>
        int[,] itsRawDensityMap;
        /// <summary>
        /// Per position, the count of readings with RSSI above zero; readings of 0 are left out of
        /// this count.
        /// </summary>
        int[] itsSweepCountList;
        #endregion Private Fields

        #region Constructors and Destructors
        /// <summary>
        /// Subscriptions start here, but the tally arrays stay null until a rebuild runs
        /// InitializeState, so earlier added-data events are ignored by AddSweepsToModel's null
        /// check.
        /// </summary>
        public SweepDeviceDensityDataProcessor(IEventAggregator eventAggregator,
            [Named("Sweep")] IDataModel dataModel)
        {
            ItsEventAggregator = eventAggregator;
            ItsDataModel = dataModel;
            Initialize();
        }
        #endregion Constructors and Destructors

        #region Public Properties

        public bool ItsActiveFlag { get => itsActiveFlag; set => itsActiveFlag = value; }
        private double[] ItsAggregatedPower { get => itsAggregatedPower; set => itsAggregatedPower = value; }
        private int[] ItsAggregatedRssi { get => itsAggregatedRssi; set => itsAggregatedRssi = value; }
        private float[] ItsAveragePowerInRssi { get => itsAveragePowerInRssi; set => itsAveragePowerInRssi = value; }
        private float[] ItsAverageRssi { get => itsAverageRssi; set => itsAverageRssi = value; }
        private ConfigDataDefinition ItsConfigDataDefinition { get => itsConfigDataDefinition; set => itsConfigDataDefinition = value; }
        private int[] ItsCurrentRssi { get => itsCurrentRssi; set => itsCurrentRssi = value; }
        public IDataModel ItsDataModel { get => itsDataModel; set => itsDataModel = value; }

        protected DensityMapDefinition ItsDensityMapDefinition { get => itsDensityMapDefinition; set => itsDensityMapDefinition = value; }
        private DensityTraceDefinition ItsDensityTraceDefinition { get => itsDensityTraceDefinition; set => itsDensityTraceDefinition = value; }
        public DataElementType ItsExpectedSweepType { get => itsExpectedSweepType; set => itsExpectedSweepType = value; }

        /// <summary>
        /// Evaluates to 0 when no session is available, which gives zero-length arrays in
        /// InitializeState.
        /// </summary>
        protected int ItsMaxReadingsPerSweep => ItsSweepDeviceSessionInfo?.ItsReadingsPerSweep ?? 0;
        protected int[] ItsMaxRssi { get => itsMaxRssi; set => itsMaxRssi = value; }
        protected int ItsMaxRssiEver { get => itsMaxRssiEver; set => itsMaxRssiEver = value; }
        /// <summary>
        /// Adds one so the density map's second dimension can index every RSSI from 0 to ItsMaxRssi
        /// inclusive; for example, a max of 100 gives 101 columns.
        /// </summary>
        protected int ItsMaxRssiValue => ItsSweepDeviceSessionInfo != null ? ItsSweepDeviceSessionInfo.ItsMaxRssi + 1 : 0;
        private int[,] ItsRawDensityMap { get => itsRawDensityMap; set => itsRawDensityMap = value; }
        public int[] ItsSweepCountList { get => itsSweepCountList; set => itsSweepCountList = value; }
        protected SweepDeviceSessionInfo ItsSweepDeviceSessionInfo =>
            ItsActiveFlag ? (SweepDeviceSessionInfo)ItsDataModel.ItsActiveSession : (SweepDeviceSessionInfo)ItsDataModel.ItsInactiveSession;
        #endregion Public Properties
        #region Public Methods and Operators

        /// <summary>
        /// Removes all four event subscriptions; the tally arrays are not touched.
        /// </summary>
        public void Dispose() => DataWindowChangedTokenUnsubscribe();
        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Reverses one reading's contribution from AddSweepsToModel at the given position; callers
        /// invoke it in parallel over distinct indices.
        /// </summary>
        void AdjustRawDensityMapForRemovedSweep(SweepDataElement sweepData, int index)
        {
            try
            {
                var rssi = ((SweepData)sweepData)[index];
                // The guard keeps a cell from going negative if a removal arrives for a reading
                // that was never counted.
                if (ItsRawDensityMap[index, rssi] > 0)
                {
                    ItsRawDensityMap[index, rssi]--;
                }

                // This mirrors the add path, which only counts readings with RSSI above zero.
                if (rssi > 0)
                {
                    ItsSweepCountList[index]--;
                }

                ItsAggregatedPower[index] -= ItsSweepDeviceSessionInfo.ItsRssiToPowerLookupTable[rssi];
                ItsAggregatedRssi[index] -= rssi;
            }

            catch (IndexOutOfRangeException e)
            {
                // An RSSI outside the map or lookup table, or a null array or session, ends
                // processing of this reading only; the exception is traced and the other positions
                // continue.
                Trace.TraceWarning(e.ToString());
            }
            catch (NullReferenceException e)
            {
                Trace.TraceWarning(e.ToString());
            }
        }

        void HandleAddedData(DataWindowDataEventArgs<IDataElement> dataWindowDataEventArgs)
        {
            if (dataWindowDataEventArgs.AddedData == null)
            {
                return;
            }

            // The cast and ToList happen before AddSweepsToModel. Added sweeps always update
            // ItsCurrentRssi because head is true.
            AddSweepsToModel(dataWindowDataEventArgs.AddedData.Cast<SweepDataElement>().ToList(), true);
        }

        /// <summary>
        /// Folds sweeps into the tallies. Sweeps are taken one at a time, and each sweep's
        /// positions are processed in parallel, with every index writing only its own row and
        /// elements.
        /// </summary>
        protected virtual void AddSweepsToModel(IEnumerable<SweepDataElement> sweeps, bool head)
        {
            // The lookup table is read once here and reused for every reading; the RSSI value
            // indexes it directly.
            var ratp = ItsSweepDeviceSessionInfo.ItsRssiToPowerLookupTable;
            // The filter result is an IEnumerable<SweepDataElement> for non-null input. For null
            // input it returns List<IDataElement>, so the as-cast yields null and the method
            // returns early.
            sweeps = FilterSweepsByType(sweeps, ItsExpectedSweepType) as IEnumerable<SweepDataElement>;

            if (sweeps == null)
            {
                return;
            }

            // MaxDegreeOfParallelism of 1 keeps sweeps in sequence, so the last sweep enumerated
            // sets ItsCurrentRssi.
            System.Threading.Tasks.Parallel.ForEach(sweeps, new ParallelOptions { MaxDegreeOfParallelism = 1 }, sweepData =>
            {
                try
                {
                    if (ItsRawDensityMap == null)
                    {
                        return;
                    }

                    // Only sweeps whose payload length equals the map's position count are
                    // tallied; a sweep of any other length is skipped silently.
                    if (((SweepData)sweepData).ItsPayloadCount == ItsRawDensityMap.GetLength(0))
                    {
                        System.Threading.Tasks.Parallel.For
                        (0, ((SweepData)sweepData).ItsPayloadCount, index =>
                        {
                            try
                            {
                                var rssi = ((SweepData)sweepData)[index];
                                // The RSSI is used unchecked as a column index; a value above
                                // ItsMaxRssi throws and is traced by the handler below.
                                ItsRawDensityMap[index, rssi]++;
                                ItsAggregatedPower[index] += ratp[rssi];
                                ItsAggregatedRssi[index] += rssi;

                                if (rssi > 0)
                                {
                                    ItsSweepCountList[index]++;
                                }

                                // With head true, each processed sweep overwrites the current
                                // trace, so the final value is the most recent reading per
                                // position.
                                if (head == true)
                                {
                                    ItsCurrentRssi[index] = rssi;
                                }
                            }

                            catch (IndexOutOfRangeException e)
                            {
                                Trace.TraceWarning(e.ToString());
                            }
                            catch (NullReferenceException e)
                            {
                                Trace.TraceWarning(e.ToString());
                            }
                        }
                        );
                    }
                }

                catch (IndexOutOfRangeException e)
                {
                    Trace.TraceWarning(e.ToString());
                }
                catch (NullReferenceException e)
                {
                    Trace.TraceWarning(e.ToString());
                }
            }
); 
        }

        /// <summary>
        /// Responds to a whole-window change by rebuilding on a background task, so the publishing
        /// thread is not blocked by the full re-tally.
        /// </summary>
        void DataWindowAltered(DataWindowAlteredEventArgs dataWindowAlteredEventArgs)
        {
            // only for our session
            if (!dataWindowAlteredEventArgs.ItsSessionInfo.Equals(ItsSweepDeviceSessionInfo))
            {
                return;
            }

            // The events this class subscribes to never start the tallying inline; it always runs
            // on a task.
            Task.Factory.StartNew(new System.Action(RebuildModelAndBroadcastNewData));
        }

        /// <summary>
        /// The rebuild must finish before broadcasting, because the definitions are replaced inside
        /// RebuildModel.
        /// </summary>
        void RebuildModelAndBroadcastNewData()
        {
            RebuildModel();
            BroadcastNewData();
        }

        /// <summary>
        /// Published outside the lock, and the definitions reference the live tally arrays, which
        /// later tallies keep changing in place until the next InitializeState allocates new ones.
        /// </summary>
        void BroadcastNewData()
        {
            try
            {
                // Subscribers receive the current definitions plus the highest RSSI with any
                // count; an ObjectDisposedException during publish is swallowed.
                ItsEventAggregator.GetEvent<NewDensityDataEvent>()
                    .Publish(new NewDensityDataEventArgs(ItsDensityMapDefinition, ItsConfigDataDefinition,
                                                        ItsDensityTraceDefinition, ItsMaxRssiEver));
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Session equality filters out alterations belonging to other sessions before any work is
        /// queued.
        /// </summary>
        void DataWindowSweepDataAltered(DataWindowDataEventArgs<IDataElement> dataWindowDataEventArgs)
        {
            // only for our session
            if (!dataWindowDataEventArgs.ItsSessionInfo.Equals(ItsSweepDeviceSessionInfo))
            {
                return;
            }

            // add and remove data
            Task.Factory.StartNew(new Action(delegate
            {
                // Tally then broadcast on the same task, so subscribers see state that includes
                // this change.
                TallyDataAddedAndRemoved(dataWindowDataEventArgs);
                BroadcastNewData();
            }));
        }
        private void Initialize()
        {
            // All four subscriptions are made at construction; there is no separate start step.
            DataWindowChangedTokenSubscribe();
        }

        /// <summary>
        /// A session-map change rebuilds everything, because the chosen session and its array sizes
        /// may differ.
        /// </summary>
        protected virtual void DataModel_SessionMapChangedEvent(SessionStateContainer sessionStateContainer)
        {
            Task.Factory.StartNew(RebuildModelAndBroadcastNewData);
        }

        /// <summary>
        /// The swapped session argument is ignored; ItsSweepDeviceSessionInfo re-reads the model at
        /// rebuild time.
        /// </summary>
        void ActiveSessionSwappedHandler(SessionStateContainer ignored)
        {
            Task.Factory.StartNew(new System.Action(RebuildModelAndBroadcastNewData));
        }

        void TallyDataAddedAndRemoved(DataWindowDataEventArgs<IDataElement> dataWindowDataEventArgs)
        {
            // The properties that are updated by the tally functions are not thread safe.
            // Only one must run at a time.
            lock (tallyOperationLockObject)
            {
                // Removals are applied before additions, and UpdateData then derives maximums and
                // averages from the combined result.
                HandleExpiredDataRemoval(dataWindowDataEventArgs);
                HandleAddedData(dataWindowDataEventArgs);
                UpdateData();
            }
        }

        void DataWindowChangedTokenSubscribe()
        {
            ActiveSessionSwappedToken = ItsEventAggregator.GetEvent<ActiveSessionSwappedEvent>().Subscribe(ActiveSessionSwappedHandler);

            // The extra true argument is passed to Subscribe for these two window events only.
            ItsSweepDataAlteredEventToken = ItsEventAggregator.GetEvent<SweepDataAlteredEvent>().Subscribe(DataWindowSweepDataAltered, true);

            ItsDataWindowChangedToken = ItsEventAggregator.GetEvent<DataWindowAlteredEvent>().Subscribe(DataWindowAltered, true);
            SessionMapChangedToken = ItsEventAggregator.GetEvent<SessionMapChangedEvent>().Subscribe(DataModel_SessionMapChangedEvent);
        }

        /// <summary>
        /// Each unsubscribe uses the token stored at subscription; the order does not matter here.
        /// </summary>
        void DataWindowChangedTokenUnsubscribe()
        {
            ItsEventAggregator.GetEvent<DataWindowAlteredEvent>().Unsubscribe(ItsDataWindowChangedToken);
            ItsEventAggregator.GetEvent<SweepDataAlteredEvent>().Unsubscribe(ItsSweepDataAlteredEventToken);
            ItsEventAggregator.GetEvent<SessionMapChangedEvent>().Unsubscribe(SessionMapChangedToken);
            ItsEventAggregator.GetEvent<ActiveSessionSwappedEvent>().Unsubscribe(ActiveSessionSwappedToken);
        }

        /// <summary>
        /// A null RemovedData means nothing expired, so the tallies are left unchanged.
        /// </summary>
        void HandleExpiredDataRemoval(DataWindowDataEventArgs<IDataElement> dataWindowDataEventArgs)
        {
            if (dataWindowDataEventArgs.RemovedData == null)
            {
                return;
            }

            RemoveSweepsFromModel(dataWindowDataEventArgs.RemovedData.Cast<SweepDataElement>());
        }

        /// <summary>
        /// Sizes every per-position array from the session: rows come from readings per sweep and
        /// map columns from ItsMaxRssiValue. It also resets the maximum ever seen, so RebuildModel
        /// starts from zero.
        /// </summary>
        protected virtual void InitializeState()
        {
            ItsSweepCountList = new int[ItsMaxReadingsPerSweep];
            ItsAggregatedPower = new double[ItsMaxReadingsPerSweep];
            ItsAggregatedRssi = new int[ItsMaxReadingsPerSweep];
            ItsAverageRssi = new float[ItsMaxReadingsPerSweep];
            ItsMaxRssi = new int[ItsMaxReadingsPerSweep];
            ItsCurrentRssi = new int[ItsMaxReadingsPerSweep];
            // ItsRssiCount is assigned directly to its field here, since it has no property.
            ItsRawDensityMap = new int[ItsMaxReadingsPerSweep, ItsMaxRssiValue];
            ItsRssiCount = new int[ItsMaxReadingsPerSweep];
            ItsAveragePowerInRssi = new float[ItsMaxReadingsPerSweep];
            ItsMaxRssiEver = 0;
        }

        /// <summary>
        /// Creates a new DensityMapDefinition from the current tallies.
        /// </summary>
        protected virtual void PrepareDensityData()
        {
            // The raw density and utilization maps are the same array instance, so both show
            // identical counts.
            ItsDensityMapDefinition = new DensityMapDefinition
            {
                ItsSweepCountList = ItsSweepCountList,
                ItsRawDensityMap = ItsRawDensityMap,
                ItsRawUtilizationMap = ItsRawDensityMap
            };
        }

        void UpdateData()
        {
            // UpdateMaximums must run first because it fills ItsRssiCount, the divisor
            // UpdateAverages relies on.
            UpdateMaximums();
            UpdateAverages();
            PrepareDensityData();
            PrepareDensityTraceData();
        }

        /// <summary>
        /// Full rebuild: fresh arrays, config taken from the session, all window sweeps re-tallied,
        /// then derived data. The lock keeps incremental tallies from interleaving with it.
        /// </summary>
        protected void RebuildModel()
        {
            lock (tallyOperationLockObject)
            {
                InitializeState();
                PrepareDataConfig();
                TallySweeps();
                UpdateData();
            }
        }

        void PrepareDataConfig()
        {
            // The noise floor in dBm is the amp lookup entry at the session's expected noise-floor
            // RSSI index.
            ItsConfigDataDefinition = new ConfigDataDefinition(ItsSweepDeviceSessionInfo)
            {
                ItsDeviceModelReadingsPerSweep = ItsSweepDeviceSessionInfo.ItsReadingsPerSweep,
                ItsDeviceModelNoiseFloorRssi = ItsSweepDeviceSessionInfo.ItsExpectedNoiseFloorRssi,
                ItsDeviceModelMaxRssi = ItsSweepDeviceSessionInfo.ItsMaxRssi,
                ItsDeviceModelMaxFrequencyMhz = ItsSweepDeviceSessionInfo.ItsMaxFrequencyMhz,
                ItsDeviceModelMinFrequencyMhz = ItsSweepDeviceSessionInfo.ItsMinFrequencyMhz,
                ItsDeviceModelRssiToAmpLookupTable = ItsSweepDeviceSessionInfo.ItsRssiToAmpLookupTable,
                ItsIsLiveData = ItsSweepDeviceSessionInfo.ItsLiveFlag,
                ItsNoiseFloorDbm = ItsSweepDeviceSessionInfo.ItsRssiToAmpLookupTable[ItsSweepDeviceSessionInfo.ItsExpectedNoiseFloorRssi]
            };
        }

        /// <summary>
        /// Creates a new DensityTraceDefinition from the current tallies.
        /// </summary>
        void PrepareDensityTraceData() =>
            ItsDensityTraceDefinition =
                new DensityTraceDefinition
                {
                    ItsCurrentRssiPerStep = ItsCurrentRssi,
                    ItsAveragePowerInRssiPerStep = ItsAveragePowerInRssi,
                    ItsMaxRssiPerStep = ItsMaxRssi,
                    ItsAverageRssiPerStep = ItsAverageRssi
                };

        /// <summary>
        /// Adjusts the number of times sweeps with a given RSSI value appear in a given position.
        /// </summary>
        /// Parameter: sweeps (collection of sweeps to tabulate across
        protected virtual void RemoveSweepsFromModel(IEnumerable<SweepDataElement> sweeps)
        {
            // A null input returns here; FilterSweepsByType would turn it into a
            // List<IDataElement>, and the as-cast below would then be null.
            if (sweeps == null)
            {
                return;
            }

            sweeps = FilterSweepsByType(sweeps, ItsExpectedSweepType) as IEnumerable<SweepDataElement>;

            if (sweeps == null)
            {
                return;
            }

            // This uses the same sequencing as AddSweepsToModel: one sweep at a time, with
            // positions in parallel.
            System.Threading.Tasks.Parallel.ForEach
            (sweeps, new ParallelOptions { MaxDegreeOfParallelism = 1 }, sweepData =>
            {
                try
                {
                    // There is no null check on the map here, so a null map throws
                    // NullReferenceException, which is caught and traced below.
                    if (((SweepData)sweepData).ItsPayloadCount == ItsRawDensityMap.GetLength(0))
                    {
                        System.Threading.Tasks.Parallel.For(0, ((SweepData)sweepData).ItsPayloadCount, index => AdjustRawDensityMapForRemovedSweep(sweepData, index)); 
                    }
                }
                catch (IndexOutOfRangeException e)
                {
                    Trace.TraceWarning(e.ToString());
                }
                catch (NullReferenceException e)
                {
                    Trace.TraceWarning(e.ToString());
                }
            }
);
        }

        /// <summary>
        /// Returns a lazy query, so the type test runs only when the caller enumerates the result.
        /// Null input yields an empty list.
        /// </summary>
        protected IEnumerable<IDataElement> FilterSweepsByType(IEnumerable<IDataElement> dataElements, DataElementType type)
        {
            if (dataElements == null)
            {
                return new List<IDataElement>();
            }

            // The projection types the sequence as SweepDataElement, which is what lets callers'
            // as-casts to IEnumerable<SweepDataElement> succeed.
            var results = dataElements.Select(x => x as SweepDataElement).Where(x => x.ItsType == type);
            return results;
        }


        /// <summary>
        /// Adjusts the number of times sweeps with a given RSSI value appear in a given position.
        /// </summary>
        protected virtual void TallySweeps()
        {
            // Reads the whole current window for this session; this is the source for a full
            // rebuild.
            var sweeps = DataWindowProvider
                .ItsDataWindow.GetClonedData(ItsSweepDeviceSessionInfo);
            var filteredSweeps = FilterSweepsByType(sweeps, ItsExpectedSweepType)
                .Cast<SweepDataElement>();
            var filteredSweepsList = filteredSweeps.ToList();
            // An empty window adds nothing, leaving the freshly zeroed arrays from InitializeState
            // as the published state.
            if (filteredSweepsList.Count() > 0)
            {
                AddSweepsToModel(filteredSweepsList, true);
            }
        }

        /// <summary>
        /// Performs averaging calculations on each new sweep magnitude
        /// </summary>
        protected virtual void UpdateAverages()
        {
            // BinarySearch below assumes this power table is sorted ascending.
            var ratp = ItsSweepDeviceSessionInfo.ItsRssiToPowerLookupTable;
            // parallelize & protect from indexing exceptions
            System.Threading.Tasks.Parallel.For
            (0, ItsRssiCount.Length, index =>
            {
                try
                {
                    // Positions with no readings are skipped and keep their previous averages;
                    // after InitializeState those are zero.
                    if (ItsRssiCount[index] != 0)
                    {
                        // determine the average power-in-rssi
                        var value = ((ItsAggregatedPower[index] / ItsRssiCount[index]));
                        // Mean power is mapped back to an RSSI index. An exact hit returns its
                        // index, and a miss returns the complement of the insertion point. For
                        // example, with table {1,2,4,8}, value 3 gives 2, and value 10 gives 4,
                        // one past the last index.
                        var location = Array.BinarySearch(ratp, value);
                        ItsAveragePowerInRssi[index] = (location >= 0) ? location : ~location;

                        // determine the average rssi
                        ItsAverageRssi[index] = (float)ItsAggregatedRssi[index]
                                              / (float)ItsRssiCount[index];
                    }
                }

                catch (IndexOutOfRangeException e)
                {
                    Trace.TraceWarning(e.ToString());
                }
            }
);
        }

        /// <summary>
        /// Performs mathematical max calculations on each new sweep magnitude
        /// </summary>
        protected virtual void UpdateMaximums()
        {
            // A null map means no rebuild has run yet, so there is nothing to derive.
            if (ItsRawDensityMap == null)
            {
                return;
            }

            var position = ItsRawDensityMap.GetLength(0);
            var rssiCount = ItsRawDensityMap.GetLength(1);

            System.Threading.Tasks.Parallel.For
            (0, position, index =>
            {
                try
                {
                    // Despite its name, this accumulates the total count across all RSSI columns
                    // of the row, not a maximum.
                    var rssiWithMaximumDensity = 0;

                    // Scanning RSSI upward means the last non-zero column assigned to ItsMaxRssi
                    // is the highest RSSI seen. For example, counts {0:2, 7:3} give a total of 5
                    // and a max of 7. A row with no counts keeps its old maximum.
                    for (var rssi = 0; rssi < rssiCount; rssi++)
                    {
                        var density = ItsRawDensityMap[index, rssi];
                        if (density != 0)
                        {
                            // ItsMaxRssiEver only grows between rebuilds; removing sweeps never
                            // lowers it.
                            if (rssi > ItsMaxRssiEver)
                            {
                                ItsMaxRssiEver = rssi;
                            }

                            rssiWithMaximumDensity += density;

                            // determine maximum rssi by position
                            ItsMaxRssi[index] = rssi;
                        }
                    }
                    // This stores the total for the position, which UpdateAverages divides the
                    // aggregated sums by.
                    ItsRssiCount[index] = rssiWithMaximumDensity;
                }

                catch (IndexOutOfRangeException e)
                {
                    Trace.TraceWarning(e.ToString());
                }
                catch (NullReferenceException e)
                {
                    Trace.TraceWarning(e.ToString());
                }
            }
);
        }
        #endregion Methods
    }
}
