/*
 * Turns spectrum sweeps entering and leaving a data window into per-step RSSI statistics: an
 * occurrence count per step and RSSI bin, running power and RSSI sums, and per-step maximum and
 * average. DensityDataProcessor subscribes to the window's events in its constructor. For its own
 * session, each sweep change subtracts the removed sweeps, adds the new ones and re-analyzes under
 * a lock. A window change rebuilds everything from a copy of the window. Either path then raises
 * NewDensityDataEvent with the resulting map, trace and config definitions. Dispose removes both
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;
using RalnoVan.View.DataContext;
using RalnoVan.WiSpy;

namespace RalnoVan.DataProcessor
{
    /// <summary>
    /// Carries the processor's current definitions and its highest RSSI bin seen to subscribers;
    /// the map and trace definitions wrap the processor's own arrays, so their contents change
    /// under later updates.
    /// </summary>
    public class NewDensityDataEventArgs : EventArgs
    {
        private ConfigDataDefinition itsConfigDataDefinition;
        private DensityMapDefinition itsDensityMapDefinition;
        private int itsMaxRssiEver;
        private DensityTraceDefinition itsDensityTraceDefinition;

        public NewDensityDataEventArgs(DensityMapDefinition densityMapDefinition,
            ConfigDataDefinition configDataDefinition, DensityTraceDefinition densityTraceDefinition, int maxRssiEver)
        {
            ItsDensityMapDefinition = densityMapDefinition;
            ItsConfigDataDefinition = configDataDefinition;
            ItsDensityTraceDefinition = densityTraceDefinition;
            ItsMaxRssiEver = maxRssiEver;
        }

        public ConfigDataDefinition ItsConfigDataDefinition
        {
            get { return itsConfigDataDefinition; }
            set { itsConfigDataDefinition = value; }
        }

        /// <summary>
        /// Only the constructor sets the map definition, while the other three properties stay
        /// writable by any holder of the arguments.
        /// </summary>
        public DensityMapDefinition ItsDensityMapDefinition
        {
            get { return itsDensityMapDefinition; }
            private set { itsDensityMapDefinition = value; }
        }

        public int ItsMaxRssiEver
        {
            get { return itsMaxRssiEver; }
            set { itsMaxRssiEver = value; }
        }

        public DensityTraceDefinition ItsDensityTraceDefinition
        {
            get { return itsDensityTraceDefinition; }
            set { itsDensityTraceDefinition = value; }
        }
    }

    public class DensityDataProcessor : IDisposable
    {
        private const int itsRssiDynamicRange = 265;
        /// <summary>
        /// Arrays are sized for at most 4096 readings per sweep and 256 RSSI bins; a step or RSSI
        /// outside these bounds throws IndexOutOfRangeException in the loops, which is logged
        /// rather than rethrown.
        /// </summary>
        private const int itsMaxReadingsPerSweep = 4096;
        private const int itsAmpDynamicRange = 256;
        /// <summary>
        /// Highest RSSI bin that AnalyzeMax has found with a nonzero count; between rebuilds it
        /// only rises, and it is the top of the band UpdateDensityMaps normalizes.
        /// </summary>
        private int itsMaxValueEverSeen;

        /// <summary>
        /// Per-step running sums over every sweep in the window, one in linear power taken from the
        /// session's RSSI-to-power table and one in raw RSSI; AnalyzeAverage divides both by the
        /// sweep count.
        /// </summary>
        private double[] itsAccumulatedRssiInPower;
        private int[] itsAccumulatedRssiInRssi;


        private float[] itsAveragePowerInRssiPerStep;
        private float[] itsAverageRssiPerStep;
        private ConfigDataDefinition itsConfigDataDefinition;
        private float[] itsCurrentPower;
        private int[] itsCurrentRssiPerStep;

        private DataStore itsDataStore;
        private DataWindow itsDataWindow;
        private DensityMapDefinition itsDensityMapDefinition;
        private DensityTraceDefinition itsDensityTraceDefinition;

        private Logger itsLogger;
        private int[] itsMaxRssiPerStep;

        public RegisteredEventHandler<NewDensityDataEventArgs> NewDensityDataEvent = 
            new RegisteredEventHandler<NewDensityDataEventArgs>();

        /// <summary>
        /// Lowest RSSI bin with a nonzero count, the bottom of the normalized band; it is 0 after
        /// construction, is set to 256 by each rebuild, and AnalyzeMax only lowers it.
        /// </summary>
        private int itsZeroLevel;
        /// <summary>
        /// Same shape as ItsDensityMap, holding each count divided by the window's sweep count, so
        /// a cell is the fraction of sweeps that had that RSSI at that step.
        /// </summary>
        private float[,] itsAmpDensityMap;
        private int[,] itsDensityMap;
        /// <summary>
        /// Serializes Update and RebuildDensityData so the two event handlers never change the
        /// arrays at the same time.
        /// </summary>
        private object myNewDataLock;
        private float[] myNoiseCurrent;

        /// <summary>
        /// Subscribes to the window at once, so Dispose must be called to stop this instance
        /// receiving events.
        /// </summary>
        public DensityDataProcessor(DataStore dataStore, DataWindow dataWindow)
        {
            ItsDataStore = dataStore;
            ItsDataWindow = dataWindow;
            Initialize();
        }

        private double[] ItsAccumulatedRssiInPower
        {
            get { return itsAccumulatedRssiInPower; }
            set { itsAccumulatedRssiInPower = value; }
        }

        private int[] ItsAccumulatedRssiInRssi
        {
            get { return itsAccumulatedRssiInRssi; }
            set { itsAccumulatedRssiInRssi = value; }
        }

        private float[] ItsAveragePowerInRssiPerStep
        {
            get { return itsAveragePowerInRssiPerStep; }
            set { itsAveragePowerInRssiPerStep = value; }
        }

        private float[] ItsAverageRssiPerStep
        {
            get { return itsAverageRssiPerStep; }
            set { itsAverageRssiPerStep = value; }
        }

        private ConfigDataDefinition ItsConfigDataDefinition
        {
            get { return itsConfigDataDefinition; }
            set { itsConfigDataDefinition = value; }
        }

        private float[] ItsCurrentPower
        {
            get { return itsCurrentPower; }
            set { itsCurrentPower = value; }
        }

        private int[] ItsCurrentRssiPerStep
        {
            get { return itsCurrentRssiPerStep; }
            set { itsCurrentRssiPerStep = value; }
        }

        private int ItsDynamicRange
        {
            get { return itsRssiDynamicRange; }
        }

        private DataStore ItsDataStore
        {
            get { return itsDataStore; }
            set { itsDataStore = value; }
        }

        private DataWindow ItsDataWindow
        {
            get { return itsDataWindow; }
            set { itsDataWindow = value; }
        }

        private DensityMapDefinition ItsDensityMapDefinition
        {
            get { return itsDensityMapDefinition; }
            set { itsDensityMapDefinition = value; }
        }

        private DensityTraceDefinition ItsDensityTraceDefinition
        {
            get { return itsDensityTraceDefinition; }
            set { itsDensityTraceDefinition = value; }
        }

        private Logger ItsLogger
        {
            get { return itsLogger; }
            set { itsLogger = value; }
        }

        private int ItsMaxReadingsPerSweep
        {
            get { return itsMaxReadingsPerSweep; }
        }

        private int[] ItsMaxRssiPerStep
        {
            get { return itsMaxRssiPerStep; }
            set { itsMaxRssiPerStep = value; }
        }

        private int ItsMaxValueEverSeen
        {
            get { return itsMaxValueEverSeen; }
            set { itsMaxValueEverSeen = value; }
        }

        private int ItsRssiToAmpLookUpTableSize
        {
            get { return itsAmpDynamicRange; }
        }

        private int ItsZeroLevel
        {
            get { return itsZeroLevel; }
            set { itsZeroLevel = value; }
        }

        private float[,] ItsAmpDensityMap
        {
            get { return itsAmpDensityMap; }
            set { itsAmpDensityMap = value; }
        }

        private int[,] ItsDensityMap
        {
            get { return itsDensityMap; }
            set { itsDensityMap = value; }
        }

        private object MyNewDataLock
        {
            get { return myNewDataLock; }
            set { myNewDataLock = value; }
        }

        private float[] MyNoiseCurrent
        {
            get { return myNoiseCurrent; }
            set { myNoiseCurrent = value; }
        }

        #region Disposal

        public void Dispose()
        {
            Unregister();
        }

        #endregion

        private void AddNewData(Model.TimeWindow.DataWindowDataEventArgs<SweepData> data)
        {
            var collection = data.AddedData;
            if (collection != null)
            {
                // Marks the added sweeps as current, so the trace shows the last reading of the
                // newest sweep at each step.
                AddNewData(data.AddedData, true);
            }
        }

        /// <summary>
        /// For each reading at step j it bumps the count in bin [j, rssi] and adds the reading to
        /// both running sums; with the flag set, the last sweep in the list overwrites the current
        /// RSSI per step. A reading of 40 at step 3 adds one to cell [3, 40], the table's power
        /// value for 40 to the power sum, and 40 to the RSSI sum.
        /// </summary>
        private void AddNewData(List<SweepData> data, bool addToITsZeroLevel)
        {
            var rssiConversionFactors = ItsDataStore.ItsSessionInfo.ItsRssiToPowerLookupTable;

            try
            {
                foreach (var sweep in data)
                {
                    for (var j = 0; j < sweep.Count; j++)
                    {
                        var currentRssi = sweep[j];
                        ItsDensityMap[j, currentRssi]++;
                        ItsAccumulatedRssiInPower[j] += rssiConversionFactors[currentRssi];
                        ItsAccumulatedRssiInRssi[j] += currentRssi;
                        if (addToITsZeroLevel)
                        {
                            ItsCurrentRssiPerStep[j] = currentRssi;
                        }
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // A failing reading ends the batch there; the readings added before it stay
                // counted.
                ItsLogger.Warn(e.ToString());
            }
            catch (NullReferenceException e)
            {
                ItsLogger.Warn(e.ToString());
            }
        }

        /// <summary>
        /// Only a change to this processor's session triggers the full rebuild; the event is raised
        /// after the lock is released.
        /// </summary>
        private void OnDataWindowAltered(object o, DataWindowAlteredEventArgs e)
        {
            if (e.ItsSessionTag == ItsDataStore.ItsSessionTag)
            {
                lock (MyNewDataLock)
                {
                    RebuildDensityData();
                }
                NewDensityDataEvent.Raise(this,
                    new NewDensityDataEventArgs(ItsDensityMapDefinition, ItsConfigDataDefinition,
                        ItsDensityTraceDefinition, ItsMaxValueEverSeen));
            }
        }

        private void OnWispyDataAddedOrRemovedFromDataWindow(object sender,
            Model.TimeWindow.DataWindowDataEventArgs<SweepData> dataWindowDataEventArgs)
        {
            if (dataWindowDataEventArgs.ItsSessionTag == ItsDataStore.ItsSessionTag)
            {
                lock (MyNewDataLock)
                {
                    Update(dataWindowDataEventArgs);
                }
                // The config definition is built lazily on the first sweep event, and after that
                // only a rebuild refreshes it.
                if (ItsConfigDataDefinition == null)
                {
                    UpdateConfigDataDefinition();
                }

                NewDensityDataEvent.Raise(this,
                    new NewDensityDataEventArgs(ItsDensityMapDefinition, ItsConfigDataDefinition,
                        ItsDensityTraceDefinition, ItsMaxValueEverSeen));
            }
        }

        private void RegisterForWispyDataAddedOrRemovedFromDataWindowEvents()
        {
            ItsDataWindow.WispyDataAlteredEvent.ItsEvent += OnWispyDataAddedOrRemovedFromDataWindow;
            ItsDataWindow.DataWindowAlteredEvent.ItsEvent += OnDataWindowAltered;
        }

        /// <summary>
        /// Analyze divides by the window's sweep count, so the sums must already include both
        /// removals and additions before it runs.
        /// </summary>
        private void Update(Model.TimeWindow.DataWindowDataEventArgs<SweepData> data)
        {
            Subtract(data);
            AddNewData(data);
            Analyze();
        }

        /// <summary>
        /// The lock, logger and arrays are created before subscribing because both handlers use
        /// them as soon as an event arrives.
        /// </summary>
        private void Initialize()
        {
            MyNewDataLock = new object();
            ItsLogger = new Logger(this);
            SetUpArrays();
            RegisterForWispyDataAddedOrRemovedFromDataWindowEvents();
        }

        /// <summary>
        /// The arrays are allocated once at full size and reused; rebuilds clear them instead of
        /// reallocating, and each session's readings-per-sweep limits the steps the loops touch.
        /// </summary>
        private void SetUpArrays()
        {
            ItsDensityMap = new int[itsMaxReadingsPerSweep, ItsRssiToAmpLookUpTableSize];
            ItsAmpDensityMap = new float[itsMaxReadingsPerSweep, ItsRssiToAmpLookUpTableSize];

            ItsAveragePowerInRssiPerStep = new float[itsMaxReadingsPerSweep];
            ItsAccumulatedRssiInPower = new double[itsMaxReadingsPerSweep];
            ItsAccumulatedRssiInRssi = new int[itsMaxReadingsPerSweep];
            ItsAverageRssiPerStep = new float[itsMaxReadingsPerSweep];

            ItsMaxRssiPerStep = new int[itsMaxReadingsPerSweep];
            ItsCurrentRssiPerStep = new int[itsMaxReadingsPerSweep];
            MyNoiseCurrent = new float[itsMaxReadingsPerSweep];
            ItsDensityMap = new int[itsMaxReadingsPerSweep, ItsRssiToAmpLookUpTableSize];

            ItsCurrentPower = new float[itsMaxReadingsPerSweep];
        }

        /// <summary>
        /// Only RSSI bins from ItsZeroLevel to ItsMaxValueEverSeen inclusive are recomputed; cells
        /// outside that band keep their last values. With 10 sweeps in the window and cell [5, 40]
        /// counted 3 times, the normalized cell becomes 0.3. After a rebuild of an empty window the
        /// band runs from 256 to 0, so no cell is touched.
        /// </summary>
        private void UpdateDensityMaps()
        {
            var numScans = ItsDataWindow.ItsSweepCount;

            try
            {
                for (var j = ItsZeroLevel; j <= ItsMaxValueEverSeen; j++)
                {
                    for (var i = 0; i < ItsDensityMap.GetLength(0); i++)
                    {
                        if (ItsDensityMap[i, j] > 0 && numScans > 0)
                        {
                            ItsAmpDensityMap[i, j] = (float) ItsDensityMap[i, j]/numScans;
                        }
                        else
                        {
                            ItsAmpDensityMap[i, j] = 0;
                        }
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                ItsLogger.Warn(e.ToString());
            }
            catch (NullReferenceException e)
            {
                ItsLogger.Warn(e.ToString());
            }

            UpdateDensityMapDefinition();
            UpdateDensityTraceDefinition();
        }

        /// <summary>
        /// Copies device and session settings from the session info into a fresh definition that is
        /// handed out with every event.
        /// </summary>
        private void UpdateConfigDataDefinition()
        {
            var configDataDefinition = new ConfigDataDefinition();
            configDataDefinition.ItsDeviceModelReadingsPerSweep = ItsDataStore.ItsSessionInfo.ItsReadingsPerSweep;
            configDataDefinition.ItsDeviceModelNoiseFloorRssi = ItsDataStore.ItsSessionInfo.ItsExpectedNoiseFloorRssi;
            configDataDefinition.ItsDeviceModelMaxRssi = ItsDataStore.ItsSessionInfo.ItsMaxRssi;
            configDataDefinition.ItsDeviceModelMaxFrequencyMhz = ItsDataStore.ItsSessionInfo.ItsMaxFrequencyMhz;
            configDataDefinition.ItsDeviceModelMinFrequencyMhz = ItsDataStore.ItsSessionInfo.ItsMinFrequencyMhz;
            configDataDefinition.ItsDeviceModelRssiToAmpLookupTable = ItsDataStore.ItsSessionInfo.ItsRssiToAmpLookupTable;
            configDataDefinition.ItsIsLiveData = ItsDataStore.ItsSessionInfo.ItsIsLiveFlag;
            // Reads the noise floor in dBm from the RSSI-to-amplitude table at the expected
            // noise-floor RSSI, which must be a valid index into that table.
            configDataDefinition.ItsNoiseFloorDbm = ItsDataStore.ItsSessionInfo.ItsRssiToAmpLookupTable[ItsDataStore.ItsSessionInfo.ItsExpectedNoiseFloorRssi];
            ItsConfigDataDefinition = configDataDefinition;
        }

        /// <summary>
        /// The definition holds references to the live arrays, not copies, so later updates are
        /// visible through definitions handed out earlier.
        /// </summary>
        private void UpdateDensityMapDefinition()
        {
            var densityMapDefinition = new DensityMapDefinition();
            densityMapDefinition.ItsNormalizedDensityMap = ItsAmpDensityMap;
            densityMapDefinition.ItsRawDensityMap = ItsDensityMap;
            ItsDensityMapDefinition = densityMapDefinition;
        }

        private void UpdateDensityTraceDefinition()
        {
            var densityTraceDefinition = new DensityTraceDefinition();
            densityTraceDefinition.ItsCurrentRssiPerStep = ItsCurrentRssiPerStep;
            densityTraceDefinition.ItsAveragePowerInRssiPerStep = ItsAveragePowerInRssiPerStep;
            densityTraceDefinition.ItsMaxRssiPerStep = ItsMaxRssiPerStep;
            densityTraceDefinition.ItsAverageRssiPerStep = ItsAverageRssiPerStep;
            ItsDensityTraceDefinition = densityTraceDefinition;
        }

        /// <summary>
        /// AnalyzeMax runs first because it moves ItsZeroLevel and ItsMaxValueEverSeen, which set
        /// the band UpdateDensityMaps normalizes.
        /// </summary>
        private void Analyze()
        {
            AnalyzeMax();
            AnalyzeAverage();
            UpdateDensityMaps();
        }

        /// <summary>
        /// The config is refreshed and all state is cleared before the window's sweeps are
        /// re-added, so the rebuilt counts describe exactly the window's current contents.
        /// </summary>
        private void RebuildDensityData()
        {
            UpdateConfigDataDefinition();
            ClearExistingDensityData();
            AddExistingData();
            Analyze();
        }

        private void Subtract(Model.TimeWindow.DataWindowDataEventArgs<SweepData> data)
        {
            var removedData = data.RemovedData;
            if (removedData != null)
            {
                SubtractOldData(data.RemovedData);
            }
        }

        /// <summary>
        /// This is the reverse of AddNewData for sweeps that left the window, but it does not touch
        /// the current RSSI per step.
        /// </summary>
        private void SubtractOldData(List<SweepData> lostData)
        {
            if (lostData == null)
            {
                return;
            }
            var rssiConversionFactors = ItsDataStore.ItsSessionInfo.ItsRssiToPowerLookupTable;

            try
            {
                foreach (var sweep in lostData)
                {
                    for (var j = 0; j < sweep.Count; j++)
                    {
                        var currentRssi = sweep[j];
                        // A count never goes below zero, while both sums are always reduced by the
                        // reading.
                        if (ItsDensityMap[j, currentRssi] > 0)
                        {
                            ItsDensityMap[j, currentRssi]--;
                        }
                        ItsAccumulatedRssiInPower[j] -= rssiConversionFactors[currentRssi];
                        ItsAccumulatedRssiInRssi[j] -= currentRssi;
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                ItsLogger.Warn(e.ToString());
            }
        }

        private void ClearExistingDensityData()
        {
            // Array.Clear treats a two-dimensional array as flat, so the product of both
            // dimensions covers every cell.
            System.Array.Clear(ItsAmpDensityMap, 0, itsMaxReadingsPerSweep*ItsRssiToAmpLookUpTableSize);
            System.Array.Clear(ItsDensityMap, 0, itsMaxReadingsPerSweep*ItsRssiToAmpLookUpTableSize);
            System.Array.Clear(ItsAveragePowerInRssiPerStep, 0, itsMaxReadingsPerSweep);

            System.Array.Clear(ItsAccumulatedRssiInPower, 0, itsMaxReadingsPerSweep);
            System.Array.Clear(ItsAverageRssiPerStep, 0, itsMaxReadingsPerSweep);

            System.Array.Clear(ItsAccumulatedRssiInRssi, 0, itsMaxReadingsPerSweep);
            System.Array.Clear(ItsMaxRssiPerStep, 0, itsMaxReadingsPerSweep);
            System.Array.Clear(ItsCurrentPower, 0, itsMaxReadingsPerSweep);
            System.Array.Clear(MyNoiseCurrent, 0, itsMaxReadingsPerSweep);
            System.Array.Clear(ItsCurrentRssiPerStep, 0, itsMaxReadingsPerSweep);
            ItsMaxValueEverSeen = 0;
            // Zero level starts above every bin and the maximum at zero, so the next AnalyzeMax
            // pulls both to the bins actually present.
            ItsZeroLevel = ItsRssiToAmpLookUpTableSize;
        }

        private void AddExistingData()
        {
            // Works on a copy of the window's sweep list, so the rebuild reads a fixed set of
            // sweeps.
            var sweepCollection = ItsDataWindow.GetSweepCollectionClone();
            var count = sweepCollection.Count;
            if (count > 0)
            {
                AddNewData(sweepCollection, true);
            }
        }

        private void Unregister()
        {
            ItsDataWindow.WispyDataAlteredEvent.ItsEvent -= OnWispyDataAddedOrRemovedFromDataWindow;
            ItsDataWindow.DataWindowAlteredEvent.ItsEvent -= OnDataWindowAltered;
        }

        /// <summary>
        /// Averages in linear power and converts back to an RSSI bin with the power table.
        /// BinarySearch needs that table sorted ascending: an exact match returns its index, and
        /// otherwise the complement gives the first entry above the average. An average between
        /// entries 40 and 41 yields ~41, so the step gets 41. The plain RSSI average is the sum
        /// over the count, so 120 over 3 sweeps gives 40.0. With no sweeps, both averages keep
        /// their earlier values.
        /// </summary>
        private void AnalyzeAverage()
        {
            var rssiToPowerConversionTable = ItsDataStore.ItsSessionInfo.ItsRssiToPowerLookupTable;
            try
            {
                var dataWindowSweepCount = ItsDataWindow.ItsSweepCount;
                if (dataWindowSweepCount != 0)
                {
                    for (var i = 0; i < ItsDataStore.ItsSessionInfo.ItsReadingsPerSweep; i++)
                    {
                        var averagePowerInMilliWatts = ItsAccumulatedRssiInPower[i]/dataWindowSweepCount;
                        var index = System.Array.BinarySearch(rssiToPowerConversionTable, averagePowerInMilliWatts);

                        ItsAveragePowerInRssiPerStep[i] = (index >= 0) ? index : ~index;
                        ItsAverageRssiPerStep[i] = (float) ItsAccumulatedRssiInRssi[i]/dataWindowSweepCount;
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                ItsLogger.Warn(e.ToString());
            }
        }

        /// <summary>
        /// For each step, the upward scan finds the lowest nonzero bin and can only lower
        /// ItsZeroLevel. The downward scan stops above ItsZeroLevel and records the highest nonzero
        /// bin as that step's maximum, which can raise ItsMaxValueEverSeen. A step with no count
        /// above the zero level keeps its earlier maximum.
        /// </summary>
        private void AnalyzeMax()
        {
            try
            {
                var totalSweeps = ItsDataWindow.ItsSweepCount;
                if (totalSweeps != 0)
                {
                    for (var i = 0; i < ItsDataStore.ItsSessionInfo.ItsReadingsPerSweep; i++)
                    {
                        for (var j = 0; j < ItsDensityMap.GetLength(1); j++)
                        {
                            if (ItsDensityMap[i, j] <= 0)
                            {
                                continue;
                            }

                            if(j < ItsZeroLevel)
                            {
                                ItsZeroLevel = j;
                            }
                            break;
                        }
                        for (var j = ItsDensityMap.GetLength(1) - 1; j > ItsZeroLevel; j--)
                        {
                            if (ItsDensityMap[i, j] <= 0)
                            {
                                continue;
                            }

                           ItsMaxRssiPerStep[i] = j;
                            if (j > ItsMaxValueEverSeen)
                            {
                                ItsMaxValueEverSeen = j;
                            }
                            break;
                        }
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                ItsLogger.Warn(e.ToString());
            }
        }
    }
}
