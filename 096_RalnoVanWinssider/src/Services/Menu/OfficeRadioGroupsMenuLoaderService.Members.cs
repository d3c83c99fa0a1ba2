using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Winssider.Services.Menu
{
    public partial class OfficeRadioGroupsMenuLoaderService
    {
        /// <summary>
        /// The Office edition's grouping and band menu is its base's (the built GroupType has no vendor or ad hoc
        /// grouping for this class's own two items).
        /// </summary>
        [ImportingConstructor]
        public OfficeRadioGroupsMenuLoaderService(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }
    }
}
