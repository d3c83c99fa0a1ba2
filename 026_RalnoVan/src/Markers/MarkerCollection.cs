using System.Collections.Generic;

namespace RalnoVan.Markers
{
    /// <summary>
    /// The amplitude markers (as RSSI values) shared by the graphs, and the lock the graphs take
    /// while they walk the frequency markers.
    /// </summary>
    public class MarkerCollection
    {
        public MarkerCollection()
        {
            ItsAmplitudeMarkersRssi = new List<float>();
            ItsFrequencyMarkersLock = new object();
        }

        public List<float> ItsAmplitudeMarkersRssi { get; private set; }

        public object ItsFrequencyMarkersLock { get; private set; }
    }
}
