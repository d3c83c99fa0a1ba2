using System;
using System.Collections.Generic;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using System.Linq;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    /// <summary>
    /// Averages incoming sweeps into one line per time slot and keeps a bounded, oldest-first
    /// history of those lines.
    /// </summary>
    public class WaterfallLineCollection : List<WaterfallLine>
    {
        private readonly TimeSpan defaultTimePerWaterfallLine;
        private readonly object dataLock = new object();
        private ISessionInfo sweepDeviceSessionInfo;

        public object ItsDataLock
        {
            get
            {
                return dataLock;
            }
        }

        /// <summary>
        /// The session info representing the current device connected and thus the current
        /// settings for the device.
        /// Should be sufficient to determine whether we need to refresh the colors used in
        /// building the waterfall.
        /// </summary>
        public ISessionInfo ItsSweepDeviceSessionInfo
        {
            get
            {
                return sweepDeviceSessionInfo;
            }

            // A new session discards any partial average and timing. The power buffer is resized
            // to the new readings per sweep, but only when the session is non-null.
            private set
            {
                sweepDeviceSessionInfo = value;
                ItsCurrentWaterfallLineAggregationCount = 0;
                ItsNextWaterfallLineStartTime = DateTime.MinValue;
                ItsTimePerWaterfallLine = defaultTimePerWaterfallLine;
                if (sweepDeviceSessionInfo != null)
                    ItsCurrentWaterfallLineAggregatedPower =
                        new double[sweepDeviceSessionInfo.ItsDeviceModelReadingsPerSweep];
            }
        }

        /// <summary>
        /// Offsets how many waterfall lines are stored in the collection.
        /// RULE: Waterfall lines can't ever go over 65534
        /// </summary>
        private int maxLines;

        /// <summary>
        /// The time that we're working towards for the next waterfall line start.
        /// We'll set this to MinValue after accepting a new WaterfallLine to tell us we need a
        /// new timestamp.
        /// </summary>
        private DateTime nextWaterfallLineStartTime;

        private double[] currentWaterfallLineAggregatedPower;
        private int currentWaterfallLineAggregationCount;

        /// <summary>
        /// The amount of time each waterfall line represents.
        /// </summary>
        private TimeSpan timePerWaterfallLine;

        /// <summary>
        /// The setter runs before the default is assigned, so it stores TimeSpan.Zero as the line
        /// time. ResetTimingState must come after the assignment to set the real 0.5 s default.
        /// </summary>
        public WaterfallLineCollection(ISessionInfo sessionInfo)
        {
            ItsSweepDeviceSessionInfo = sessionInfo;
            defaultTimePerWaterfallLine = TimeSpan.FromSeconds(0.5);
            ResetTimingState();
        }

        /// <summary>
        /// Takes the sweeps given (should come from dispatcher and go into the
        /// datacontext and thus be through the bubblescrollevent) and aggregates
        /// them into the Collection.
        /// </summary>
        /// <param name="sweeps">The set of sweeps to aggregate</param>
        /// <returns>true if all sweeps go in properly and whole collection was kept, false otherwise</returns>
        public bool AddSweeps(IEnumerable<SweepDataElement> sweeps)
        {
            // Returns true only if at least one line was added and no listed exception was caught.
            // An earlier add is not undone when a later sweep throws.
            WaterfallLine newWaterfallLine = null;
            var hasListChanged = false;
            try
            {
                // The input is materialised once so that a lazy source is enumerated only a single
                // time.
                var sweepList = sweeps.ToList();
                if (ItsSweepDeviceSessionInfo == null)
                {
                    ProductaLogger.LogError("Invalid cast to SweepDeviceSessionInfo.");
                    return false;
                }
                var correctYAxis = ItsSweepDeviceSessionInfo.GetSweepYAxis();

                // forloop through
                foreach (var sweep in sweepList)
                {
                    // Break out of the method if our sweeps don't match our session
                    if (sweep.itsNumberOfItemsInThisSweep !=
                        ItsSweepDeviceSessionInfo.ItsDeviceModelReadingsPerSweep)
                        break;

                    // Set up our expected new timestamp
                    if (ItsNextWaterfallLineStartTime == DateTime.MinValue)
                        ItsNextWaterfallLineStartTime = sweep.ItsEndTimestamp;

                    //Aggregate watefall line and increment our aggregation count
                    for (var i = 0; i < sweep.itsNumberOfItemsInThisSweep; i++)
                    {
                        // The reading is an index into the Y axis. An index past the axis stops
                        // summing this sweep, but the aggregation count still goes up.
                        var dataReadingIndex = sweep.DataReading(i);
                        if (dataReadingIndex >= correctYAxis.Length) break;
                        ItsCurrentWaterfallLineAggregatedPower[i] += correctYAxis[dataReadingIndex];
                    }
                    ItsCurrentWaterfallLineAggregationCount++;

                    // Check if we have a full waterfall line
                    if (sweep.ItsEndTimestamp >= ItsNextWaterfallLineStartTime)
                    {
                        // Get the RSSI for each index
                        var aggregatedDisplayPower = ComputeAggregatedDisplayPower(sweep, correctYAxis);
                        // We may need to do this multiple times (i.e., if we had to repeat a
                        // sweep in order to get a good measurement).
                        while (sweep.ItsEndTimestamp >= ItsNextWaterfallLineStartTime)
                        {
                            hasListChanged = true;
                            newWaterfallLine = new WaterfallLine(ItsNextWaterfallLineStartTime,
                                aggregatedDisplayPower);
                            AddWaterfallLine(newWaterfallLine);

                            // Set up our next waterfall line
                            ItsNextWaterfallLineStartTime =
                                ItsNextWaterfallLineStartTime + ItsTimePerWaterfallLine;
                        }
                    }
                }
            }
            catch (IndexOutOfRangeException ex)
            {
                ProductaLogger.LogError(ex.ToString());
                hasListChanged = false;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                ProductaLogger.LogError(ex.ToString());
                hasListChanged = false;
            }
            catch (ArgumentNullException ex)
            {
                ProductaLogger.LogError(ex.ToString());
                hasListChanged = false;
            }
            catch (InvalidOperationException ex)
            {
                ProductaLogger.LogError(ex.ToString());
                hasListChanged = false;
            }
            catch (NullReferenceException ex)
            {
                ProductaLogger.LogError(ex.ToString());
                hasListChanged = false;
            }

            return hasListChanged;
        }

        /// <summary>
        /// Turns the summed power into Y-axis indices. This needs yAxis sorted ascending for the
        /// binary search, and it clears the running sums and count afterwards.
        /// </summary>
        private int[] ComputeAggregatedDisplayPower(SweepDataElement sweep, double[] yAxis)
        {
            int d;
            var aggregatedDisplayPower = new int[ItsCurrentWaterfallLineAggregatedPower.Length];

            for (d = 0; d < sweep.itsNumberOfItemsInThisSweep; d++)
            {
                try
                {
                    // Need to divide by the aggregation count to get the average for this waterfall line
                    var averagePower = ItsCurrentWaterfallLineAggregatedPower[d] /
                               ItsCurrentWaterfallLineAggregationCount;
                    var result = Array.BinarySearch(yAxis, averagePower);
                    // A value with no exact match takes its insertion index. For example, with
                    // axis {-100, -90, -80}, an average of -85 gives ~result = 2. A value above
                    // every entry gives Length, which is one past the axis.
                    aggregatedDisplayPower[d] = result >= 0 ? result : ~result;
                }
                catch (IndexOutOfRangeException ex)
                {
                    ProductaLogger.LogError(ex.ToString());
                }
            }
            // Clearing here starts the sums for the next slot from zero. Otherwise the next row
            // would average in data from earlier slots.
            ResetAggregationState();
            return aggregatedDisplayPower;
        }

        /// <summary>
        /// Sets our added power value to 0.0. Useful for when we add a new waterfall line to our
        /// collection, or for when we start a new interface.
        /// </summary>
        public void ResetAggregationState()
        {
            // The buffer must already exist; with a null session this call throws.
            lock (ItsDataLock)
            {
                ItsCurrentWaterfallLineAggregationCount = 0;
                Array.Clear(ItsCurrentWaterfallLineAggregatedPower, 0,
                    ItsCurrentWaterfallLineAggregatedPower.Length);
            }
        }

        /// <summary>
        /// Reset properties that are tied to the session. Useful for when our session info changes.
        /// </summary>
        public void ResetCollectionProperties()
        {
            // Same as a session change, except that the power buffer keeps its size and is only
            // zeroed.
            ItsCurrentWaterfallLineAggregationCount = 0;
            ItsTimePerWaterfallLine = defaultTimePerWaterfallLine;
            ItsNextWaterfallLineStartTime = DateTime.MinValue;
            if (ItsCurrentWaterfallLineAggregatedPower != null)
                Array.Clear(ItsCurrentWaterfallLineAggregatedPower, 0,
                    ItsCurrentWaterfallLineAggregatedPower.Length);
        }

        /// <summary>
        /// Takes the waterfall line and sets it within our collection.
        /// Removes the oldest line if we reached our collection max.
        /// 
        /// WARNING: This does NOT send the data to the database at all
        /// </summary>
        /// <param name="waterfallLine">The WaterfallLine to be placed into the collection</param>
        private void AddWaterfallLine(WaterfallLine waterfallLine)
        {
            lock (ItsDataLock)
            {
                try
                {
                    // The new line is added first and the oldest is trimmed afterwards. When Count
                    // reaches or passes ItsMaxLines it drops back to one below that value.
                    Add(waterfallLine);
                    while (Count > 0 && Count >= ItsMaxLines)
                    {
                        RemoveAt(0);
                    }
                }
                catch (NullReferenceException ex)
                {
                    ProductaLogger.LogError(ex.ToString());
                }
                catch (IndexOutOfRangeException ex)
                {
                    ProductaLogger.LogError(ex.ToString());
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    ProductaLogger.LogError(ex.ToString());
                }
            }
        }

        private void ResetTimingState()
        {
            ItsCurrentWaterfallLineAggregationCount = 0;
            ItsTimePerWaterfallLine = defaultTimePerWaterfallLine;
            ItsNextWaterfallLineStartTime = DateTime.MinValue;
        }

        public int ItsMaxLines
        {
            get
            {
                return maxLines;
            }

            set
            {
                // Values above 65534 are capped to 65534; smaller values are kept as given.
                maxLines = Math.Min(value, 65534) /*cap at 65534*/;
            }
        }

        private DateTime ItsNextWaterfallLineStartTime
        {
            get
            {
                return nextWaterfallLineStartTime;
            }

            set
            {
                nextWaterfallLineStartTime = value;
            }
        }

        private double[] ItsCurrentWaterfallLineAggregatedPower
        {
            get
            {
                return currentWaterfallLineAggregatedPower;
            }

            set
            {
                currentWaterfallLineAggregatedPower = value;
            }
        }

        private int ItsCurrentWaterfallLineAggregationCount
        {
            get
            {
                return currentWaterfallLineAggregationCount;
            }

            set
            {
                currentWaterfallLineAggregationCount = value;
            }
        }

        public TimeSpan ItsTimePerWaterfallLine
        {
            get
            {
                return timePerWaterfallLine;
            }

            set
            {
                timePerWaterfallLine = value;
            }
        }
    }
}
