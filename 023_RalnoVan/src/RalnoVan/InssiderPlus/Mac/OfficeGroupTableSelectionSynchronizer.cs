using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Mac.Interfaces;
using RalnoVan.Inssider.Mac.Services;

namespace RalnoVan.InssiderPlus.Mac
{
    /// <summary>
    /// This program's group table synchronizer, which its UI composer starts; the shared base does
    /// the work.
    /// </summary>
    [Export(typeof(IGroupTableSelectionSynchronizer))]
    public class OfficeGroupTableSelectionSynchronizer : GroupTableSelectionSynchronizer
    {
        [ImportingConstructor]
        public OfficeGroupTableSelectionSynchronizer(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }
    }
}
