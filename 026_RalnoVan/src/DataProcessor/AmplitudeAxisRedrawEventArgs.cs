using System;
using System.Linq;

namespace RalnoVan.DataProcessor
{
    /// <summary>
    /// Carries the largest amplitude values so listeners can rescale the amplitude axis when they
    /// change.
    /// </summary>
    public class AmplitudeAxisRedrawEventArgs : EventArgs
    {
        private float itsMaxDbm;
        private int itsMaxRssi;

        /// <summary>
        /// Creates an instance of an AmplitudeAxisRedrawEventArgs
        /// that hold the max values of the SpectrumData.
        /// </summary>
        /// <param name="maxRssi"></param>
        /// <param name="maxDbm"></param>
        public AmplitudeAxisRedrawEventArgs(int maxRssi, float maxDbm)
        {
            // Both values are fixed at construction; the setters are private so handlers cannot
            // change them for other listeners.
            this.ItsMaxRssi = maxRssi;
            this.ItsMaxDbm = maxDbm;
        }

        /// <summary>
        /// Gets the maximum dbm value from SpectrumData.
        /// </summary>
        public float ItsMaxDbm
        {
            get { return itsMaxDbm; }
            private set { itsMaxDbm = value; }
        }

        /// <summary>
        /// Gets the maximum rssi value from SpectrumData.
        /// </summary>
        public int ItsMaxRssi
        {
            get { return itsMaxRssi; }
            private set { itsMaxRssi = value; }
        }                
    }
}
