using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// MEF builds the Office table with the same parts as GroupTableViewModel, whose only
    /// constructor takes them.
    /// </summary>
    public partial class OfficeGroupTableViewModel
    {
        [ImportingConstructor]
        public OfficeGroupTableViewModel(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider,
            ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, GroupColorProvider groupColorProvider)
            : base(eventAggregator, networkDataProvider, selectedGroupTypeSynchronizer, groupColorProvider)
        {
        }
    }
}
