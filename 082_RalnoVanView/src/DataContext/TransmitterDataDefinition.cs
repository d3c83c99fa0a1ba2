/*
 * Holds one detected transmitter: a name, a score, its center frequency as a step index and in
 * MHz, a start frequency, MHz per step, two RSSI maxima, an RSSI outline array and a display-all
 * flag. All members are unchecked auto-properties.
 */
using System.Diagnostics.CodeAnalysis;

namespace RalnoVan.View.DataContext
{
    [SuppressMessage ("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "Text must be tested for empty string")]
    [SuppressMessage ("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Required for Object Property tree")]
    [SuppressMessage ("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Named consistently with other namespaces")]
	public class TransmitterDataDefinition
    {
        /// <summary>
        /// A step index, unlike ItsCenterFreqMhz; no code here derives one from the other.
        /// </summary>
        public int ItsCenterFreqIndex { get; set; }

        public float ItsCenterFreqMhz { get; set; }

        public int ItsClassifierMaxRssi { get; set; }

        public bool ItsDisplayAllFlag { get; set; }

        public float ItsMhzPerStep { get; set; }

        public string ItsName { get; set; }

        public int[] ItsOutlineRssiArray { get; set; }

        public float ItsScore { get; set; }

        public float ItsStartFreqMhz { get; set; }

        public int ItsTransmitterMaxRssi { get; set; }
	}
}
