using System.Collections.ObjectModel;
using RalnoVan.Infrastructure.Drawing;

namespace RalnoVan.Markers
{
    /// <summary>
    /// Holds the frequency markers the spectrum graphs draw and the marker table lists (it is the
    /// table's DataContext).
    /// </summary>
    public class MarkerController
    {
        private static readonly Color[] Palette =
        {
            Color.FromRgb(255, 215, 0), Color.FromRgb(0, 191, 255), Color.FromRgb(255, 105, 180), Color.FromRgb(50, 205, 50)
        };

        public MarkerController()
        {
            ItsFrequencyMarkers = new ObservableCollection<Marker>();
        }

        public ObservableCollection<Marker> ItsFrequencyMarkers { get; private set; }

        /// <summary>Adds a marker at the frequency, coloured by its place in the list.</summary>
        public Marker AddMarkerAtFrequency(float frequencyMhz)
        {
            var marker = new Marker(frequencyMhz, Palette[ItsFrequencyMarkers.Count % Palette.Length]);
            ItsFrequencyMarkers.Add(marker);
            return marker;
        }
    }
}
