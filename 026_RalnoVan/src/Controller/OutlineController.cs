/*
 * Builds one outline point per frequency bin, marking the upper edge of recent signal density
 * above the expected noise floor. Active-session sweeps arrive through DataWindowAlteredEvent,
 * which reloads the newest sweeps up to the cap from the data window, and through
 * SweepDataAlteredEvent, which appends. They are held in a size-capped list guarded by
 * _densityTableLock. Once at least 80 sweeps are held, CalculateOutlines counts how often each
 * RSSI value occurs at each bin, scans each bin's column for its edge and smooths the result
 * across neighbouring bins. TurnOn must come first, because it picks up the sticky data model and
 * subscribes.
 */
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Interfaces;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiSpy.Models;
using SweepData = RalnoVan.WiSpy.Models.SweepData;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RalnoVan.Controller
{
    public class OutlineController : IDisposable, ISweepDeviceComponent, IOutlineController
    {
        protected IDataModel ItsDataModel { get; set; }
        private readonly object _densityTableLock = new object();
        /// <summary>
        /// Uses the same minimum of 80 sweeps that HasValidSession checks before it builds a table.
        /// </summary>
        public bool ItsHasEnoughDataFlag { get { return ItsOutlineSweepData.Count >= 80; } }
        public List<Int32> ItsOutlineInflectionLine
        {
            get { return _outlineInflectionLine; }
            private set { _outlineInflectionLine = value; }
        }

        protected SizeCappedList<IDataElement> ItsOutlineSweepData
        {
            get { return _outlineSweepData; }
            set { _outlineSweepData = value; }
        }

        private readonly IStickyEventAggregator _eventAggregator;
        private SubscriptionToken _newAggregatedSweepDataEventSubscriptionToken;
        private SubscriptionToken _dataWindowAlteredEventSubscriptionToken;
        protected Double[] _aggregatePower;
        protected List<float> _averagePowerLine;
        /// <summary>
        /// Indexed as [frequency bin, RSSI value]; each cell counts the sweeps that read that RSSI
        /// at that bin.
        /// </summary>
        protected Int32[,] _normalizedDensityTable;
        protected Double[] _rssiToPowerLookupTable;
        private List<Int32> _outlineInflectionLine;
        private SizeCappedList<IDataElement> _outlineSweepData;

        public OutlineController(IStickyEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            Initialize();
        }

        public void Dispose()
        {
            UnhookEvents();
        }

        private void Initialize()
        {
            // With an empty 0x0 table, ProcessOutlineInflectionLinePosition returns at once for
            // every bin until CalculateOutlines builds a real table.
            _normalizedDensityTable = new Int32[0, 0];
            // Keeps at most 320 sweeps; the same cap sets how many sweeps are requested when
            // reloading from the data window.
            _outlineSweepData = new SizeCappedList<IDataElement>(320);
            ItsOutlineInflectionLine = new List<int>();
        }

        public void Reconfigure()
        {
            lock (_densityTableLock)
            {
                ItsOutlineSweepData.Clear();
            }
        }

        private bool HasValidSession()
        {
            // The line is cleared even when the method returns false, so a failed check leaves an
            // empty outline rather than a stale one.
            ItsOutlineInflectionLine.Clear();
            SweepDeviceSessionInfo session = ItsDataModel.ItsActiveSession as SweepDeviceSessionInfo;
            if (session == null)
            {
                Trace.TraceWarning("session info is null");
                return false;
            }
            if (ItsOutlineSweepData.Count < 80)
                return false;

            // The RSSI dimension is ItsMaxRssi + 1 so that index ItsMaxRssi, which the downward
            // scan reads first, is in range; each new array starts with every count at zero.
            _normalizedDensityTable = new Int32[session.ItsReadingsPerSweep, session.ItsMaxRssi + 1];
            return true;
        }

        private void ProcessOutlineInflectionLinePosition(int x)
        {
            // Bins past the table width add no point, so the line can come out shorter than the
            // payload.
            if (x >= _normalizedDensityTable.GetLength(0))
                return;
            try
            {
                SweepDeviceSessionInfo session = ItsDataModel.ItsActiveSession as SweepDeviceSessionInfo;

                if (session == null)
                {
                    Trace.TraceWarning("session info is null");
                    return;
                }

                int lowerBounds = session.ItsExpectedNoiseFloorRssi;
                int upperBounds = session.ItsMaxRssi;
                int noiseFloor = 0;
                int maxBins = 0;
                int maxPos = lowerBounds;
                int binsBelowMax = 0;

                // This pass climbs from the expected noise floor while counts do not fall, leaving
                // noiseFloor at the count of the first local peak; for example, counts 3,7,9,4
                // give 9.
                for (int y = lowerBounds; y < upperBounds; y++)
                {
                    if (_normalizedDensityTable[x, y] < noiseFloor)
                        break;
                    noiseFloor = _normalizedDensityTable[x, y];
                }

                // This pass descends from ItsMaxRssi and moves maxPos to each count at least as
                // high as the best so far, with ties going to the lower RSSI; every other bin adds
                // to binsBelowMax. It stops once more than 12 bins have fallen short and the best
                // count reaches 9% of noiseFloor, so with a noiseFloor of 100 the best must be at
                // least 9.
                for (int y = upperBounds; y > lowerBounds; y--)
                {
                    if (_normalizedDensityTable[x, y] >= maxBins)
                    {
                        maxBins = _normalizedDensityTable[x, y];
                        maxPos = y;
                    }
                    else
                    {
                        binsBelowMax++;
                    }

                    if (binsBelowMax > 12 && maxBins >= noiseFloor * 0.09f)
                        break;
                }

                // Stored as an offset above the expected noise floor; for example, maxPos 60 with
                // a floor of 20 gives 40.
                ItsOutlineInflectionLine.Add(maxPos - lowerBounds);
            }
            catch (IndexOutOfRangeException e)
            {
                // An index outside the table is logged and this bin adds no point, so the line
                // loses one entry.
                Trace.TraceWarning(e.Message);
            }
        }

        private void CreateRollingAverageAsDataPerFrequency()
        {
            ItsOutlineInflectionLine.Clear();
            CalculateBinOccurences();
            SmoothFinalMaxBinsAcrossFrequency();
        }

        private void SmoothFinalMaxBinsAcrossFrequency()
        {
            // Lines of four or fewer points are left unsmoothed.
            int x_max = ItsOutlineInflectionLine.Count - 1;
            if (x_max <= 3)
                return;

            // Endpoints stay as they are, and each interior point becomes the rounded mean of
            // itself and its two neighbours. Smoothing runs in place from left to right, so the
            // left neighbour is already smoothed; for example, 3,7,9 give round(19/3) = 6.
            for (int x = 1; x <= x_max - 1; x++)
            {
                int y_i_1 = x == 1 ? ItsOutlineInflectionLine[0] : ItsOutlineInflectionLine[x - 1];
                int y_i = ItsOutlineInflectionLine[x];
                int y_i1 = ItsOutlineInflectionLine[x + 1];
                ItsOutlineInflectionLine[x] = (int)Math.Round((y_i_1 + y_i + y_i1) / 3f);
            }
        }

        private void CollapseBindingsToOneDataPerFrequency(RalnoVan.Model.Events.DataWindowAlteredEventArgs e)
        {
            IEnumerable<IDataElement> newSweeps;
            lock (_densityTableLock)
            {
                // Reconfigure takes the same lock again, which Monitor allows on the owning
                // thread, and empties the list before the reload.
                Reconfigure();

                // Takes the newest sweeps up to the cap, then reverses them back into oldest-first
                // order.
                newSweeps =
                    DataWindowProvider.ItsDataWindow.GetClonedData(ItsDataModel.ItsActiveSession).OrderByDescending(x => x.MyTimestamp).Take(ItsOutlineSweepData.ItsSizeCap).Reverse();

                ItsOutlineSweepData.AddRange(newSweeps);
            }
        }

        private void CollapseBindingsToOneDataPerFrequency(DataWindowDataEventArgs<IDataElement> e)
        {
            // Sweeps for any session other than the active one are ignored.
            if (!e.ItsSessionInfo.Equals(ItsDataModel.ItsActiveSession))
                return;

            lock (_densityTableLock)
            {
                ItsOutlineSweepData.AddRange(e.AddedData);
            }
        }

        #region IDisposable Implementation

        private void Hook()
        {
            _dataWindowAlteredEventSubscriptionToken =
                _eventAggregator.GetEvent<DataWindowAlteredEvent>().Subscribe(CollapseBindingsToOneDataPerFrequency, true);
            // PublisherThread runs the append on the thread that raised the event, so it depends
            // on the lock to avoid clashing with CalculateOutlines.
            _newAggregatedSweepDataEventSubscriptionToken =
                _eventAggregator.GetEvent<SweepDataAlteredEvent>().Subscribe(CollapseBindingsToOneDataPerFrequency, ThreadOption.PublisherThread, true);

            // This subscription is made by method reference, so UnhookEvents also removes it by
            // method reference rather than by token.
            _eventAggregator.GetEvent<DataModelProviderEvent>().Subscribe(DataModelChangedEvent);
        }

        private void DataModelChangedEvent(DataModelProviderEventArgs e)
        {
            ItsDataModel = e.ItsDataModel;
            // A new data model resets the table, the sweep list and the outline line.
            Initialize();
        }

        private void CalculateBinOccurences()
        {
            // The newest sweep's payload count sets how many bins are scanned.
            int payLoadCount = ((SweepData)(ItsOutlineSweepData.Last())).ItsPayloadCount;
            for (int i = 0; i < payLoadCount; i++)
            {    
                ProcessOutlineInflectionLinePosition(i);
            }
        }

        protected void UnhookEvents()
        {
            _eventAggregator.GetEvent<DataWindowAlteredEvent>().Unsubscribe(_dataWindowAlteredEventSubscriptionToken);
            _eventAggregator.GetEvent<SweepDataAlteredEvent>().Unsubscribe(_newAggregatedSweepDataEventSubscriptionToken);
            _eventAggregator.GetEvent<DataModelProviderEvent>().Unsubscribe(DataModelChangedEvent);
        }
        #endregion IDisposable Implementation

        #region ISweepDeviceComponent Implementation

        public void TurnOn()
        {
            // The sticky event replays the last published data model, so a controller turned on
            // after that event still receives it.
            var lastDataModelProviderEvent = _eventAggregator.GetStickyEvent<DataModelProviderEventArgs>();
            if (lastDataModelProviderEvent != null)
            {
                ItsDataModel = lastDataModelProviderEvent.ItsDataModel;
                Initialize();
            }

            Hook();
        }

        public void TurnOff()
        {
            UnhookEvents();
        }

        #endregion ISweepDeviceComponent Implementation

        public void CalculateOutlines()
        {
            // Requires an active session and at least 80 buffered sweeps; passing the check also
            // allocates a fresh zeroed table.
            if (!HasValidSession())
                return;

            lock (_densityTableLock)
            {
                foreach (SweepData sweepData in ItsOutlineSweepData.Cast<SweepDataElement>())
                {
                    // Sweeps whose payload count differs from the table width are skipped and add
                    // nothing to the counts.
                    if (sweepData.ItsPayloadCount != _normalizedDensityTable.GetLength(0))
                        continue;

                    for (int x = 0; x < sweepData.ItsPayloadCount; x++)
                    {
                        // Each byte reading is used directly as the RSSI index, so it must be at
                        // most ItsMaxRssi to fit the table.
                        Byte y = sweepData[x];
                        ++_normalizedDensityTable[x, y];
                    }
                }

                // Runs inside the lock, so the table and sweep list cannot change while the line
                // is derived.
                CreateRollingAverageAsDataPerFrequency();
            }
        }
    }
}
