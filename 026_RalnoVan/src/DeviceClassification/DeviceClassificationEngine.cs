using System;
using System.Collections.Generic;
using System.Threading;
using RalnoVan.Model;
using RalnoVan.Properties;

namespace RalnoVan.DeviceClassification
{
    using Settings = RalnoVan.Properties.Settings;
    /// <summary>
    /// Contains and manages the device fingerprints.  This class runs in a seperate thread to analyze 
    /// The RSSI collection and try and match it to known device finger prints.
    /// </summary>
    public sealed class DeviceClassificationEngine
    {
        /// <summary>
        /// Class constructor. Starts the background classification thread.
        /// </summary>
        /// <param name="transmitters"></param>
        /// <param name="activeSignatures"></param>
        public DeviceClassificationEngine(ClassifiedDeviceCollection transmitters, List<ClassifierSignature> activeSignatures)
        {
            MyClassifiedDeviceCollection = transmitters;
            MyActiveSignatures = activeSignatures;
            MyClassifiedDeviceTempCollection = new ClassifiedDeviceCollection();
            MyNoiseFloor = IncomingSweepCollection.Instance.MyDeviceModel.MyExpectedNoiseFloorRssi;

            MyTerminateEvent = new ManualResetEvent(false);
            MyDataAvailableEvent = new ManualResetEvent(false);

            // The order matters: WaitAny reports the lowest signalled index, so termination (0)
            // wins over new data (1).
            _waitHandles = new WaitHandle[] { MyTerminateEvent, MyDataAvailableEvent };

            // A background thread does not keep the process alive if Dispose is never called.
            MyOutlineThread = new Thread(ClassifierThreadFunc)
            {
                IsBackground = true,
                Priority = ThreadPriority.BelowNormal
            };
            MyOutlineThread.Start();
        }

        /// <summary>
        /// Whether a shutdown of the background thread has been requested
        /// </summary>
        private bool ShutdownPending
        {
            get
            {
                bool shutdownPending;
                lock (_shutdownLock)
                {
                    shutdownPending = _shutdownPending;
                }
                return shutdownPending;
            }
            set
            {
                lock (_shutdownLock)
                {
                    _shutdownPending = value;
                }
            }
        }
        private bool _shutdownPending;
        private readonly object _shutdownLock = new object();
        private readonly object _dataLock = new object();
        private readonly WaitHandle[] _waitHandles;

        /// <summary>
        /// Collection of transmitters classified
        /// </summary>
        public ClassifiedDeviceCollection MyClassifiedDeviceCollection { get; private set; }

        /// <summary>
        /// Temporary device collection so we can check for overlaps
        /// </summary>
        private ClassifiedDeviceCollection MyClassifiedDeviceTempCollection { get; set; }

        /// <summary>
        /// The noise floor.  RSSI level above which we should be looking for signals
        /// </summary>
        public int MyNoiseFloor { get; set; }

        /// <summary>
        /// Latest RSSI from a sweep - this needs to be normalized!
        /// </summary>
        private float[] MyAmplitudes { get; set; }

        private float[] MyDensities { get; set; }
        
        /// <summary>
        /// The thread doing all the real work
        /// </summary>
        private Thread MyOutlineThread { get; set; }

        /// <summary>
        /// Manual Event for termination
        /// </summary>
        private ManualResetEvent MyTerminateEvent { get; set; }

        /// <summary>
        /// Manual Event when there is new data
        /// </summary>
        private ManualResetEvent MyDataAvailableEvent { get; set; }

        /// <summary>
        /// The list holding the signatures used
        /// </summary>
        public List<ClassifierSignature> MyActiveSignatures { get; set; }

        /// <summary>
        /// Shut Down  the background thread
        /// </summary>
        public void Dispose()
        {
            //cause the thread to terminate
            MyTerminateEvent.Set();
            // Set after the event; the thread loop itself only checks the event.
            ShutdownPending = true;
            if (MyOutlineThread != null)
            {
                // Wait up to one second, then force the thread down. The loop sleeps for 1 s per
                // pass, so a Join can time out.
                if (!MyOutlineThread.Join(1000))
                {
                    MyOutlineThread.Abort();
                }
                MyOutlineThread = null;
            }
        }

