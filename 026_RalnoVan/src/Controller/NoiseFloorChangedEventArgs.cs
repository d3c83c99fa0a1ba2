using System;
using RalnoVan.WiSpy;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Event args describing a noise floor change (because WiSPY has changed devices or has beeen recalibrated on one)
    /// </summary>
    public sealed class NoiseFloorChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are fixed at construction, so every handler sees the same floor and ceiling,
        /// in RSSI units like the sweep readings.
        /// </summary>
        private readonly int myDataCeiling;
        private readonly int myNoiseFloor;

        /// <summary>
        /// Instantiate a new NoiseFloorChangedEventArgs object
        /// </summary>
        /// <param name="noiseFloor">The new noise floor RSSI</param>
        /// <param name="dataCeiling">The new ceiling RSSI</param>
        public NoiseFloorChangedEventArgs(int noiseFloor, int dataCeiling)
        {
            myNoiseFloor = noiseFloor;
            myDataCeiling = dataCeiling;
        }

        /// <summary>
        /// The maximum power level that the current WiSpy device reports.  Subsequent power
        /// readings that are above this threshhold will be reported as this value.
        /// </summary>
        public int MyDataCeiling
        {
            get { return myDataCeiling; }
        }

        /// <summary>
        /// The noise floor for the current WiSpy device (power levels below this will be culled).
        /// </summary>
        public int MyNoiseFloor
        {
            get { return myNoiseFloor; }
        }
    }
}
