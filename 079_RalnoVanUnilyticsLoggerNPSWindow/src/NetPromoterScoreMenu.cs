using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.UnilyticsLogger.NPS.Windows.Views;
using RalnoVan.UnilyticsLogger.NPS.Windows.ViewModels;
using RalnoVan.UnilyticsLogger.Services;

namespace RalnoVan.UnilyticsLogger.NPS.Windows
{
    /// <summary>
    /// Exported through MEF, so the container builds this class and supplies its dependencies
    /// rather than callers constructing it.
    /// </summary>
    [Export]
    public class NetPromoterScoreMenu
    {
        readonly IMenuService menuService;
        readonly IEventAggregator eventBroker;
        readonly OptInStateSynchronizer optInStateSynchronizer;
        readonly NetPromoterScoreViewModel netPromoterScoreViewModel;
        readonly NetPromoterScoreView netPromoterScoreView;
        /// <summary>
        /// Not readonly, unlike the other fields, so the menu item can be assigned after
        /// construction.
        /// </summary>
        MGMenuItem netPromoterScoreMenuItem;
    }
}
