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

        public override string ToString()
        {
            return ItsPhyTypes == PhyTypes.Unknown ? string.Empty : ItsPhyTypes.ToString().Replace(", ", "/");
        }
    }
}
