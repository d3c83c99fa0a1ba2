/*
 * Mirrors the selected group type as an integer index for a dropdown and passes choices on to the
 * shared synchronizer. Setting the index casts it to GroupType, hands it to the synchronizer with
 * Dropdown as the source, and then raises a property change. At construction and on every
 * group-type-selected event, the synchronizer's current type is written back through that same
 * setter. Each of those updates therefore also calls the synchronizer again.
 */
using System;
using RalnoVan.Infrastructure.ViewModels;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Enums;

namespace RalnoVan.NetworksPresenter.Mac.ViewModels
{
    [Export]
    public class GroupTypeSelectorViewModel : NotificationObject
    {
        readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private int _selectedGroupTypeIndex;
        private IEventAggregator _eventAggregator;

        public int ItsSelectedGroupTypeIndex
        {
            get
            {
                return _selectedGroupTypeIndex;
            }
            set
            {
                _selectedGroupTypeIndex = value;
                // The dropdown index is used directly as the enum value, so index 2 becomes the
                // GroupType member whose value is 2; the item order must match the enum.
                _selectedGroupTypeSynchronizer.SynchronizeWithGroupType((GroupType)_selectedGroupTypeIndex, GroupTypeSelectionSourceType.Dropdown);
                RaisePropertyChanged(() => ItsSelectedGroupTypeIndex);
            }
        }

        [ImportingConstructor]
        public GroupTypeSelectorViewModel(IEventAggregator eventAggregator, SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer)
        {
            this._eventAggregator = eventAggregator;
            this._selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            initializeProperties();
            initializeCallbacks();
        }

        void initializeProperties()
        {
            synchronizeWithGroupType(_selectedGroupTypeSynchronizer.ItsSelectedGroupType);
        }

        void initializeCallbacks()
        {
            _eventAggregator.GetEvent<GroupTypeSelectedEvent>().Subscribe(onGroupSelectedEvent);
        }

        void synchronizeWithGroupType(GroupType groupType)
        {
            ItsSelectedGroupTypeIndex = (int)groupType;
        }

        void onGroupSelectedEvent(GroupTypeSelectionInfo groupTypeInfo)
        {
            synchronizeWithGroupType(groupTypeInfo.ItsGroupType);
        }
    }
}
