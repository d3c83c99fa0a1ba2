/*
 * Builds the main window's layout from MEF-imported view controllers, then keeps it in step with
 * app events. Compose fills each region and lets a subclass add its own views through
 * SetUpAppSpecificViews. It then applies the current Wi-Fi app state, hides the details and
 * filter-tab panes, starts group-table synchronizing and offers the opt-in window, and only after
 * that subscribes its handlers. The handlers react to app-state changes, band toggles, filter-tab
 * changes, license registration and verification, and the help overlay's close button, mostly by
 * showing or hiding parts of the window through MainWindowController.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AppKit;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Mac.Controllers;
using RalnoVan.Inssider.Mac.ViewModels;
using RalnoVan.Inssider.Services;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Models;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.Events;
using RalnoVan.WiFiFrontend.ViewModels;

namespace RalnoVan.Inssider.Mac.Services
{
	using License = RalnoVan.LicenseModule.Models.License;
    public abstract class BaseUIComposer : IDisposable
    {
        private const string RUN_COUNT = "runCount";
        /// <summary>
        /// Settings key for the bool recording that the first-run help overlay has appeared;
        /// EmptyStateWatcher reads it and writes it as true.
        /// </summary>
        public const string HELP_OVERLAY_HAS_BEEN_SHOWN = "mainScreenHelpHasBeenShownFlag";

        [Import]
        protected MainWindowController _mainWindowController;
        [Import]
        protected FiveGhzViewController _fiveGhzViewController;
        [Import]
        protected TwoGhzViewController _twoGhzViewController;
        [Import]
        private WiFiAppStateViewModel _wiFiAppStateViewModel;
        [Import]
        private FilterTabsHandler _filterTabsHandler;
        [Import]
        private TwoGhzGroupViewController _twoGhzGroupViewController;
        [Import]
        private FiveGhzGroupViewController _fiveGhzGroupViewController;
        [Import]
        protected RegionManager _regionManager;
        [Import]
        protected IEventAggregator _eventAggregator;
        [Import]
        protected SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        [Import]
        private IAppSettingsAccessor _appSettingsAccessor;
        [Import]
        private Lazy<OptInWindowController> _optInWindowController;
        [Import]
        private HelpOverlayViewController _helpOverlayViewController;
        [Import]
        private OptInViewModel _optInViewModel;
        [Import]
        private Interfaces.IGroupTableSelectionSynchronizer _groupTableSynchronizer;

        /// <summary>
        /// Every exported view controller that carries region metadata; Compose places each one's
        /// view in the region its metadata names.
        /// </summary>
        [ImportMany]
        private IEnumerable<Lazy<NSViewController, IRegionViewMetadata>> _regionViewControllers;

        protected abstract void SetUpAppSpecificViews();

        [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "ViewController's view is maintained for the lifetime of the application.")]
        public virtual void Compose() {
            // Reading Value creates each lazy controller, so every region controller is built
            // during Compose.
            foreach (var regionVC in _regionViewControllers) {
                var regionName = regionVC.Metadata.ItsRegionName;

                _regionManager.SetupView(regionName, regionVC.Value.View);
            }

            // Each band content region gets two views, the band's main view and its group view.
            _regionManager.SetupView("TwoGhzContentRegion",
                _twoGhzViewController.View, _twoGhzGroupViewController.View);
            _regionManager.SetupView("FiveGhzContentRegion",
                _fiveGhzViewController.View, _fiveGhzGroupViewController.View);
            SetUpAppSpecificViews();
            // Applies the state current at compose time, because the state-change subscription is
            // made later in ApplyEventHandlers and would not report it.
            WiFiFrontendAppStateChangedEventHandler(_wiFiAppStateViewModel.ItsState);

            _mainWindowController.HideDetailsView();
            _mainWindowController.HideFilterTabsContainer();

            // Runs once the regions hold their views; it selects the group table controller and
            // opens or closes details for the current group type.
            _groupTableSynchronizer.StartSynching();

            ShowOptInWindow();
            // Subscribing last means none of these handlers runs before the rest of Compose has
            // finished.
            ApplyEventHandlers();
        }

        private void ApplyEventHandlers() {
            // WiFiAppStateChangedEvent gets two subscribers: this one updates the state container,
            // and EmptyStateWatcher below may show the first-run help overlay.
            _eventAggregator.GetEvent<WiFiAppStateChangedEvent>()
                .Subscribe(WiFiFrontendAppStateChangedEventHandler);

            _filterTabsHandler.ItsFilterTabs.CollectionChanged += FilterTabsChangedHandler;
            _eventAggregator.GetEvent<RegistrationAwaitingEvent>()
                .Subscribe(RegistrationAwaitingEventHandler);
            _eventAggregator.GetEvent<LicenseVerifiedEvent>()
                .Subscribe(LicenseVerifiedEventHandler);
            _eventAggregator.GetEvent<FiveGhzBandToggleEvent>()
                .Subscribe(FiveGhzBandToggledEventHandler);
            _eventAggregator.GetEvent<TwoGhzBandToggleEvent>()
                .Subscribe(TwoGhzBandToggledEventHandler);
            _eventAggregator.GetEvent<WiFiAppStateChangedEvent>()
                .Subscribe(EmptyStateWatcher);
            _helpOverlayViewController.CloseHelpOverlayClickedEvent += CloseHelpOverlayEventHandler;
        }

        /// <summary>
        /// The 5 GHz band maps to the right graph: hiding the band hides that graph, and showing it
        /// restores both graphs.
        /// </summary>
        private void FiveGhzBandToggledEventHandler(Boolean visible) {
            if (!visible) {
                _mainWindowController.HideRightGraph();
            }
            else {
                _mainWindowController.ShowBothGraphs();
            }
        }

        /// <summary>
        /// Same pattern as the 5 GHz handler, for the left graph.
        /// </summary>
        private void TwoGhzBandToggledEventHandler(Boolean visible) {
            if (!visible) {
                _mainWindowController.HideLeftGraph();
            }
            else {
                _mainWindowController.ShowBothGraphs();
            }
        }

        private void WiFiFrontendAppStateChangedEventHandler(WiFiAppStateType appState) {
            UpdateStateContainerFor(appState);
        }

        /// <summary>
        /// Example: Initial hides the state container, AdapterSearchError shows it with fillView
        /// false, and any other state, LicenseRegistration included, shows it with fillView true.
        /// </summary>
        private void UpdateStateContainerFor(WiFiAppStateType currentFrontendState) {
            switch (currentFrontendState) {
                case WiFiAppStateType.Initial:
                    _mainWindowController.HideAppStateContainer();
                    break;
                case WiFiAppStateType.AdapterSearchError:
                    _mainWindowController.ShowAppStateContainer(fillView: false);
                    break;
                default:
                    _mainWindowController.ShowAppStateContainer(fillView: true);
                    break;
            }
        }

        private void FilterTabsChangedHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            // Checks the whole collection on every change, so adds, removes and resets all lead to
            // the same choice; an empty list hides the container.
            if (_filterTabsHandler.ItsFilterTabs.Any()) {
                _mainWindowController.ShowFilterTabsContainer();
            }
            else {
                _mainWindowController.HideFilterTabsContainer();
            }
        }

        /// <summary>
        /// Removes the handlers attached to the filter tabs and help overlay events.
        /// </summary>
        public virtual void Dispose() {
            _filterTabsHandler.ItsFilterTabs.CollectionChanged -= FilterTabsChangedHandler;
            _helpOverlayViewController.CloseHelpOverlayClickedEvent -= CloseHelpOverlayEventHandler;
        }

        [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "IDisposable is handled elsewhere.")]
        internal void ShowOptInWindow() {
            if (!_optInViewModel.ItsShowOptInFlag) {
                _optInViewModel.UpdateRunCount();
                return;
            }

            _optInViewModel.OptInAcknowledgedEvent += AcknowledgeOptInEventHandler;

            // reposition the opt in window so that the bottom right corner is where we want it.
            MainWindow parentWindow = _mainWindowController.Window;
            NSWindow optInWindow = _optInWindowController.Value.Window;

            CoreGraphics.CGRect parentRect = parentWindow.Frame;
            CoreGraphics.CGRect optInRect = optInWindow.Frame;

            // Right-aligns the two windows: parent X 100 and width 800 with a 300-wide opt-in
            // window give x = 600, so both right edges sit at 900.
            nfloat x = parentRect.X + parentRect.Width - optInRect.Width;
            // Example: parent Y 50 and height 600 give Bottom (Y + Height) 650; a 200-tall opt-in
            // window gets y = 650 - 200 - 22 = 428.
            nfloat y = parentRect.Bottom - optInRect.Height - 22; // hard coded offset to account for the missing title bar.
            optInWindow.SetFrame(new CoreGraphics.CGRect(x, y, optInRect.Width, optInRect.Height), false);
            // As a child window ordered above the parent, it moves together with the main window.
            parentWindow.AddChildWindow(optInWindow, NSWindowOrderingMode.Above);
        }

        private void AcknowledgeOptInEventHandler(object sender, EventArgs e) {
            // Detaches itself first, so later acknowledgements reach this handler only if
            // ShowOptInWindow attaches it again.
            _optInViewModel.OptInAcknowledgedEvent -= AcknowledgeOptInEventHandler;

            NSWindow optInWindow = _optInWindowController.Value.Window;
            if (optInWindow.IsVisible) {
                optInWindow.Close();
            }
        }

        private void ShowHelpOverlayView() {
            _mainWindowController.ShowHelpOverlayContainer();
        }

        /// <summary>
        /// Shows the help overlay only the first time the app reaches the Initial state across
        /// runs: other states return at once, and once the flag is stored as true, later Initial
        /// states return as well.
        /// </summary>
        private void EmptyStateWatcher(WiFiAppStateType wiFiAppStateType) {
            if (wiFiAppStateType != WiFiAppStateType.Initial) {
                return;
            }

            if (_appSettingsAccessor.ReadDefaultSetting<bool>(HELP_OVERLAY_HAS_BEEN_SHOWN)) {
                return;
            }

            ShowHelpOverlayView();
            _appSettingsAccessor.WriteDefaultSetting(HELP_OVERLAY_HAS_BEEN_SHOWN, true);
        }

        private void CloseHelpOverlayEventHandler(object sender, EventArgs e) {
            _mainWindowController.HideHelpOverlayContainer();
        }

        private void RegistrationAwaitingEventHandler(EventArgs eventArgs) {
            // LicenseRegistration falls to the default case of UpdateStateContainerFor, so the
            // state container is shown filling the view.
            _wiFiAppStateViewModel.ForceStateTo(WiFiAppStateType.LicenseRegistration);
        }

        private void LicenseVerifiedEventHandler(License license) {
            // MacLicenseService.PostVerifyLicense publishes this event; the state view model is
            // reset to its default state.
            _wiFiAppStateViewModel.ResetToDefaultState();
        }
    }
}
