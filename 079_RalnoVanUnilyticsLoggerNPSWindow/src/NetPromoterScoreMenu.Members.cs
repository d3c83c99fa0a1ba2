using System.ComponentModel.Composition;
using System.Windows;
using Chanalyzer.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.UnilyticsLogger.Events;
using RalnoVan.View;
using RalnoVan.ViewModel;

namespace RalnoVan.UnilyticsLogger.NPS.Windows
{
    public partial class NetPromoterScoreMenu
    {
        /// <summary>
        /// Gives the survey's view model the command that shows the survey, and puts Send Feedback,
        /// which runs it, under Help; the item shows only while usage data may be collected, as the
        /// survey itself.
        /// </summary>
        [ImportingConstructor]
        public NetPromoterScoreMenu(IMenuService menuService, IEventAggregator eventBroker, OptInStateSynchronizer optInStateSynchronizer,
            NetPromoterScoreViewModel netPromoterScoreViewModel, NetPromoterScoreView netPromoterScoreView)
        {
            this.menuService = menuService;
            this.eventBroker = eventBroker;
            this.optInStateSynchronizer = optInStateSynchronizer;
            this.netPromoterScoreViewModel = netPromoterScoreViewModel;
            this.netPromoterScoreView = netPromoterScoreView;

            netPromoterScoreViewModel.ItsShowNetPromoterScoreViewCommand = new DelegateCommand(() => netPromoterScoreView.Visibility = Visibility.Visible);
            netPromoterScoreMenuItem = new MGMenuItem("Send Feedback", 15);
            netPromoterScoreMenuItem.ItsCommand = netPromoterScoreViewModel.ItsShowNetPromoterScoreViewCommand;
            netPromoterScoreMenuItem.ItsVisibilityFlag = optInStateSynchronizer.ItsOptInFlag;
            menuService.AddMenuItem(netPromoterScoreMenuItem, menuService.ItsMenuFactory.HelpMenuItem);
            eventBroker.GetEvent<UnilyticsLoggerCollectionStatusChangeEvent>().Subscribe(optedIn => netPromoterScoreMenuItem.ItsVisibilityFlag = optedIn, true);
        }
    }
}
