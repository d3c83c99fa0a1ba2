/*
 * Turns a stream of sweeps into a time-bucketed list of waterfall lines, oldest at index 0 and
 * newest at the end. AddSweeps converts each reading to power through the session's lookup table
 * and sums it per reading position. Whenever a sweep's timestamp reaches the next line start, the
 * sums are averaged, mapped back to table indexes and emitted as one line per elapsed interval.
 * Lines are appended under the base list's lock. Reaching ItsMaxLines either drops the oldest line
 * or merges neighbours pairwise and doubles the interval. The session info set in the constructor
 * sizes the accumulator and must be non-null before sweeps are added.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using RalnoVan.Diagnostics;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Controller
{
    public class WaterfallLineCollection : LockingList<WaterfallLine>
    {
        #region Fields

        /// <summary>
        /// Interval between line start times until compression doubles it.
        /// </summary>
        static readonly TimeSpan ItsDefaultTimePerWaterfallLine = TimeSpan.FromSeconds(.5);

        int _ItsMaxLines;
        bool _ItsCompressAtMaxLines;

        /// <summary>
        /// Running power sum per reading position since the last emitted line; its length equals
        /// the session's readings per sweep.
        /// </summary>
        double[] _ItsCurrentWaterfallLineAggregatedPower;
        int _ItsCurrentWaterfallLineAggregationCount;

        /// <summary>
        /// DateTime.MinValue marks that no sweep has been seen since the last reset, and the next
        /// sweep then sets it to its own timestamp.
        /// </summary>
        DateTime _ItsNextWaterfallLineStartTime;

        TimeSpan _ItsTimePerWaterfallLine;

        SweepDeviceSessionInfo _ItsSessionInfo;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sessionInfo">Defines the <see cref="SweepDeviceSessionInfo"/>.</param>
        public WaterfallLineCollection(SweepDeviceSessionInfo sessionInfo)
        {
            ItsSweepDeviceSessionInfo = sessionInfo;

            reset();
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Write-only from outside; false means the oldest line is dropped at the limit instead of
        /// compressing.
        /// </summary>
        public bool CompressAtMaxLines { private get { return _ItsCompressAtMaxLines; } set { _ItsCompressAtMaxLines = value; } }
        /// <summary>
        /// Newest line, since lines are appended at the end; null when the list is empty.
        /// </summary>
        private WaterfallLine Head { get { if (this.Count <= 0) { return null; } return this[this.Count - 1]; } }
        /// <summary>
        /// Gets the current aggregated power values as the waterfall
        /// is in the middle of aggregating the next waterfall line.
        /// </summary>
        /// <value>The double[].</value>
        double[] ItsCurrentWaterfallLineAggregatedPower { get { return _ItsCurrentWaterfallLineAggregatedPower; } set { _ItsCurrentWaterfallLineAggregatedPower = value; } }
        int ItsCurrentWaterfallLineAggregationCount { get { return _ItsCurrentWaterfallLineAggregationCount; } set { _ItsCurrentWaterfallLineAggregationCount = value; } }
        public DateTime ItsHeadTime { get { if (this.Count <= 0) { return DateTime.MinValue; } return Head.Timestamp; } }
        /// <summary>
        /// Masking with 65534 clears the lowest bit, so the limit is even: 1001 becomes 1000.
        /// Higher bits are dropped too, so 65536 becomes 0. An even limit lets
        /// CompressWaterfallArchive pair every line with a neighbour.
        /// </summary>
        public int ItsMaxLines { get { return _ItsMaxLines; } set { _ItsMaxLines = value & 65534; } }
        DateTime ItsNextWaterfallLineStartTime { get { return _ItsNextWaterfallLineStartTime; } set { _ItsNextWaterfallLineStartTime = value; } }
        public SweepDeviceSessionInfo ItsSweepDeviceSessionInfo
        {
            get { return _ItsSessionInfo; }

            // Changing the session restarts aggregation. The count, next start time and interval
            // return to their defaults, and a new zeroed accumulator sized to the session's
            // readings per sweep replaces the old one. A null session keeps the old accumulator.
            private set
            {
                _ItsSessionInfo = value;

                ItsCurrentWaterfallLineAggregationCount = 0;

                ItsNextWaterfallLineStartTime = DateTime.MinValue;
                ItsTimePerWaterfallLine = ItsDefaultTimePerWaterfallLine;

                if (_ItsSessionInfo != null)
                {
                    ItsCurrentWaterfallLineAggregatedPower = new double[_ItsSessionInfo.ItsReadingsPerSweep];
                }
            }
        }
        public DateTime ItsTailTime { get { if (this.Count <= 0) { return DateTime.MinValue; } return Tail.Timestamp; } }
        public TimeSpan ItsTimePerWaterfallLine { get { return _ItsTimePerWaterfallLine; } set { _ItsTimePerWaterfallLine = value; } }

        /// <summary>
        /// Oldest line at index 0; null when the list is empty.
        /// </summary>
        private WaterfallLine Tail { get { if (this.Count <= 0) { return null; } return this[0]; } }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Method to return True if we add new waterfall lines after aggregation.
        /// </summary>
        /// <param name="s">Defines the <see cref="IEnumerable{SweepDataElement}"/>.</param>
        /// <returns>Returns true if new waterfall lines are created after aggregation.</returns>
        public bool AddSweeps(IEnumerable<SweepDataElement> s)
        {
            bool newWaterfallLinesExist = false;
            try
            {
                // Copying the input first enumerates a lazy sequence once, inside the try, before
                // the null-session check.
                List<SweepDataElement> sweeps = new(s);

                if (ItsSweepDeviceSessionInfo == null)
                {
                    Trace.TraceWarning(@"Attempted to add sweeps before the session info is set!");
                    return false;
                }

                double[] rssiToPowerLookupTable = ItsSweepDeviceSessionInfo.ItsRssiToPowerLookupTable;

                foreach (SweepDataElement sweep in sweeps)
                {
                    // A sweep whose reading count differs from the session's stops the whole
                    // batch, so later sweeps in s are not processed.
                    if (sweep.ItsPayloadCount != ItsSweepDeviceSessionInfo.ItsReadingsPerSweep)
                    {
                        break;
                    }

                    // The first sweep after a reset sets the start time to its own timestamp, so
                    // it immediately emits a line containing only its own readings.
                    if (ItsNextWaterfallLineStartTime == DateTime.MinValue)
                    {
                        ItsNextWaterfallLineStartTime = sweep.ItsTimestamp;
                    }

                    for (int i = 0; i < sweep.ItsPayloadCount; i++)
                    {
                        int rssi = sweep[i];

                        // An RSSI past the end of the table stops this sweep's remaining readings.
                        // The sweep is still counted below.
                        if (rssi >= rssiToPowerLookupTable.Length)
                        {
                            break;
                        }

                        ItsCurrentWaterfallLineAggregatedPower[i] += rssiToPowerLookupTable[rssi];
                    }
                    ItsCurrentWaterfallLineAggregationCount++;

                    // Example with the 0.5 s interval: after a line at t, sweeps at t+0.2 and
                    // t+0.4 only accumulate. A sweep at t+0.6 averages all three, emits a line
                    // stamped t+0.5 and moves the next start to t+1.0.
                    if (sweep.ItsTimestamp >= ItsNextWaterfallLineStartTime)
                    {
                        int[] currentWaterfallLineRssi = CalculateCurrentWaterfallLineRssi(sweep, rssiToPowerLookupTable);

                        // add waterfall lines
                        while (sweep.ItsTimestamp >= ItsNextWaterfallLineStartTime)
                        {
                            newWaterfallLinesExist = true;

                            // Every interval the sweep has passed gets a line, all built from the
                            // same computed array and stamped with consecutive start times.
                            // Example: a next start of t+1.0 and a sweep at t+1.7 give lines at
                            // t+1.0 and t+1.5, and the next start becomes t+2.0.
                            WaterfallLine line = new(ItsNextWaterfallLineStartTime, currentWaterfallLineRssi);

                            AddWaterfallLine(line);

                            ItsNextWaterfallLineStartTime += ItsTimePerWaterfallLine;
                        }
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // The listed exceptions are traced and turn the result into false, even if lines
                // were already added earlier in this call.
                Trace.TraceWarning(e.ToString());
                newWaterfallLinesExist = false;
            }
            catch (ArgumentOutOfRangeException e)
            {
                Trace.TraceWarning(e.ToString());
                newWaterfallLinesExist = false;
            }
            catch (ArgumentNullException e)
            {
                Trace.TraceWarning(e.Message);
                newWaterfallLinesExist = false;
            }
            catch (InvalidOperationException e)
            {
                Trace.TraceWarning(e.ToString());
                newWaterfallLinesExist = false;
            }
            catch (NullReferenceException e)
            {
                Trace.TraceWarning(e.ToString());
                newWaterfallLinesExist = false;
            }

            return newWaterfallLinesExist;
        }

        public void ResetAggregationState()
        {
            // Zeroes the sums and the count under the list lock; the accumulator array itself is
            // kept.
            lock (ItsDataLock)
            {
                Array.Clear(ItsCurrentWaterfallLineAggregatedPower, 0, ItsCurrentWaterfallLineAggregatedPower.Length);
                ItsCurrentWaterfallLineAggregationCount = 0;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void AddWaterfallLine(WaterfallLine waterfallLine)
        {
            lock (ItsDataLock)
            {
                try
                {
                    Add(waterfallLine);
                    // Equality is checked right after each single add, so the trim runs on the add
                    // that reaches the limit.
                    if (this.Count == ItsMaxLines)
                    {
                        if (CompressAtMaxLines)
                        {
                            // Compression roughly halves the list; otherwise only the oldest line
                            // at index 0 is dropped.
                            this.CompressWaterfallArchive();
                        }
                        else
                        {
                            RemoveAt(0);
                        }
                    }
                }
                catch (NullReferenceException e)
                {
                    Trace.TraceWarning(e.Message);
                    return;
                }
                catch (IndexOutOfRangeException e)
                {
                    Trace.TraceWarning(e.Message);
                    return;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    Trace.TraceWarning(e.ToString());
                    return;
                }
            }
        }

        /// <summary>
        /// Merges each line with the next one and removes the next, so a full list of n lines
        /// becomes n/2 lines, each covering twice the time. Averaging happens in power: both
        /// indexes are mapped through the lookup table, averaged, then mapped back to a table
        /// index.
        /// </summary>
        private void CompressWaterfallArchive()
        {
            if (ItsSweepDeviceSessionInfo == null)
            {
                return;
            }

            double[] lookupTable = ItsSweepDeviceSessionInfo.ItsRssiToPowerLookupTable;
            int readingsPerSweep = ItsSweepDeviceSessionInfo.ItsReadingsPerSweep;

            for (int i = 0; i < this.Count; i++)
            {
                for (int j = 0; j < readingsPerSweep; j++)
                {
                    try
                    {
                        // Negative indexes are clamped to 0 before the lookup.
                        double waterfallLineOneRssiToRssiForm = lookupTable[Math.Max(this[i].Rssi[j], 0)];
                        double next = lookupTable[Math.Max(this[i + 1].Rssi[j], 0)];

                        double averageRssiForm = (waterfallLineOneRssiToRssiForm + next) / 2.0;

                        // Binary search returns the bitwise complement of the index of the next larger item when there is no exact match.
                        this[i].Rssi[j] = global::System.Array.BinarySearch(lookupTable, averageRssiForm) switch
                        {
                            (> 0) and var res => res,
                            var res => ~res
                        };
                    }
                    catch (IndexOutOfRangeException e)
                    {
                        Trace.TraceWarning(e.ToString());
                        return;
                    }
                }

                // After the removal, index i+1 holds the line that was at i+2, so the next
                // iteration pairs the following two original lines. Example: A, B, C, D become AB,
                // CD.
                this.RemoveAt(i + 1); // delete this item, dump it out, it's been condensed.

                // Next iteration will now access two items one after the other averaging them and so on...
            }

            // Doubles the interval so new lines span as much time as each merged line; 0.5 s
            // becomes 1 s. An early return from the catch above skips this.
            ItsTimePerWaterfallLine += ItsTimePerWaterfallLine;
        }

        /// <summary>
        /// Averages the accumulated power per position and maps it back to a table index with
        /// binary search. A non-match yields the complement of the insertion point, which this
        /// switch turns into the index of the next larger entry. Example: table {-100, -90, -80}
        /// and average -85 give ~2 from the search and 2 here. The accumulator is cleared
        /// afterwards, so the next line starts empty.
        /// </summary>
        private int[] CalculateCurrentWaterfallLineRssi(SweepDataElement sweep, double[] rssiToPowerLookupTable)
        {
            // Generate Current Waterfall Line.
            int[] currentWaterfallLineRssi = new int[ItsCurrentWaterfallLineAggregatedPower.Length];
            for (int i = 0; i < sweep.ItsPayloadCount; i++)
            {
                // The count is at least 1 here, because AddSweeps counts the sweep before calling
                // this method.
                double dbmForm = ItsCurrentWaterfallLineAggregatedPower[i] / ItsCurrentWaterfallLineAggregationCount;
                try
                {
                    currentWaterfallLineRssi[i] = global::System.Array.BinarySearch(rssiToPowerLookupTable, dbmForm) switch
                    {
                        var res and > 0 => res,
                        var res => ~res
                    };
                }
                catch (IndexOutOfRangeException e)
                {
                    Trace.TraceWarning(e.ToString());
                }
            }
            ResetAggregationState();

            return currentWaterfallLineRssi;
        }

        /// <summary>
        /// Resets the count, next start time and interval but leaves the accumulator sums
        /// untouched; the constructor relies on the session setter to allocate them.
        /// </summary>
        private void reset()
        {
            ItsCurrentWaterfallLineAggregationCount = 0;
            ItsNextWaterfallLineStartTime = DateTime.MinValue;
            ItsTimePerWaterfallLine = ItsDefaultTimePerWaterfallLine;
        }
        #endregion Private Methods
    }
}
