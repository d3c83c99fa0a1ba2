/*
 * Builds per-frequency statistics for the standard deviation view from density data. When the
 * DensityDataProcessor raises new density data, the handler does four things in turn. It computes
 * a mean amplitude line from the raw density map, then a standard deviation line, then bands at
 * ±0.5, 1, 1.5 and 2 deviations. It then copies display values into one reused line package, hands
 * that package to the view and invalidates the view. The three Create methods must run in that
 * order, because each reads arrays written by the one before. A resize refreshes the axis style
 * and frequency descriptor, and Dispose unsubscribes from both events.
 */
using System;
using RalnoVan.DataProcessor;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;
using RalnoVan.Settings;
using RalnoVan.View;
using UserInterface = a.h;

namespace RalnoVan.Controller
{
    /// <summary>
    ///     Creates the data lines for the Standard Deviation View, and
    ///     tells that view to update.
    /// </summary>
    public class StandardDeviationController : IDisposable
    {
        #region Fields (6)

        private readonly DataProcessor.DensityDataProcessor _itsDensityDataProcessor;

        /// <summary>
        /// One package object is reused for every update; the view receives the same instance each
        /// time, with its arrays replaced.
        /// </summary>
        private readonly StandardDeviationLinePackage _itsLinePackage;

        private readonly DataStore _itsDataStore;

        private readonly StandardDeviationView _itsStandardDeviationView;

        /// <summary>
        /// Used only to read the current sweep count into the package.
        /// </summary>
        private DataWindow _itsDataWindow;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        ///     Bind the StandardDeviationController to a DataStore and a StandardDeviationView.
        /// </summary>
        /// <param name="dataStore">DataStore containing data from live or a file.</param>
        /// <param name="standardDeviationView">The density chart to be controlled by this object.</param>
        public StandardDeviationController(DataWindow dataWindow, DataStore dataStore, DensityDataProcessor ddp, StandardDeviationView standardDeviationView)
        {
            _itsDataWindow = dataWindow;
            _itsDataStore = dataStore;
            _itsDensityDataProcessor = ddp;
            _itsStandardDeviationView = standardDeviationView;
            _itsLinePackage = new StandardDeviationLinePackage();
            // Subscribes at once, so density events can reach this object as soon as it is
            // constructed.
            HookEvents();
        }

        #endregion Constructors
        
        #region Methods (14) 

        #region Public Methods (1) 

        /// <summary>
        ///     Unregister for StandardDeviationController events..
        /// </summary>
        public void Dispose()
        {
            Unhook();
        }

        #endregion Public Methods 

        #region Private Methods (13) 

        /// <summary>
        ///     Create the mean line.
        /// </summary>
        /// <param name="rawDensityMap">Density map from which to build the mean line.</param>
        /// <param name="noiseFloor">RSSI value considered the lower threshold for network activity.</param>
        /// <param name="readingsPerSweep">Points per frequency axis of the chart.</param>
        private void CreateMeanLine(int[,] rawDensityMap, int noiseFloor, int readingsPerSweep)
        {
            // rawDensityMap[step, height] holds how many readings at frequency step fell at RSSI
            // height. Only heights from noiseFloor to 255 count, so the map needs at least
            // readingsPerSweep by 256 entries.
            _itsLinePackage.ItsMeanLine = new double[readingsPerSweep];
            _itsLinePackage.ItsPointsAboveNoiseFloorArray = new int[readingsPerSweep];

            for (int step = 0; step < readingsPerSweep; step++)
            {
                double sumOfAmpLevels = 0;
                int sumOfPoints = 0;

                //sum the number of points at each amplitude at each step
                for (int height = noiseFloor; height < 256; height++)
                {
                    // Mean is the count-weighted average height. For example, 3 readings at 100
                    // and 1 at 104 give 4 points and a sum of 404, so the mean is 101.
                    sumOfPoints += rawDensityMap[step, height];
                    sumOfAmpLevels += rawDensityMap[step, height] * height;
                }

                // A zero sum (no readings above the floor) gives a mean of 0 rather than dividing
                // zero by zero.
                _itsLinePackage.ItsMeanLine[step] = sumOfAmpLevels.Equals(0.0) ? 0 : sumOfAmpLevels /sumOfPoints;
                // The point count is kept so that CreateStdDevLine can divide by it.
                _itsLinePackage.ItsPointsAboveNoiseFloorArray[step] = sumOfPoints;
            }
        }

