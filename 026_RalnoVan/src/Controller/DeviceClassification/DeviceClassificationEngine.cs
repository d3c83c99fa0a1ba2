using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using log4net;

using RalnoVan.WiSpy;
using RalnoVan.Properties;
using RalnoVan.Diagnostics;

using RalnoVan.Controller;

namespace RalnoVan.Controller.DeviceClassification
{
    using Resources = RalnoVan.Properties.Resources;

    /// <summary>
    ///     Runs a lengthy and separate thread of execution tasked with looking for transmitters of
    ///     interest (found embedded in the CWTransmitter enumeration).  This thread is sequential and
    ///     provides real time output as one of the Event streams (Interface: ITransmitterDetection).
    /// </summary>
    public sealed class DeviceClassificationEngine
    {
        /// <summary>
        /// Devices dropped from MyClassifiedDeviceCollection, with the time they were dropped.
        /// Entries are kept for one minute and hold back repeat notifications. Touched only on the
        /// engine thread.
        /// </summary>
        private List<LogItem> MyLogItems;

        private static ILog MyLog = null;

        /// <summary>
        /// A device is dropped in RemoveOverlappingClassifiers when more than this share of its own
        /// width overlaps an earlier one.
        /// </summary>
        private float myMaxOverlapPercentage = 0.5f;

        private readonly object MyDataLocker = new object();
        private readonly object MyDisposedFlagLocker = new object();
        private bool myDisposedFlag = false;

        /// <summary>
        /// Order matters: EngineThread treats index 0 as quit. WaitAny returns the lowest signaled
        /// index, so quit wins when both events are set.
        /// </summary>
        private readonly WaitHandle[] myWaitHandles;

        private List<ClassifierSignature> myActiveSignatures;

        private float[] myAmplitudes;
        private bool myBrokenGrowlerFlag = false;

        private ClassifiedDeviceCollection myClassifiedDeviceCollection;
        private ClassifiedDeviceCollection myClassifiedDeviceFilter;
        private ManualResetEvent myClassifyEvent;
        private float[] myDensities;

        private int myNoiseFloor = 0;

        private Thread myThread;
        private ManualResetEvent myTimeToQuitEvent;

        /// <summary>
        /// 
        ///     Instantiate a new DeviceClassificationEngine.
        /// 
        ///     <paramref name="transmitters"/>A collection to place newly classified devices.
        ///     <paramref name="activeSignatures"/>A predetermined collection of ClassifierSignature objects to classify with.
        /// 
        /// </summary>
        public DeviceClassificationEngine(ClassifiedDeviceCollection transmitters, List<ClassifierSignature> activeSignatures)
        {
            MyClassifiedDeviceCollection = transmitters;

            MyActiveSignatures = activeSignatures;

            myClassifiedDeviceFilter = new ClassifiedDeviceCollection();

            MyLogItems = new List<LogItem>();

            MyNoiseFloor = IncomingSweepCollection.Instance.MyDeviceModel.MyExpectedNoiseFloorRssi;

            myTimeToQuitEvent = new ManualResetEvent(false);
            myClassifyEvent = new ManualResetEvent(false);

            myWaitHandles = new WaitHandle[] { myTimeToQuitEvent, myClassifyEvent };
            if (myThread != null)
            {
                MyOperationsLog.Warn("Thread was started before Start() was called!");
            }


            // Setup the background thread and start it up
            myThread = new Thread(new ThreadStart(EngineThread));
            // Background so it cannot keep the process alive. Started last because EngineThread at
            // once reads the wait handles and signatures assigned above.
            myThread.IsBackground = true;
            myThread.Priority = ThreadPriority.BelowNormal;
            myThread.Start();
        }

        protected float MaxOverlapPercentage
        {
            get { return myMaxOverlapPercentage; }
            set { myMaxOverlapPercentage = value; }
        }

        /// <summary>
        ///     The collection of signatures to be used in the classification.  These signatures currently must they all differ.
        /// </summary>
        public List<ClassifierSignature> MyActiveSignatures
        {
            get { return myActiveSignatures; }
            set { myActiveSignatures = value; }
        }

        private float[] MyAmplitudes
        {
            get { return myAmplitudes; }
            set { myAmplitudes = value; }
        }

