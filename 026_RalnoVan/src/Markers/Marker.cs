using RalnoVan.Infrastructure.Drawing;

namespace RalnoVan.Markers
{
    /// <summary>
    /// A frequency marker on the spectrum graphs, with the readings taken at its frequency
    /// (null until a sweep has been read there).
    /// </summary>
    public class Marker
    {
        public Marker(float frequencyMhz, Color color)
        {
            ItsFrequencyMhz = frequencyMhz;
            ItsColor = color;
        }

        public float ItsFrequencyMhz { get; set; }

        public Color ItsColor { get; set; }

        public float? ItsAverage { get; set; }

        public float? ItsCurrent { get; set; }

        public float? ItsMax { get; set; }

        /// <summary>
        /// The share (percent) of sweeps above the utilization threshold at the marker's frequency.
        /// </summary>
        public float? ItsUtilization { get; set; }
    }
}
