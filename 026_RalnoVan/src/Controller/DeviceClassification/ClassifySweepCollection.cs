using System;
using System.Collections.Generic;

using RalnoVan.WiSpy;
using RalnoVan.Model; // SweepData and IncomingSweepCollection (built in RalnoVan.Model, as for the 026 DeviceClassification engine)
using IncomingSweepCollection = RalnoVan.Model.IncomingSweepCollection; // the 091 one of RalnoVan.WiSpy is the oldest views'
using log4net;

namespace RalnoVan.Controller.DeviceClassification
{
    /// <summary>
    ///     Manages a collection of sweep data over a period of time.  The ClassifySweepCollection buffers
    ///     sweep data to enable detailed analysis and accurately representing signal density (the share
    ///     of buffered sweeps that hit each RSSI at each step).
    /// </summary>
    public sealed class ClassifySweepCollection : List<SweepData>
    {
        /// <summary>
        /// Upper bounds for the density maps built in the constructor: 16 * 256 = 4096 steps by 256
        /// RSSI values. A step index or reading beyond them ends AddSweeps early.
        /// </summary>
        private const int MAX_STEPS = 16 * 256;
        private const int MAX_RSSI = 256;

        private readonly int myMaxRssi;
        private readonly int myReadingsPerSweep;
        private static ILog MyLog = null;

        private int myMaxRssiEver;
        private int myMinRssiEver;
        private int myMaxSweeps;
        private Single[,] myNormalizedDensityMap;
        private Int32[,] myCumulativeDensityMap;

        /// <summary>
        ///     Instantiate a new sweep collection to track and buffer sweep data for classifying transmitters.
        /// </summary>
        public ClassifySweepCollection()
            : base()
        {
            myReadingsPerSweep = IncomingSweepCollection.Instance.MyDeviceModel.MyReadingsPerSweep;
            myMaxRssi = IncomingSweepCollection.Instance.MyDeviceModel.MyRssiMax;

            myDensityMap = new Int32[MAX_STEPS, MAX_RSSI];
            MyNormalizedDensityMap = new float[MAX_STEPS, MAX_RSSI];

            // The range starts inverted so real readings pull it in. NormalizeDensityMap walks
            // only from MinRssiEver to MaxRssiEver.
            MinRssiEver = MAX_RSSI;
            MaxRssiEver = 0;
        }

        /// <summary>
        ///     The maximum signal strength ever seen during this collection run
        /// </summary>
        public int MaxRssiEver
        {
            get { return myMaxRssiEver; }
            set { myMaxRssiEver = value; }
        }

        /// <summary>
        ///     The minimum signal strength ever seen during this collection run
        /// </summary>
        public int MinRssiEver
        {
            get { return myMinRssiEver; }
            set { myMinRssiEver = value; }
        }

        private static ILog DensityLog
        {
            get
            {
                if (MyLog == null)
                {
                    log4net.Config.XmlConfigurator.Configure();
                    MyLog = log4net.LogManager.GetLogger("DENSITYMAP");
                }

                return MyLog;
            }
        }

        /// <summary>
        ///     The maximum number of sweeps to buffer for reporting
        /// </summary>
        public int MyMaxSweeps
        {
            get { return myMaxSweeps; }
            set { myMaxSweeps = value; }
        }

        /// <summary>
        ///     The 2-dimensional array for signal density indexed by step and RSSI
        /// </summary>
        public Single[,] MyNormalizedDensityMap
        {
            get { return (myNormalizedDensityMap); }
            set { myNormalizedDensityMap = value; }
        }

        /// <summary>
        /// Raw hit counts per [step, RSSI]. MyNormalizedDensityMap holds the same cells as a share
        /// of MyMaxSweeps.
        /// </summary>
        private Int32[,] myDensityMap
        {
            get { return (myCumulativeDensityMap); }
            set { myCumulativeDensityMap = value; }
        }

