/*
 * Makes the base group type selector available through MEF without changing its behaviour, passing
 * the imported event aggregator and group type synchronizer straight to the base constructor.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Office;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using Microsoft.Practices.Prism.PubSubEvents;
using RalnoVan.WiFi;
using Microsoft.Practices.Prism;
using RalnoVan.Infrastructure;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    [Export]
    public class OfficeGroupTypeSelectorViewModel : GroupTypeSelectorViewModel
    {
        /// <summary>
        /// MEF calls this constructor and supplies both arguments from exported parts.
        /// </summary>
        [ImportingConstructor]
        public OfficeGroupTypeSelectorViewModel(Infrastructure.Events.IEventAggregator eventAggregator,
            Inssider.Interfaces.ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer)
            : base(eventAggregator, selectedGroupTypeSynchronizer)
        {
        }
    }
}
