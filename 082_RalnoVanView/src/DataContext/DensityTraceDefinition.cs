/*
 * Holds per-step trace arrays for a density display: average power and average RSSI, current and
 * maximum RSSI, density, and a peak amplitude in dBm. No length is enforced across the arrays;
 * each stays null until assigned.
 */
using System.Diagnostics.CodeAnalysis;

namespace RalnoVan.View.DataContext
{
    [SuppressMessage ("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "Text must be tested for empty string")]
    [SuppressMessage ("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Required for Object Property tree")]
    [SuppressMessage ("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Named consistently with other namespaces")]
	public class DensityTraceDefinition
    {
        public float[] ItsAveragePowerInRssiPerStep { get; set; }

        public float[] ItsAverageRssiPerStep { get; set; }

        public int[] ItsCurrentRssiPerStep { get; set; }

        public float[] ItsDensityPerStep { get; set; }

        public float ItsMaxAmplitudeDbm { get; set; }

        public int[] ItsMaxRssiPerStep { get; set; }
    }
}
