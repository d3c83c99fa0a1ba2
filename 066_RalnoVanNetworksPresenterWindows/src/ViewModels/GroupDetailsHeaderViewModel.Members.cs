using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    public partial class GroupDetailsHeaderViewModel
    {
        [ImportingConstructor]
        public GroupDetailsHeaderViewModel(IEventAggregator eventAggregator,
            ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer,
            IGroupDetailsSynchronizer groupDetailsSynchronizer)
        {
            _eventAggregator = eventAggregator;
            _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            _groupDetailsSynchronizer = groupDetailsSynchronizer;
        }

        /// <summary>
        /// The header's close button (GroupDetailsHeaderView binds ItsCloseCommand) closes the
        /// details pane through the group details synchronizer.
        /// </summary>
        public void OnImportsSatisfied()
        {
            ItsCloseCommand = new DelegateCommand(() => _groupDetailsSynchronizer.Close());
        }
    }
}
