using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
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
        private readonly IEventAggregator _eventAggregator;

        [ImportingConstructor]
        public SelectedGroupTypeSynchronizer(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public GroupType ItsSelectedGroupType { get; private set; }

        /// <summary>
        /// Keeps the chosen group type and, when it is another than before, tells the listeners of
        /// GroupTypeSelectedEvent; a listener that passes the type it is told back (the drop-down's
        /// view model) is not told again.
        /// </summary>
        public void SynchronizeWithGroupType(GroupType groupType, GroupTypeSelectionSourceType groupTypeSelection)
        {
            if (groupType == ItsSelectedGroupType)
            {
                return;
            }
            ItsSelectedGroupType = groupType;
            _eventAggregator.GetEvent<GroupTypeSelectedEvent>().Publish(new GroupTypeSelectionInfo(groupType, groupTypeSelection));
        }
    }
}
