using System.ComponentModel.Composition;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// Holds the grouping (radio or ESSID) that every table and menu shows; one shared instance.
    /// </summary>
    [Export]
    [Export(typeof(ISelectedGroupTypeSynchronizer))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SelectedGroupTypeSynchronizer : ISelectedGroupTypeSynchronizer
    {
        public GroupType ItsSelectedGroupType { get; private set; }

        /// <summary>
        /// Keeps the chosen group type. Listeners of GroupTypeSelectedEvent are not told yet:
        /// GroupTypeSelectionInfo has no constructor to carry the choice.
        /// </summary>
        public void SynchronizeWithGroupType(GroupType groupType, GroupTypeSelectionSourceType groupTypeSelection)
        {
            ItsSelectedGroupType = groupType;
        }
    }
}