        /// <summary>
        ///     Create the standard deviation line.
        /// </summary>
        /// <param name="rawDensityMap">Density map from which to build the std dev line.</param>
        /// <param name="noiseFloor">RSSI value considered the lower threshold for network activity.</param>
        /// <param name="readingsPerSweep">Points per frequency axis of the chart.</param>
        private void CreateStdDevLine(int[,] rawDensityMap, int noiseFloor, int readingsPerSweep)
        {
            // Computes a population standard deviation: each height's squared distance from the
            // mean, weighted by its count and divided by the point count. Continuing the example,
            // 3·(100−101)² + 1·(104−101)² = 12, and 12/4 = 3, so the deviation is about 1.73.
            _itsLinePackage.ItsStdDevLine = new double[readingsPerSweep];

            //calculate variances
            for (int step = 0; step < readingsPerSweep; step++)
            {
                double variances = 0;
                for (int height = noiseFloor; height < 256; height++)
                {
                    int currentValue = rawDensityMap[step, height];
                    // Empty cells would add nothing, so they are skipped.
                    if (currentValue == 0) continue;
                    variances += Math.Pow(height - _itsLinePackage.ItsMeanLine[step], 2)*currentValue;
                }

                // A zero variance yields 0, which also covers steps with no points, where the
                // divisor would be zero.
                _itsLinePackage.ItsStdDevLine[step] = variances.Equals(0.0) ? 0 : Math.Sqrt(variances / _itsLinePackage.ItsPointsAboveNoiseFloorArray[step]);
            }
        }

        /// <summary>
        ///     Create lines above and below the mean.
        /// </summary>
        /// <param name="readingsPerSweep">Points per frequency axis of the chart.</param>
        private void CreateStdDevLines(int readingsPerSweep)
        {
            // New arrays are allocated on each call, so the view never sees a band array resized
            // in place.
            _itsLinePackage.ItsHalfSdAboveLine = new double[readingsPerSweep];
            _itsLinePackage.ItsHalfSdBelowLine = new double[readingsPerSweep];
            _itsLinePackage.ItsOneSdAboveLine = new double[readingsPerSweep];
            _itsLinePackage.ItsOneSdBelowLine = new double[readingsPerSweep];
            _itsLinePackage.ItsOneAndOneHalfSdAboveLine = new double[readingsPerSweep];
            _itsLinePackage.ItsOneAndOneHalfSdBelowLine = new double[readingsPerSweep];
            _itsLinePackage.ItsTwoSdAboveLine = new double[readingsPerSweep];
            _itsLinePackage.ItsTwoSdBelowLine = new double[readingsPerSweep];

            for (int step = 0; step < readingsPerSweep; step++)
            {
                double meanAmp = _itsLinePackage.ItsMeanLine[step];
                double stdDevAmp = _itsLinePackage.ItsStdDevLine[step];

                // With mean 101 and deviation 1.73, the one-deviation band is about 99.27 to
                // 102.73 and the two-deviation band about 97.54 to 104.46.
                _itsLinePackage.ItsHalfSdAboveLine[step] = meanAmp + stdDevAmp * .5;
                _itsLinePackage.ItsHalfSdBelowLine[step] = meanAmp - stdDevAmp * .5;
                _itsLinePackage.ItsOneSdAboveLine[step] = meanAmp + stdDevAmp;
                _itsLinePackage.ItsOneSdBelowLine[step] = meanAmp - stdDevAmp;
                _itsLinePackage.ItsOneAndOneHalfSdAboveLine[step] = meanAmp + stdDevAmp * 1.5;
                _itsLinePackage.ItsOneAndOneHalfSdBelowLine[step] = meanAmp - stdDevAmp * 1.5;
                _itsLinePackage.ItsTwoSdAboveLine[step] = meanAmp + stdDevAmp * 2;
                _itsLinePackage.ItsTwoSdBelowLine[step] = meanAmp - stdDevAmp * 2;
            }
        }

