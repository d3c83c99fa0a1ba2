/*
 * Declares the MEF-exported part of a partial class whose fields hold a menu service, an event
 * aggregator, an opt-in synchronizer, a Net Promoter Score view model and view, and one menu item.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.View;
using RalnoVan.ViewModel;
using RalnoVan.UnilyticsLogger.Services;
using Chanalyzer.Infrastructure;

namespace RalnoVan.UnilyticsLogger.NPS.Windows
{
    [Export]
    public partial class NetPromoterScoreMenu
    {
        /// <summary>
        /// These readonly fields can be assigned only in a constructor or field initializer of this
        /// class.
        /// </summary>
        readonly IMenuService menuService;
        readonly IEventAggregator eventBroker;
        readonly OptInStateSynchronizer optInStateSynchronizer;
        readonly NetPromoterScoreViewModel netPromoterScoreViewModel;
        readonly NetPromoterScoreView netPromoterScoreView;
        /// <summary>
        /// This field is not readonly, so the menu item can be created or replaced after
        /// construction.
        /// </summary>
        MGMenuItem netPromoterScoreMenuItem;
    }
}
