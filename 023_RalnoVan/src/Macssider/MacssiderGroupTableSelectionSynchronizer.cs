/*
 * Exports the group table selection synchronizer under its interface; MEF builds it through the
 * importing constructor, which passes the event aggregator straight to the base class.
 */
using RalnoVan.Inssider.Mac.Services;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Mac.Interfaces;

namespace Macssider
{
    [Export(typeof(IGroupTableSelectionSynchronizer))]
    public class MacssiderGroupTableSelectionSynchronizer : GroupTableSelectionSynchronizer
    {
        [ImportingConstructor]
        public MacssiderGroupTableSelectionSynchronizer(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }
    }
}
