/*
 * Contract that exposes the selected group type and accepts a group type together with the source
 * that selected it.
 */
using RalnoVan.WiFi.Enums;
using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Interfaces
{
    public interface ISelectedGroupTypeSynchronizer
    {
        GroupType ItsSelectedGroupType { get; }

        void SynchronizeWithGroupType(GroupType groupType, 
            GroupTypeSelectionSourceType groupTypeSelection);
    }
}
