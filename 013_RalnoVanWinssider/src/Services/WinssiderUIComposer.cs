/*
 * Winssider's concrete UI composer, exported as its own type so that WinssiderModuleDefinition can
 * import it. On top of the base composer's imports it adds the scanner views and view model, the
 * analyzer graph views, the help overlay and the radio-groups menu loader. Because it implements
 * IPartImportsSatisfiedNotification, MEF calls its OnImportsSatisfied once these imports are set,
 * and that is the point from which they can be relied on.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Services;

using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.NetworksPresenter.Windows.Views;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

using Microsoft.Practices.Prism.Regions;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.Winssider.Views;

namespace RalnoVan.Winssider.Services
{
    ///<inheritdoc></inheritdoc>
	[Export]
    public partial class WinssiderUIComposer : UIComposer, IPartImportsSatisfiedNotification
    {
	    #region Imports

        #region Analyzer

        [Import]
        private DataOverTimeView _dataOverTimeView;

        #region Scanner

        [Import]
        private GroupTableView _groupTableView;
        [Import]
        private GroupTypeSelectorView _groupTypeSelectorView;
        [Import]
        private GroupDetailsHeaderView _groupDetailsHeaderView;
        [Import]
        private GroupMembersTableView _groupMembersTableView;
        /// <summary>
        /// The only view model imported directly here; every other scanner entry is a view.
        /// </summary>
        [Import]
        private GroupTableViewModel _groupTableViewModel;
        [Import]
        private GroupSummaryView _groupSummaryView;

        #endregion

        [Import]
        private GraphsView _graphView;

        #endregion

        [Import]
        private HelpOverlayView _helpOverlayView;

        /// <summary>
        /// The View menu's grouping and band items (096 BaseRadioGroupsMenuLoaderService, exported only as itself, so
        /// the menu service does not load it): loaded with the views.
        /// </summary>
        [Import]
        private Menu.BaseRadioGroupsMenuLoaderService _radioGroupsMenuLoaderService;


        #endregion
    }
}
