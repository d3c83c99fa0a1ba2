/*
 * Exports the shared group members table view model under its base type. MEF constructs it with
 * the event aggregator, network data provider and access point color provider, which are all
 * passed unchanged to the base class.
 */
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.WiFi.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;

namespace Macssider.ViewModels
{
    [Export(typeof(GroupMembersTableViewModel))]
    public class MacssiderGroupMembersTableViewModel : GroupMembersTableViewModel
    {
        [ImportingConstructor]
        public MacssiderGroupMembersTableViewModel(IEventAggregator eventAggregator, NetworkDataProvider networkDataProvider, AccessPointColorProvider accessPointColorProvider) : base(eventAggregator, networkDataProvider, accessPointColorProvider)
        {
        }
    }
}
