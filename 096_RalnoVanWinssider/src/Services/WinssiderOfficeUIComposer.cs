/*
 * Composes the Office edition's user interface on top of UIComposer. MEF supplies its views and
 * view models, grouped by area: the networks table, channel summary, graphs, group details,
 * ungrouped table, filter selectors, link speed, alerts, data-state control, help overlay, and the
 * alias and settings windows' view models. Once its imports are set, OnImportsSatisfied subscribes
 * two handlers. Each WiFi app-state change runs ApplicationStateContentInitialize, and each
 * successful key registration runs SetLicenseToOfficeApplication.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Views;
using RalnoVan.Inssider.Services;
using RalnoVan.LicenseModule.Enums;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.NetworksPresenter.Office.Windows.Views;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.Winssider.Resources;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.Winssider.Views;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Winssider.Helpers;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.WiFiFrontend.Events;
using RalnoVan.Inssider.Windows.ViewModels;
using Inssider.Filters.Windows.Views;
using ChannelsTableView = RalnoVan.NetworksPresenter.Office.Windows.Views.ChannelsTableView;


namespace RalnoVan.Winssider.Services
{
    [Export]

    public partial class WinssiderOfficeUIComposer : UIComposer, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Readonly and not imported, so it must be assigned in a constructor. The constructor runs
        /// before MEF fills the [Import] fields and calls OnImportsSatisfied, which uses this field
        /// to subscribe.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        private int _itsOfficeNetworksViewMinWidth;

        private bool _isNetworksTableViewSet;
        private bool _isGraphDetailsViewSet;

        //Networks Table
        [Import]
        private ChannelNetworksTableView _itsChannelNetworksTableView;
        [Import]
        private ChannelNetworksTableViewModel _itsChannelNetworksTableViewModel;

        //Channel Summary
        [Import]
        private ChannelSummaryView _itsChannelSummaryView;
        /// <summary>
        /// Because of the using alias at the top of the file, ChannelsTableView here is the type
        /// from the NetworksPresenter Office views namespace.
        /// </summary>
        [Import]
        private ChannelsTableView _itsChannelsTableView;
        [Import]
        private ChannelsTableViewModel _itsChannelsTableViewModel;
        [Import]
        private ChannelSummaryViewModel _itsChannelSummaryViewModel;

        //Graphs
        [Import]
        private OfficeGraphsView _itsOfficeGraphsView;
        [Import]
        private OfficeDataOverTimeView _itsOfficeDataOverTimeView;
        [Import]
        private OfficeFiveGhzView _itsOfficeFiveGhzView;
        [Import]
        private OfficeTwoGhzView _itsOfficeTwoGhzView;
        [Import]
        private UtilizationDataOverTimeView _itsUtilizationDataOverTimeView;

        //Group Details
        [Import]
        private OfficeGroupTypeSelectorView _itsOfficeGroupTypeSelectorView;
        [Import]
        private OfficeGroupMembersTableView _itsOfficeGroupMembersTableView;
        [Import]
        private OfficeGroupMembersTableViewModel _itsOfficeGroupMembersTableViewModel;
        [Import]
        private OfficeGroupDetailsHeaderView _itsOfficeGroupDetailsHeaderView;
        [Import]
        private OfficeGroupSummaryView _itsOfficeGroupSummaryView;
        [Import]
        private OfficeGroupSummaryViewModel _itsOfficeGroupSummaryViewModel;

        //Ungrouped Table
        [Import]
        private GroupTableView _itsGroupTableView;
        [Import]
        private OfficeGroupTableViewModel _itsOfficeGroupTableViewModel;

        [Import]
        private OfficeFilterSelectorsView _itsOfficeFilterSelectorsView;

        [Import]
        private SelectedGroupTypeSynchronizer _itsSelectedGroupTypeSynchronizer;

        [Import]
        private OfficeGroupDetailsLinkSpeedView _itsOfficeGroupDetailsLinkSpeedView;

        [Import]
        private AlertsIconView _itsOfficeAlertsIconView;
        [Import]
        private AlertsView _itsOfficeAlertsView;

        [Import]
        private DataStateControlView _itsDataStateControlView;

        [Import]
        private AliasWindowViewModel _itsAliasWindowViewModel;
        [Import]
        private SettingsWindowViewModel _itsSettingsWindowViewModel;
        [Import]
        private OfficeHelpOverlayView _itsOfficeHelpOverlayView;

        public void OnImportsSatisfied()
        {
            // ApplicationStateContentInitialize receives each WiFiAppStateType value published on
            // this event, the same payload that HelpOverlayViewModel checks against Initial.
            _eventAggregator.GetEvent<WiFiAppStateChangedEvent>().Subscribe(ApplicationStateContentInitialize, true);
            // The lambda ignores its licence argument, so every successful registration calls
            // SetLicenseToOfficeApplication, whatever licence arrived.
            _eventAggregator.GetEvent<KeySuccessfullyRegisteredEvent>().Subscribe((License) => { SetLicenseToOfficeApplication(); });
        }
    }
}