        /// <summary>
        /// See if transmitters are specifically defined by frequency and amplitude
        /// </summary>
        /// <param name="amplitudes"></param>
        /// <param name="densities"></param>
        public void ClassifyTransmitters(float[] amplitudes, float[] densities)
        {
            // The pair is swapped under the data lock, so the thread reads both arrays of one sweep.
            lock (_dataLock)
            {
                MyAmplitudes = amplitudes;
                MyDensities = densities;
            }
            // This is a manual-reset event, so it stays set until the thread clears it after
            // processing; sweeps arriving meanwhile only replace the arrays.
            MyDataAvailableEvent.Set();
        }

        /// <summary>
        /// The classifier thread func.
        /// </summary>
        private void ClassifierThreadFunc()
        {
            while (true)
            {
                int index = WaitHandle.WaitAny(_waitHandles);
                if (index == 0)
                {
                    //time to die
                    return;
                }

                if (Settings.Default.DensityDisplayTransmitters && MyActiveSignatures != null)
                {
                    IdentifyTransmittersFromDensityLine();
                }
                // Reset after processing, so a sweep that arrives during a pass is handled by the
                // next pass.
                MyDataAvailableEvent.Reset();
                // This caps classification at roughly one pass per second, whatever the sweep
                // rate.
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// See if transmitters are specifically defined by frequency and amplitude
        /// </summary>
        private void IdentifyTransmittersFromDensityLine()
        {
            // Signal floor: the expected noise floor plus the user-set gap, in RSSI units.
            int classifyThreshold = IncomingSweepCollection.Instance.MyDeviceModel.MyExpectedNoiseFloorRssi +
                                    Settings.Default.OutlineNoiseFloorGap;
            
            #region Identify Devices


            float[] rssiToAmpTable = IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable;

            float[] amplitudes;
            float[] densities;
            lock (_dataLock)
            {
                amplitudes = MyAmplitudes;
                densities = MyDensities;
            }

                // The temporary collection is rebuilt on every pass.
                MyClassifiedDeviceTempCollection.Clear();

                IncomingSweepCollection incomingSweep = IncomingSweepCollection.Instance;

                //loop through the classifiers to see if we match them
                foreach (var classifier in MyActiveSignatures)
                {
                    int maxDist = classifier.MyMaxDistance;

                    //check each center frequency of the signature
                    for (int ii = 0; ii < classifier.MyCenterFreqArray.Count; ii++)
                    {
                        //only check center frequencies that lie within our frequency bounds
                        if (classifier.LeftEdgeMhz(ii) >= incomingSweep.MyDeviceModel.MyMinFrequencyMhz &&
                            classifier.RightEdgeMhz(ii) <=
                            IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz)
                        {
                            float centerfreq = classifier.MyCenterFreqArray[ii];
                            int freq_pt = incomingSweep.MhzToFreqPt(centerfreq);

                            //Get maximum amplitude over the points around the center frequency
                            float captured_max = 0;
                            // The window of 14 bins runs from freq_pt-7 up to freq_pt+6, because
                            // the upper bound is exclusive.
                            for (int ix = freq_pt - 7; ix < freq_pt + 7; ix++)
                            {
                                if (ix < 0 || ix >= amplitudes.Length)
                                    continue;
                                captured_max = Math.Max(captured_max, amplitudes[ix]);
                            }

                            // The signature line is zero-based, so this is the peak height above
                            // its own floor.
                            float center_ampl = classifier.MySignatureAmplitudeLine[classifier.MyCenterIndex];

                            //adjustment factor based on comparison of the sweeps max point to the center frequency of the device:
                            float amplitudeModifier = center_ampl - captured_max;

                            // Skip unless the captured peak clears the threshold by at least half
                            // the signature height.
                            if (captured_max - classifyThreshold < center_ampl / 2)
                                continue;

                            float left_edgemhz = classifier.LeftEdgeMhz(ii);

                            float[] amplitudesForTransmitterAsAmps =
                                new float[classifier.MySignatureAmplitudeLine.Length];
                            float[] captsLocDiff = new float[classifier.MySignatureAmplitudeLine.Length];
                            float[] densitiesForTransmitter = new float[classifier.MySignatureAmplitudeLine.Length];

                            //index up to the width of the signature, adapting to frequecy converted bin position
                            for (int jj = 0; jj < classifier.MySignatureAmplitudeLine.Length; ++jj)
                            {
                                //amplitude at specific point converted across from left edge of current transmitter signature we
                                //are checking through the mhz per point curr device (floating point division and progression)
                                float oldAmp = classifier.MySignatureAmplitudeLine[jj];
                                float mhz = left_edgemhz + (jj * classifier.MyFreqRes);
                                int currtPt = incomingSweep.MhzToFreqPt(mhz);

                                //define a location difference to contain the difference between the amplitude converted in the spot
                                //from our transmitter and the captured sweep; 
                                float low = float.MaxValue;
                                // Search the 4 bins from currtPt-2 to currtPt+1 for the sweep
                                // value closest to the shifted signature point.
                                for (int ix = currtPt - 2; ix < currtPt + 2; ix++)
                                {
                                    if (ix < 0 || ix >= amplitudes.Length)
                                        continue;
                                    float cur = System.Math.Abs(
                                        amplitudes[ix] - oldAmp + amplitudeModifier);
                                    if (cur >= low)
                                        continue;

                                    // Bins with no in-range neighbour stay 0 in all three arrays.
                                    amplitudesForTransmitterAsAmps[jj] = amplitudes[ix];
                                    captsLocDiff[jj] = cur;
                                    densitiesForTransmitter[jj] = densities[ix];

                                    low = cur;
                                }
                            }


                            //If any captured amplitude is above the captured maximum we are not interested
                            bool outsideThreshold = false;
                            // A match is rejected when the best-fit sweep point rises above the
                            // peak near the center.
                            for (int z = 0; z < amplitudesForTransmitterAsAmps.Length; z++)
                            {
                                if (amplitudesForTransmitterAsAmps[z] <= captured_max)
                                    continue;

                                outsideThreshold = true; 
                                break;
                            }

                            if (outsideThreshold) 
                                continue;

                            

                            //Create a working copy of the signature density data.  This gets sorted so can't use the same version
                            float[] densitiesForTransmitterSorted = (float[])densitiesForTransmitter.Clone();

                            Array.Sort(densitiesForTransmitterSorted);

                            //Get the middle most value - median not average!
                            float medianDensity = densitiesForTransmitterSorted[(densitiesForTransmitterSorted.Length) / 2];

                            //Moving on if the Median Density is less than the user set minimum value
                            if (medianDensity < classifier.MyMinDensity)
                                continue;

                            //Determine the average locdif (same as locmeas) - locmeas is average distance frm signiture line
                            float numberOfPts = 0;
                            float locmeasTotalForAllOutlinePoints = 0;

                            for (int j = 0; j < classifier.MySignatureAmplitudeLine.Length; j++)
                            {
                                double sigAmp = classifier.MySignatureAmplitudeLine[j] - amplitudeModifier;

                                // Only points above the threshold whose density lies within
                                // [median/2, 1.5*median] and above the minimum count toward the
                                // fit.
                                if (sigAmp < classifyThreshold
                                    || densitiesForTransmitter[j] < medianDensity / 2
                                    || densitiesForTransmitter[j] < classifier.MyMinDensity
                                    || densitiesForTransmitter[j] > 1.5 * medianDensity
                                    )
                                    continue;

                                locmeasTotalForAllOutlinePoints += captsLocDiff[j];
                                numberOfPts++;
                            }

                            //Skip if we don't have enough data
                            if (numberOfPts < classifier.MySignatureAmplitudeLine.Length / 2)
                                continue;

                            //locmeas average
                            float locmeas = locmeasTotalForAllOutlinePoints / numberOfPts;

                            if (locmeas >= 2 * maxDist)
                                continue;

                            // This maps 0 to 1 and 2*maxDist to 0. For example, locmeas 10 with
                            // maxDist 20 gives 0.75.
                            float relative_locmeas = 1 - 0.5f * locmeas / maxDist;

                            //if above the threshold, displace classified dev
                            if (relative_locmeas >=
                                (classifier.MyConfidenceThreshold/100f))
                            {
                                ClassifiedDevice dev = new ClassifiedDevice(classifier, relative_locmeas, ii,
                                    rssiToAmpTable[(int) captured_max]);
                                // The raw fraction is shown before the sign, for example "0.75%",
                                // not "75%".
                                dev.MyName = dev.MyClassifierSignature.MyName + string.Format(" - {0}%",
                                    relative_locmeas);
                                MyClassifiedDeviceTempCollection.AddUnique(dev);
                            }
                        }
                    }
                }
            #endregion

            RemoveOverlappingTransmitters();

            UpdateClassifiedDeviceCollection();
        }

        /// <summary>
        /// Removes overlapping transmitters so that we only show one at a time
        /// </summary>
        private void RemoveOverlappingTransmitters()
        {
            if (MyClassifiedDeviceTempCollection.Count < 2)
                return;

            // Sort first, so that on overlap the earlier device by the collection's ordering is
            // kept and later ones are removed.
            MyClassifiedDeviceTempCollection.Sort();

            for (int outerLoop = 0; outerLoop < MyClassifiedDeviceTempCollection.Count - 1; outerLoop++)
            {
                ClassifiedDevice outerDevice = MyClassifiedDeviceTempCollection[outerLoop];

                for (int innerLoop = outerLoop + 1; innerLoop < MyClassifiedDeviceTempCollection.Count; innerLoop++)
                {
                    ClassifiedDevice innerDevice = MyClassifiedDeviceTempCollection[innerLoop];
                    float overLapLength = 0;
                    if (innerDevice.MyRightEdgeFreqMHz > outerDevice.MyLeftEdgeFreqMHz &&
                        innerDevice.MyLeftEdgeFreqMHz <= outerDevice.MyLeftEdgeFreqMHz)
                    {
                        //right edge lies within outer window so remove it
                        overLapLength = innerDevice.MyRightEdgeFreqMHz - outerDevice.MyLeftEdgeFreqMHz;
                    }
                    else if (innerDevice.MyRightEdgeFreqMHz >= outerDevice.MyRightEdgeFreqMHz &&
                             innerDevice.MyLeftEdgeFreqMHz < outerDevice.MyRightEdgeFreqMHz)
                    {
                        //lLeft edge lies withing outer window so remove it
                        overLapLength = outerDevice.MyRightEdgeFreqMHz - innerDevice.MyLeftEdgeFreqMHz;
                    }
                    else //See if the inner one lies entirely within the outer one
                    if (innerDevice.MyLeftEdgeFreqMHz > outerDevice.MyLeftEdgeFreqMHz &&
                             innerDevice.MyRightEdgeFreqMHz < outerDevice.MyRightEdgeFreqMHz)
                    {
                      overLapLength = innerDevice.MyRightEdgeFreqMHz - innerDevice.MyLeftEdgeFreqMHz;
                    }
                    if (overLapLength > 0)
                    {
                        // Overlap is measured as a fraction of the inner device's own width; it
                        // must exceed half for removal.
                        if (overLapLength / (innerDevice.MyRightEdgeFreqMHz - innerDevice.MyLeftEdgeFreqMHz) >
                    MaxOverlapPercentage)
                        {
                            if (MyClassifiedDeviceTempCollection.Remove(innerDevice) == true)
                            {
                                // Step back so the element that moved into this slot is still
                                // checked.
                                --innerLoop; //account for the element being gone
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The maximum amount of overlap that  that is tolerated before hiding a displayed transmitter
        /// </summary>
        protected float MaxOverlapPercentage
        {
            get
            {
                return _maxOverlapPercentage;
            }
            set
            {
                _maxOverlapPercentage = value;
            }
        }
        private float _maxOverlapPercentage = 0.5f;
        
        /// <summary>
        /// Updates the global classified Device collection, showing and removing devices
        /// </summary>
        private void UpdateClassifiedDeviceCollection()
        {
            // Lock the shared collection, which other code is expected to lock too.
            lock (MyClassifiedDeviceCollection)
            {
                //Limit the number of classified devices displayed
                int counter = 1;
                foreach (ClassifiedDevice classifiedDevice in MyClassifiedDeviceTempCollection)
                {
                    // Only the first MaxClassifiersToDisplay devices in sorted order are offered
                    // to the shared collection.
                    if (counter > Settings.Default.MaxClassifiersToDisplay)
                    {
                        break;
                    }
                    else
                    {
                        // A notification is sent only when AddUnique reports a new entry.
                        if (MyClassifiedDeviceCollection.AddUnique(classifiedDevice) == true)
                        {
                            Growler.Instance.SendNotification(classifiedDevice.MyName  + " transmitter found at " + classifiedDevice.MyFrequency.ToString("0.00") + "Mhz", Growler.NotificationTypes.Transmitter);
                        }                        
                    }
                    counter++;
                }

                // Devices not updated in the last second are removed; with the 1 s sleep per pass,
                // a device must match on nearly every pass to stay shown.
                DateTime amnesiaTime = DateTime.Now - TimeSpan.FromSeconds(1);
                for (int pos = 0; pos < MyClassifiedDeviceCollection.Count; pos++)
                {
                    if (MyClassifiedDeviceCollection[pos].MyLastUpdateTime >= amnesiaTime)
                        continue;

                    MyClassifiedDeviceCollection.RemoveAt(pos);
                    // Step back after RemoveAt so the next element is not skipped.
                    --pos;
                }
            }
        }       
    }
}