        /// <summary>
        ///     Event for new data received from DataProcessor.
        /// </summary>
        /// <param name="sender">Object that raised this event.</param>
        /// <param name="e">Arguments specific to this event.</param>
        private void DensityDataProcessor_NewDensityDataEvent(object sender, NewDensityDataEventArgs e)
        {
            int[,] rawDensityMap = e.ItsDensityMapDefinition.ItsRawDensityMap;

            // The sweep width and noise floor come from the event's device-model configuration,
            // not from the session info used in FillDescriptor.
            int readingsPerSweep = e.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep;

            int noiseFloor = e.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi;

            int[] currentRssiPerStep = e.ItsDensityTraceDefinition.ItsCurrentRssiPerStep;

            float currentLineMaxAmplitudeDbm = e.ItsDensityTraceDefinition.ItsMaxAmplitudeDbm;

            int dataCeilingRssi = e.ItsDensityMapDefinition.ItsDataCeilingRssi;

            float dataCeilingDbm = e.ItsDensityMapDefinition.ItsDataCeilingDbm;

            float noiseFloorDbm = e.ItsConfigDataDefinition.ItsNoiseFloorDbm;

            // Order matters: the deviation line reads the mean line and point counts, and the
            // bands read both lines.
            CreateMeanLine(rawDensityMap, noiseFloor, readingsPerSweep);

            CreateStdDevLine(rawDensityMap, noiseFloor, readingsPerSweep);

            CreateStdDevLines(readingsPerSweep);

            _itsLinePackage.ItsMaxAmplitudeDbm = currentLineMaxAmplitudeDbm;
            _itsLinePackage.ItsReadingsPerSweep = readingsPerSweep;
            _itsLinePackage.ItsNoiseFloorRssi = noiseFloor;
            _itsLinePackage.ItsRssiPerStep = currentRssiPerStep;
            _itsLinePackage.ItsDataCeilingRssi = dataCeilingRssi;
            _itsLinePackage.ItsDataCeilingDbm = dataCeilingDbm;
            _itsLinePackage.ItsNoiseFloorDbm = noiseFloorDbm;
            // The sweep count is taken from the DataWindow, not from the event.
            _itsLinePackage.ItsSweepCount = _itsDataWindow.ItsSweepCount;

            // The package is assigned before FillDescriptor and Invalidate, so the repaint draws
            // the new lines.
            _itsStandardDeviationView.ItsStandardDeviationLinePackage = _itsLinePackage;

            FillDescriptor();

            _itsStandardDeviationView.Invalidate();
        }

        private void FillDescriptor()
        {
            // Skipped when the session's device name equals the string from
            // UserInterface.av(2933); otherwise the frequency axis is built from the session's
            // readings per sweep and its frequency range.
            if (!_itsDataStore.ItsSessionInfo.ItsDeviceName.Equals(UserInterface.av(2933)))
            {
                FrequencyDescriptor frequencyDescriptor = new FrequencyDescriptor
                                                                                 {
                                                                                     ItsNumberOfFrequencyPoints = _itsDataStore.ItsSessionInfo.ItsReadingsPerSweep,
                                                                                     ItsMinFrequencyMhz = _itsDataStore.ItsSessionInfo.ItsMinFrequencyMhz,
                                                                                     ItsMaxFrequencyMhz = _itsDataStore.ItsSessionInfo.ItsMaxFrequencyMhz
                                                                                 };
                _itsStandardDeviationView.ItsFrequencyDescriptor = frequencyDescriptor;
            }
        }

        private void HookEvents()
        {
            _itsDensityDataProcessor.NewDensityDataEvent.ItsEvent += DensityDataProcessor_NewDensityDataEvent;
            _itsStandardDeviationView.Resize += ControlResizeHandler;
        }

        private void Unhook()
        {
            _itsDensityDataProcessor.NewDensityDataEvent.ItsEvent -= DensityDataProcessor_NewDensityDataEvent;
            _itsStandardDeviationView.Resize -= ControlResizeHandler;
        }

        private void ControlResizeHandler(object sender, EventArgs e) 
        {
            // The integer XAxisStyle setting is cast to XAxisStyles and re-applied on each resize,
            // and the descriptor is rebuilt with it.
            _itsStandardDeviationView.ItsXAxisStyle = (RalnoVan.Enum.XAxisStyles)RalnoVan.Settings.Settings.XAxisStyle;
            FillDescriptor();
        }

        #endregion Private Methods 
        #endregion Methods
    }
}