        /// <summary>
        /// 
        ///     Add a collection of sweeps to the collection.  One item of the density map increments
        ///     for every RSSI reading at a given step.
        /// 
        ///     <paramref name="sweeps"/>List of SweepData available for analysis
        /// 
        /// </summary>
        public void AddSweeps(IEnumerable<SweepData> sweeps)
        {
            // Load up the datapoints into our own pool
            foreach (SweepData oSweep in sweeps)
            {
                // Append to the end of the queue
                this.Add(oSweep);

                // Add this to the current Density Map
                // We do this addition at the time of adding the
                // data to the collection, so the density
                // map only changes when a new sweep set is added, rather than
                // rebuilding the map from the data every time
                // we rebuild.

                for (int i = 0; i < oSweep.Count; ++i)
                {
                    try
                    {
                        // The row is the step and the column is the reading itself. An
                        // out-of-range cell stops the whole call: this sweep stays in the list,
                        // later sweeps are skipped, and no trim or normalization runs.
                        ++myDensityMap[i, oSweep[i]];
                    }
                    catch (IndexOutOfRangeException e)
                    {
                        DensityLog.Warn(e.ToString());
                        return;
                    }

                    if (oSweep[i] < MinRssiEver)
                    {
                        MinRssiEver = oSweep[i];
                    }
                    if (oSweep[i] > MaxRssiEver)
                    {
                        MaxRssiEver = oSweep[i];
                    }
                }
            }


            // Now get rid of anything on the end of the queue
            while (Count > MyMaxSweeps)
            {
                // MyMaxSweeps must be set before adding; while it is 0, every buffered sweep is
                // trimmed again. Each dropped sweep's hits are taken back out, so counts cover
                // only what is still buffered.
                SweepData oSweep;
                try
                {
                    oSweep = this[0];

                    if (oSweep == null)
                    {
                        // Null entries never added counts, so they are removed without touching
                        // the map.
                        RemoveAt(0);
                        continue;
                    }
                }
                catch (ArgumentOutOfRangeException e)
                {
                    DensityLog.Warn(e.ToString());
                    return;
                }

                try
                {
                    for (int i = 0; i < oSweep.Count; ++i)
                    {
                        int nVal = myDensityMap[i, oSweep[i]];

                        // Counts are kept at zero or above.
                        if (nVal > 0)
                        {
                            --myDensityMap[i, oSweep[i]];
                        }
                    }
                }
                catch (IndexOutOfRangeException e)
                {
                    // The sweep's hits stopped at the same cell when it was added.
                    DensityLog.Warn(e.ToString());
                }

                // Get rid of the stuff we're not going to use anymore
                if (this.Count != 0)
                    this.RemoveAt(0);
            }

            // Now do the math to turn things into densities
            NormalizeDensityMap();
        }

        /// <summary>
        ///     Clears the entire sweep collection and removes references to any data
        ///     that is temporarily stored.
        /// </summary>
        public new void Clear()
        {
            base.Clear();

            // Reallocates both maps at the device's readings per sweep by RSSI max. MinRssiEver
            // and MaxRssiEver keep their values.
            myDensityMap = new int[myReadingsPerSweep, myMaxRssi];
            MyNormalizedDensityMap = new float[myReadingsPerSweep, myMaxRssi];
        }

        /// <summary>
        ///     Converts the density map into normalized floating point values representing signal
        ///     density, as the share of the buffered sweeps.
        /// </summary>
        private void NormalizeDensityMap()
        {
            // Divides by MyMaxSweeps, not Count, so densities stay low while the buffer fills: 30
            // hits with MyMaxSweeps 100 give 0.3 even if only 40 sweeps are buffered. Cells
            // outside the seen RSSI range keep their last value.
            for (int j = MinRssiEver; j <= MaxRssiEver; j++)
            {
                for (int i = 0; i < MyNormalizedDensityMap.GetLength(0); i++)
                {
                    try
                    {
                        if (myDensityMap[i, j] > 0)
                        {
                            MyNormalizedDensityMap[i, j] = ((float)myDensityMap[i, j]) / ((float)MyMaxSweeps);
                        }
                        else
                        {
                            MyNormalizedDensityMap[i, j] = 0;
                        }
                    }
                    catch (IndexOutOfRangeException e)
                    {
                        DensityLog.Warn(e.ToString());
                        return;
                    }
                }
            }
        }
    }
}
