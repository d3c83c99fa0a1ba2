using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The radio standards (802.11 b/a/g/n/ac/ax/be) seen so far, gathered as flags.
    /// </summary>
    public class PhyTypeInfo
    {
        public PhyTypes ItsPhyTypes { get; private set; }

        public void AddPhyType(PhyTypes phyType)
        {
            ItsPhyTypes |= phyType;
        }

        public bool Has(PhyTypes phyType)
        {
            return phyType != PhyTypes.Unknown && (ItsPhyTypes & phyType) == phyType;
        }

        /// <summary>
        /// The set standards' names joined with "/", e.g. "B/G/N". Each bit is named by its first
        /// declared name: Enum.ToString would list PhyTypes' second name for 0 with every value.
        /// </summary>
        public override string ToString()
        {
            return string.Join("/", BitNames.Where(bit => Has(bit.Key)).Select(bit => bit.Value));
        }

        private static readonly KeyValuePair<PhyTypes, string>[] BitNames = typeof(PhyTypes)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .GroupBy(field => (PhyTypes)field.GetValue(null))
            .Select(names => new KeyValuePair<PhyTypes, string>(names.Key, names.First().Name))
            .ToArray();
    }
}
