/*
 * Holds the result for one Bluetooth detection: a detected flag, a confidence, a name, a start and
 * stop frequency in MHz, and a list of per-tooth power values. Every member is an auto-property
 * with no checks, so its values are whatever the producer stores.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace RalnoVan.View.DataContext
{
    [SuppressMessage ("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "Text must be tested for empty string")]
    [SuppressMessage ("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "because the Property System must access the object intances")]
    [SuppressMessage ("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Named consistently with other namespaces")]
    public class BluetoothDataDefinition
    {
        public bool ItsBluetoothDetectedFlag { get; set; }

        public float ItsConfidence { get; set; }

        public string ItsName { get; set; }

        public float ItsStartFreqMhz { get; set; }

        public float ItsStopFreqMhz { get; set; }

        /// <summary>
        /// Null until assigned; no count or order is enforced between this list and the frequency
        /// range.
        /// </summary>
        public List<float> ItsToothPowerList { get; set; }
    }
}
