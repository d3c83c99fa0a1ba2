using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Services
{
    public partial class PhyTypesComparer
    {
        /// <summary>
        /// A phy type name's place: its PhyTypeEnum value (a, b, g, n, ac, ax, be in that order;
        /// case-insensitive). Any other name sorts after them.
        /// </summary>
        private static int GetPhysTypeIdx(string phyType)
        {
            PhyTypeEnum value;
            if (phyType != null && System.Enum.TryParse(phyType.Trim(), true, out value) && value != PhyTypeEnum.Unknown)
            {
                return (int)value;
            }
            return int.MaxValue;
        }
    }
}