        /// <summary>
        ///     A flag set internally when a broken growler install is detected.
        /// </summary>
        protected bool MyBrokenGrowlerFlag
        {
            get { return myBrokenGrowlerFlag; }
            set { myBrokenGrowlerFlag = value; }
        }

        /// <summary>
        ///     A collection of classified devices.  The intention is to make this the master collection external
        ///     to the classification engine.  This way various UI processes can consume the information.
        /// </summary>
        public ClassifiedDeviceCollection MyClassifiedDeviceCollection
        {
            get { return myClassifiedDeviceCollection; }
            private set { myClassifiedDeviceCollection = value; }
        }

        private ClassifiedDeviceCollection MyClassifiedDeviceFilter
        {
            get { return myClassifiedDeviceFilter; }
            set { myClassifiedDeviceFilter = value; }
        }

        private ManualResetEvent MyClassifyEvent
        {
            get { return myClassifyEvent; }
            set { myClassifyEvent = value; }
        }

        private float[] MyDensities
        {
            get { return myDensities; }
            set { myDensities = value; }
        }
        private static ILog MyOperationsLog
        {
            get
            {
                if (MyLog == null)
                {
                    log4net.Config.XmlConfigurator.Configure();
                    MyLog = log4net.LogManager.GetLogger("OPERATIONS");
                }

                return MyLog;
            }
        }

        /// <summary>
        ///     The most recently calculated noise floor
        /// </summary>
        public int MyNoiseFloor
        {
            get { return myNoiseFloor; }
            set { myNoiseFloor = value; }
        }

        private Thread MyThread
        {
            get { return myThread; }
            set { myThread = value; }
        }

        private ManualResetEvent MyTimeToQuitEvent
        {
            get { return myTimeToQuitEvent; }
            set { myTimeToQuitEvent = value; }
        }

        /// <summary>
        /// Encapsulates private locker behavior.
        /// </summary>
        private bool MyDisposedFlag
        {
            get
            {
                bool retVal = false;
                lock (this.MyDisposedFlagLocker)
                {
                    retVal = this.myDisposedFlag;
                }
                return retVal;
            }
            set
            {
                lock (this.MyDisposedFlagLocker)
                {
                    this.myDisposedFlag = value;
                }
            }
        }

        /// <summary>
        ///     Safely suspends the thread of execution tasked with classifying transmitters and shuts down
        ///     the class instance.
        /// 
        /// </summary>
        public void Dispose()
        {
            // Signal the thread to stop doing matching work
            MyTimeToQuitEvent.Set();

            // Remember that we're done
            this.MyDisposedFlag = true;

            // Wait for the signal to take effect
            if (this.MyThread != null)
            {
                // The quit event is set before joining so the thread can leave WaitAny. The
                // one-second join can time out just from the loop's one-second sleep, and then the
                // thread is aborted.
                if (!this.MyThread.Join(1000))
                {
                    MyOperationsLog.Info(Resources.GetString("ClassificationThreadDeath"));
                    this.MyThread.Abort();
                }
            }
            this.MyThread = null;
        }

        /// <summary>
        /// 
        ///     Send currently buffered density information from the WiSpy to the classification thread
        ///     for classification into classified devices.
        /// 
        ///     <paramref name="amplitudes"/>An amplitude Sweep (expected to be pre-averaged)
        ///     <paramref name="densities"/>A density Sweep.
        /// 
        /// </summary>
        public void ClassifyTransmitters(float[] amplitudes, float[] densities)
        {
            // Only the latest pair is kept, and the engine thread reads it by reference. A Set
            // during a pass is cleared by the Reset after it. A Set during the sleep starts the
            // next pass, so passes run at most once a second.
            lock (MyDataLocker)
            {
                MyAmplitudes = amplitudes;
                MyDensities = densities;
            }
            // Flip on the flag to keep classifying
            MyClassifyEvent.Set();
        }

        private void AddToTimeSeries(ClassifiedDevice cds)
        {
            MyLogItems.Add(new LogItem(cds, DateTime.Now));
        }

        /// <summary>
        /// Registers with ThreadRegistry for as long as the loop runs; the only way out is the quit
        /// event.
        /// </summary>
        private void EngineThread()
        {
            ThreadRegistry.Instance.AddThread();

            while (true)
            {
                int result = WaitHandle.WaitAny(myWaitHandles);

                // If the exit signal is thrown, stop doing work and shut down the thread
                if (result == 0)
                {
                    break;
                }

                // With the setting off or no signatures, no pass runs, but the event is still
                // reset and the loop still sleeps.
                if (RalnoVan.Properties.Settings.Default.DensityDisplayTransmitters == true && MyActiveSignatures != null)
                {
                    DoSimpleClassification();
                }

                // Reset the flag for another go at classifying transmtters
                MyClassifyEvent.Reset();

                // Just in case we got overwhelmed
                Thread.Sleep(1000);
            }

            ThreadRegistry.Instance.RemoveThread();
        }

        /// <summary>
        /// Drops log entries older than one minute. The i-- keeps the index on the item that slid
        /// into the removed slot.
        /// </summary>
        private void PruneLogItems()
        {
            DateTime ExpirationBoundry = DateTime.Now - TimeSpan.FromMinutes(1);

            for (int i = 0; i < MyLogItems.Count; ++i)
            {
                LogItem oItem = (LogItem)MyLogItems[i];

                if (oItem.MyLogDateTime < ExpirationBoundry)
                {
                    MyLogItems.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Checks each signature at each center frequency that fits inside the device range. It
        /// aligns the signature with the measured peak, scores it against nearby amplitudes with
        /// points filtered by density, and keeps matches above the signature's confidence
        /// threshold. Overlaps are then removed and the survivors published.
        /// </summary>
        private void DoSimpleClassification()
        {
            // Bottom threshold in RSSI: expected noise floor plus the gap setting, e.g. 20 + 5 =
            // 25.
            int lowestRssiEntry = IncomingSweepCollection.Instance.MyDeviceModel.MyExpectedNoiseFloorRssi + Properties.Settings.Default.OutlineNoiseFloorGap;

            float[] ampArray = IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable;

            MyClassifiedDeviceFilter.Clear();

            IncomingSweepCollection oRSSICollection = IncomingSweepCollection.Instance;

            float[] amplitudes;
            float[] densities;
            lock (MyDataLocker)
            {
                amplitudes = MyAmplitudes;
                densities = MyDensities;
            }

            foreach (ClassifierSignature oSig in MyActiveSignatures)
            {
                int MaxDistance = oSig.MyMaxDistance;

                // Go through all the possible frequencies offsets from the center frequency.
                // This uses a lot of non-contiguous array memory lookups.  This could be optimized
                // to use more contiguous memory and would speed this up.
                for (int i = 0; i < oSig.MyCenterFreqArray.Count; i++)
                {
                    // If the frequency to test is not within the bounds of MInFrequencyMhz and MaxFrequencyMhz... skip it.
                    if (!(oSig.LeftEdgeMhz(i) >= IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz
                        && oSig.RightEdgeMhz(i) <= IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz))
                        continue;

                    // Get the center frequency
                    float CenterFreq = oSig.MyCenterFreqArray[i];

                    // A steps is MHz/Steps
                    int centerStep = oRSSICollection.MhzToStepIndex(CenterFreq);

                    // Now figure out what the max of datapoint in the AmplitudeSweep is centered around our center frequency +/- 7 steps... 
                    float maxDataPoint = 0;
                    // Covers centerStep - 7 through centerStep + 6, which is 14 steps. Steps
                    // outside the sweep are skipped.
                    for (int j = centerStep - 7; j < centerStep + 7; j++)
                    {
                        // calc datadump index
                        if (j < 0 || j >= amplitudes.Length)
                        {
                            continue;
                        }
                        else
                        {
                            maxDataPoint = Math.Max(maxDataPoint, amplitudes[j]);
                        }
                    }

                    // ...and get the RSSI (based off a datadump index) of the center of the sig at the frequency we are testing
                    float centerMaxDataPoint = oSig.MySignatureAmplitudeLine[oSig.MyCenterIndex];

                    // Now calc the delta.  This will be how far we shift the amplitude sweep down to match up the center
                    // of the signal sweep with the density readings.
                    float offset = centerMaxDataPoint - maxDataPoint;


                    // If the measured peak isn't far enough above our bottom threshold,
                    // don't bother testing any further and skip this frequency.
                    if (maxDataPoint - lowestRssiEntry < centerMaxDataPoint / 2)
                        continue;

                    float firstSigPointFreq = oSig.LeftEdgeMhz(i);

                    // Create a array the length of the signature for the amplitude and 
                    // set of points to compare amoung the three.
                    float[] nearestSweepAmplitude = new float[oSig.MySignatureAmplitudeLine.Length];
                    float[] diffs = new float[oSig.MySignatureAmplitudeLine.Length];
                    float[] rawDensity = new float[oSig.MySignatureAmplitudeLine.Length];
                    for (int j = 0; j < (oSig.MySignatureAmplitudeLine.Length); j++)
                    {
                        float PointOnSweep = oSig.MySignatureAmplitudeLine[j];
                        // Signature point j lies at the left edge plus j times MyFreqRes: a left
                        // edge of 2400 with 0.5 MHz resolution puts j = 4 at 2402.
                        float SigPointFreq = firstSigPointFreq + (j * oSig.MyFreqRes);

                        // hop from freq to step index, only search -2, +2 steps around it.
                        int searchIndex = oRSSICollection.MhzToStepIndex(SigPointFreq);

                        // minDiff is the smallest distance between the signature
                        // and the sweep data.  This finds it
                        float minDiff = Single.MaxValue;
                        // k covers searchIndex - 2 through searchIndex + 1, which is four steps.
                        for (int k = (searchIndex - 2); k < (searchIndex + 2); k++)
                        {
                            // Make sure we're in range of the end of the sweep
                            if (k < 0 || k >= amplitudes.Length)
                            {
                                continue;
                            }
                            else
                            {
                                float tempValue = amplitudes[k];
                                float nearestDiff = minDiff;

                                // Distance between the measured amplitude and the signature point
                                // shifted by offset, i.e. |amplitude - (signature - offset)|.
                                minDiff = Math.Min(minDiff, Math.Abs(tempValue - PointOnSweep + offset));
                                // The arrays update only on a strictly smaller distance, so on
                                // ties the lower step wins. A point with no step inside the sweep
                                // keeps 0 in all three arrays.
                                if (minDiff != nearestDiff)
                                {
                                    nearestSweepAmplitude[j] = tempValue;
                                    diffs[j] = minDiff;
                                    rawDensity[j] = densities[k];
                                }
                            }
                        }
                    }

                    // If any of the sweepdata is above the peak found around the center, no further processing is possible.
                    bool bDatapointTooHigh = false;
                    // A zero left by a point outside the sweep never counts as too high, since
                    // maxDataPoint starts at 0.
                    for (int j = 0; j < nearestSweepAmplitude.Length; ++j)
                    {
                        if (nearestSweepAmplitude[j] > maxDataPoint)
                        {
                            bDatapointTooHigh = true;
                        }
                    }
                    if (bDatapointTooHigh)
                        continue;

                    // sort the density array and find the median element.
                    // We will use the median density to eliminate interference
                    // around signal
                    float[] rawDensities = (float[])rawDensity.Clone();
                    Array.Sort<float>(rawDensities);
                    // The median is taken by sorted position; for an even length this is the upper
                    // middle, e.g. index 4 of 8. The clone keeps rawDensity in signature order for
                    // the loop below.
                    float medianRawDensity = rawDensities[rawDensities.Length / 2];

                    // If the median density is below our noise threshold, this signature isn't
                    // detectable
                    if (medianRawDensity < oSig.MyMinDensity)
                        continue;

                    float cumDifference = 0;
                    int sumResults = 0;

                    // A point counts only if the shifted signature sits at or above
                    // lowestRssiEntry and its density is at least MyMinDensity and within half to
                    // one and a half times the median. A median of 0.4 accepts 0.2 to 0.6. At
                    // least half the points must pass.
                    for (int resultCount = 0; resultCount < diffs.Length; ++resultCount)
                    {
                        // If the signal is below the noise floor, ignore it
                        if ((oSig.MySignatureAmplitudeLine[resultCount] - offset) < lowestRssiEntry)
                            continue;

                        // If the density at this data point is far from the median Density, don't use it.
                        // This is to filter out adjacent channel interference
                        if ((rawDensity[resultCount] < medianRawDensity / 2f) ||
                            (rawDensity[resultCount] < oSig.MyMinDensity) ||
                            (rawDensity[resultCount] > (medianRawDensity * 1.5)))
                            continue;

                        // Include the difference between the nearest value and the test signature in our
                        // compare populateion
                        cumDifference += diffs[resultCount];

                        // but just to hold on to the average difference
                        ++sumResults;
                    }

                    // very rarely, but if our signal doesn't rise high enough that we can
                    // use it, just skip to the next frequency offset.
                    if (sumResults < (oSig.MySignatureAmplitudeLine.Length / 2))
                        continue;

                    // Calc the average distance between the center of the test signature
                    // and the sweep data.
                    float average = cumDifference / ((float)sumResults);

                    // if the signal was too diverse for this signature, the best fit is
                    // more than two std deviations away from the mean and this signal
                    // is not a good enough match.  The (Max - min)/2 is roughly 2xStd.
                    if (average >= 2 * MaxDistance)
                        continue;

                    // Finally, the calculation for the confidence percentage is derived
                    // below, making sure of coarse that no value can be greater than 100%

                    float confidence = (1 - (0.5f * (average / (float)MaxDistance)));

                    // Because average is below 2 * MaxDistance here, confidence lies in (0, 1].
                    // MaxDistance 4 and average 2 give 0.75, which passes a threshold of 70. A
                    // MaxDistance of 0 rejects every offset in the check above. The peak RSSI is
                    // truncated to index the amplitude table.
                    if (confidence >= (oSig.MyConfidenceThreshold / 100f))
                    {
                        // Build a new classified device
                        ClassifiedDevice oClassifiedDevice = new ClassifiedDevice(oSig, confidence, i,
                            ampArray[(int)maxDataPoint]);

                        oClassifiedDevice.MyName = oClassifiedDevice.MyClassifierSignature.MyName + String.Format(Resources.GetString("Confidence=X"), confidence);

                        MyClassifiedDeviceFilter.AddUnique(oClassifiedDevice);
                    }
                }//end foreach MyCenterFreqList
            }

            // Overlaps are removed before publishing, so notifications go out only for the devices
            // that survive.
            RemoveOverlappingClassifiers();
            UpdateClassifiedDeviceCollection();
        }

        /// <summary>
        /// Matches on signature name and exact frequency equality against entries logged within the
        /// last minute.
        /// </summary>
        private bool DupeInSweepTimeSeries(ClassifiedDevice PotentialDupe)
        {
            // See what dupes there are in the Time-search area
            DateTime ExpirationBoundry = DateTime.Now - TimeSpan.FromMinutes(1);

            for (int i = 0; i < MyLogItems.Count; ++i)
            {
                if (PotentialDupe.MyClassifierSignature.MyName.Equals(((LogItem)MyLogItems[i]).MyClassifiedDevice.MyClassifierSignature.MyName) &&
                    PotentialDupe.MyFrequency == ((LogItem)MyLogItems[i]).MyClassifiedDevice.MyFrequency &&
                    ((LogItem)MyLogItems[i]).MyLogDateTime >= ExpirationBoundry)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each overlap is measured against the later device's own width. An earlier device at
        /// 2400–2420 and a later one at 2410–2430 overlap by 10 of 20 MHz. That is exactly 0.5,
        /// which does not exceed the default, so both stay; at 2405–2425 the share is 0.75 and the
        /// later one is removed.
        /// </summary>
        private void RemoveOverlappingClassifiers()
        {
            if (MyClassifiedDeviceFilter.Count < 2)
                return;

            // sort the filter by left edge frequencies
            myClassifiedDeviceFilter.Sort();

            for (int i = 0; i < myClassifiedDeviceFilter.Count - 1; ++i)
            {
                ClassifiedDevice InferiorNeighbor = myClassifiedDeviceFilter[i];

                // now run through starting with the current inferior's neighbor
                // to the right hand side.  There is no need to check points
                // to the left of the inferior as they've already been
                // checked.
                for (int j = i + 1; j < myClassifiedDeviceFilter.Count; ++j)
                {
                    ClassifiedDevice SuperiorNeighbor = myClassifiedDeviceFilter[j];

                    // how much overlaps?
                    // Note that the area below the line is 0.  This
                    // takes advantage of the sorting going on above.
                    float overlap = 0;

                    if (SuperiorNeighbor.MyRightEdgeFreqMHz > InferiorNeighbor.MyLeftEdgeFreqMHz &&
                        SuperiorNeighbor.MyLeftEdgeFreqMHz <= InferiorNeighbor.MyLeftEdgeFreqMHz)
                    {
                        overlap = SuperiorNeighbor.MyRightEdgeFreqMHz - InferiorNeighbor.MyLeftEdgeFreqMHz;
                    }
                    else if (SuperiorNeighbor.MyRightEdgeFreqMHz >= InferiorNeighbor.MyRightEdgeFreqMHz &&
                        SuperiorNeighbor.MyLeftEdgeFreqMHz < InferiorNeighbor.MyRightEdgeFreqMHz)
                    {
                        overlap = InferiorNeighbor.MyRightEdgeFreqMHz - SuperiorNeighbor.MyLeftEdgeFreqMHz;
                    }
                    else if (SuperiorNeighbor.MyLeftEdgeFreqMHz > InferiorNeighbor.MyLeftEdgeFreqMHz &&
                        SuperiorNeighbor.MyRightEdgeFreqMHz < InferiorNeighbor.MyRightEdgeFreqMHz)
                    {
                        overlap = SuperiorNeighbor.MyRightEdgeFreqMHz - SuperiorNeighbor.MyLeftEdgeFreqMHz;
                    }


                    // You can modify the MaxOverlapPercentage to allow signals closer to
                    // being right on top of each other.  This provides the more confidence
                    // but there's a real chance to miss real signals
                    if (overlap > 0 && ((overlap / (SuperiorNeighbor.MyRightEdgeFreqMHz - SuperiorNeighbor.MyLeftEdgeFreqMHz)) > MaxOverlapPercentage))
                    {
                        // Remove the overlapping neighbor to the right and check the
                        // one that moves into its place.
                        myClassifiedDeviceFilter.Remove(SuperiorNeighbor);
                        // Steps back so the device that moved into slot j is checked against the
                        // same earlier one.
                        j--;

                    }
                }
            }
        }

        /// <summary>
        /// Runs under MyDataLocker. At most MaxClassifiersToDisplay filter entries are offered to
        /// the shared collection, in filter order.
        /// </summary>
        private void UpdateClassifiedDeviceCollection()
        {
            lock (MyDataLocker)
            {
                // collection of filters
                int count = 1;
                foreach (ClassifiedDevice cd in MyClassifiedDeviceFilter)
                {
                    // cap the number of classifiers to display
                    if (count > Properties.Settings.Default.MaxClassifiersToDisplay)
                        break;

                    bool bAdded = MyClassifiedDeviceCollection.AddUnique(cd);

                    // Notifies only for a newly added device not found in the last minute's log.
                    // Never notifies once a TypeInitializationException has come from the
                    // notification call.
                    if (bAdded && !DupeInSweepTimeSeries(cd) && !myBrokenGrowlerFlag)
                    {
                        // This is a fantastic way to wind up with hundreds of Growls if you have
                        // a bad Growler install.
                        try
                        {
                            RalnoVan.Growler.Instance.SendNotification(
                                cd.MyName + " located at " + cd.MyFrequency.ToString(Resources.GetString("FrequencyFormatString")) + " Mhz.",
                                Growler.NotificationTypes.Transmitter);
                        }
                        catch (TypeInitializationException e)
                        {
                            // Set once and never cleared, so a broken Growl setup costs one failed
                            // attempt per engine instead of one per device.
                            myBrokenGrowlerFlag = true;
                            MyOperationsLog.Warn(e.Message);
                        }
                    }

                    count++;
                }

                // Pruning first keeps the log to the last minute before stale devices are added
                // below.
                PruneLogItems();

                // Delete keys that go stale before the 1 second expiration boundry
                DateTime ExpirationBoundry = DateTime.Now - TimeSpan.FromSeconds(1);
                // Devices not updated within the last second move to the log. If one with the same
                // signature name and frequency is added again within a minute, its notification is
                // held back.
                for (int i = 0; i < MyClassifiedDeviceCollection.Count; ++i)
                {
                    if (MyClassifiedDeviceCollection[i].MyLastUpdateTime < ExpirationBoundry)
                    {
                        // Add it to the log then remove from the list
                        AddToTimeSeries(MyClassifiedDeviceCollection[i]);
                        MyClassifiedDeviceCollection.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }
}
