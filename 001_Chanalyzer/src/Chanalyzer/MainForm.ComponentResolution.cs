/*
 * Builds the main form's collaborators from a dependency-injection kernel and then drives startup
 * and restores the saved session. ResolveComponents pulls each controller, view, store and service
 * from the container and stores it through a setter or field. The other methods here read fields
 * it assigns, such as appSettings and eventAggregator, so it has to run first. The
 * BackgroundWorker pair then does startup work: OnBackgroundWork runs on the worker thread and
 * OnBackgroundWorkCompleted finishes the hand-offs afterwards. RestoreWindowState reapplies saved
 * window settings and reopens stored files, and the menu click handler loads a chosen file or
 * drops it from the stored list if the file no longer exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ninject;
using Ninject.Syntax;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using File = System.IO.File;
using RalnoVan.Controller;
using RalnoVan.Event;
using RalnoVan.Helper;
using RalnoVan.HardwareConfig;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Interface;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Local.Wifi.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Player;
using DataPlayer = RalnoVan.Player.DataPlayer;
using RalnoVan.SweepDeviceBase.Services;
using RalnoVan.SweepDeviceDataStore;
using RalnoVan.UnilyticsLogger;
using RalnoVan.View;
using RalnoVan.WifiDataStore;

namespace Chanalyzer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Backed by no field: every read calls Holder002.GetKernel with Holder001.GetInstance(),
        /// so ResolveComponents goes through this lookup once for each component it resolves.
        /// </summary>
        private IResolutionRoot ItsContainer
        {
            get { return Holder002.GetKernel(Holder001.GetInstance()); }
        }

        #region Form Load

        /// <summary>
        /// As a DoWork handler this runs off the UI thread, and its completion triggers
        /// OnBackgroundWorkCompleted.
        /// </summary>
        private void OnBackgroundWork(object sender, DoWorkEventArgs e)
        {
            UnilyticsLogger.RegisterProductStartedEvent(UnilyticsLogger.GetAssemblyName());
            SharedHolder353.Invoke(GetSweepDeviceManager());
            SharedHolder320.Invoke(UnilyticsLogger.GetAssemblyName());
            UpdateStartupMenuState();
        }

        /// <summary>
        /// Runs once OnBackgroundWork has returned. Playback is switched off before the SweepDevice
        /// data source is published, and drag and drop is enabled only after every component has
        /// been handed on.
        /// </summary>
        private void OnBackgroundWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SharedHolder327.Invoke(GetInterfererIdentifierController());
            SharedHolder354.Invoke(GetWifiController());
            SharedHolder326.Invoke(GetDataStoreActionForm());
            ResolveSelectedItem(appSettings.ReadDefaultSetting<string>(StringResources.LookupString(38682)));
            SharedHolder355.Invoke(GetWifiInterfaceSelector());
            SharedHolder356.Invoke(GetDataPlayer());
            SetPlaybackActive(false);
            eventAggregator.GetEvent<PlaybackDataSourceChangedEvent>().Publish(DataModelType.SweepDevice);
            EnableDragAndNotify();
        }

        #endregion

        /// <summary>
        /// Loads Controllers and hooks up model and controllers
        /// </summary>
        private void ResolveComponents()
        {
            // Application.Current is null when no WPF Application exists in the process.
            System.Windows.Application app = System.Windows.Application.Current;
            // In the case that the GUI is disabled, we need to have an application to
            // handle "ShowDialog" calls from NinjectViewService.
            if (app == null)
            {
                // Constructing an Application registers it as Application.Current even though the
                // instance is not stored. OnExplicitShutdown keeps it alive when its windows
                // close.
                new System.Windows.Application
                {
                    ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown
                };
            }

            // The `as` cast yields null if the kernel binds IEventAggregator to another type, and
            // later GetEvent calls depend on this field.
            eventAggregator = ItsContainer.Get<IEventAggregator>() as StickyEventAggregator;
            visualizationComponentsStore = ItsContainer.Get<IVisualizationComponentsStore>();
            appSettings = ItsContainer.Get<IAppSettingsAccessor>();
            // Reads through appSettings, so it has to stay after the line that assigns
            // appSettings.
            SharedHolder018.Invoke(this, appSettings.ReadDefaultSetting<string>(StringResources.LookupString(38704)));
            this.hardwareConfigurationController = ItsContainer.Get<HardwareConfigurationController>();

            SetOutlineController(ItsContainer.Get<OutlineController>());
            // The returned instance is not kept, so whatever this controller sets up happens while
            // the container constructs it.
            ItsContainer.Get<NotesTabController>();

            //Notes initialization
            SetNotesView(ItsContainer.Get<NotesView>());

            SetWifiController(ItsContainer.Get<WifiController>());
            ItsWifiTableView = ItsContainer.Get<WifiTableView>();
            SetWifiView(ItsContainer.Get<WifiView>());

            deviceFinderController = ItsContainer.Get<DeviceFinderController>();
            SetDeviceFinderView(ItsContainer.Get<DeviceFinderView>());

            SetInterfererIdentifierController(ItsContainer.Get<InterfererIdentifierCollectionController>());

            // Null is passed on if IDataPlayer is bound to a type other than DataPlayer.
            SetDataPlayer(ItsContainer.Get<IDataPlayer>() as DataPlayer);

            SetChannelTableView(ItsContainer.Get<ChannelTableView>());
            SetLabTabController(ItsContainer.Get<LabTabController>());
            SetMarkerTabController(ItsContainer.Get<MarkerTabController>());
            this.playbackUserControl = VisualizationComponentsFactory.CreatePlaybackUserControl(this.visualizationComponentsStore);
            SetSessionManagerController(ItsContainer.Get<SessionManagerController>());

            SetWifiSqlStore(ItsContainer.Get<IDataStore>(LocalConstants.Wifi) as WifiSqlStore);
            SetDataWindow(ItsContainer.Get<IDataWindow>(LocalConstants.Wifi));
            SetWifiDeviceManager(ItsContainer.Get<IWifiDeviceManager>());

            SetReportBuilderController(ItsContainer.Get<RalnoVan.ReportBuilder.ReportBuilderController>());
            SetReportBuilderWindow(ItsContainer.Get<RalnoVan.ReportBuilder.View.ReportBuilderWindow>());
            SetBluetoothIdentifierController(ItsContainer.Get<BluetoothIdentifierCreationController>());

            SetNetworksGraphView(ItsContainer.Get<NetworksGraphView>());
            // Resolved only for the effects of its construction, because the instance is
            // discarded.
            ItsContainer.Get<WifiTableController>();
            SetWifiInterfaceSelector(ItsContainer.Get<WifiInterfaceSelector>());

            SetUtilizationView(ItsContainer.Get<UtilizationView>());
            densityView = VisualizationComponentsFactory.CreateDensity(visualizationComponentsStore);

            activeDensityController = VisualizationComponentsFactory.CreateDensityController(visualizationComponentsStore);

            SetAuthenticationService(ItsContainer.Get<IChanalyzerAuthenticationService>());
            styleProvider = ItsContainer.Get<StyleProvider>();

            // Starts empty, and SyncStoredItems resets it again before filling it.
            SetStringItems(new List<string>());
            sweepDeviceComponentsStore = ItsContainer.Get<SweepDeviceComponentsStore>();
            SetDataModelProvider(ItsContainer.Get<DataModelProvider>());

            waterfallPlaybackView = VisualizationComponentsFactory.CreateWaterfall(visualizationComponentsStore);
            secondaryWaterfallPlaybackView = VisualizationComponentsFactory.CreateWaterfallPlayback(visualizationComponentsStore);
            ItsMarkerController = ItsContainer.Get<RalnoVan.Markers.MarkerController>();

            SetSweepDeviceManager(ItsContainer.Get<SweepDeviceManager>());

            SetSecondaryDataModel(ItsContainer.Get<IDataModel>(LocalConstants.Wifi));
            SetSweepDeviceSqlStore(ItsContainer.Get<IDataStore>(Constants.ActiveSweepDevice) as SweepDeviceSqlStore);

            ItsMarkerTableView = ItsContainer.Get<MarkerTableView>();
            ItsKeyboardShortcutProcessor = ItsContainer.Get<KeyboardShortcutProcessor>(); // this keeps the keyboard shortcuts working throughout the program
            // Resolved only for its construction, like the table controller above.
            ItsContainer.Get<RalnoVan.AccessPointAliasProvider>();

            SetCaptureRoomSnapshotView(ItsContainer.Get<CaptureRoomSnapshotView>());

            SetLearnTabController(ItsContainer.Get<RalnoVan.Html.Controllers.LearnTabController>());

            SetUtilizationController(ItsContainer.Get<UtilizationController>());

            SetChannelTableController(ItsContainer.Get<ChannelTableController>());

            SetDataStoreActionForm(ItsContainer.Get<DataStoreActionForm>());
            overviewUnit = ItsContainer.Get<OverviewUnit>();               //Overview component initialization
            sessionSplitService = ItsContainer.Get<SweepDeviceSessionSplitService>();

            timeSpanSynchronizer = ItsContainer.Get<TimeSpanSynchronizer>();
        }

        private void RestoreWindowState()
        {
            // A default setting supplies the window state before the tab, overview, bounds, stored
            // files and splitter are restored in turn.
            WindowState = appSettings.ReadDefaultSetting<FormWindowState>(Constants.LAST_FORM_STATE);
            SelectTab(null);
            RefreshOverview();
            RestoreWindowBounds();
            SyncStoredItems();
            RestoreSplitterPosition();
        }

        private void SyncStoredItems()
        {
            // The list is rebuilt on every call and records each path already applied. For
            // example, if the stored collection holds a, b, a, then FindAndApplyMenuItem runs for
            // a and b only and the list ends as [a, b].
            SetStringItems(new List<string>());

            StringCollection filesToOpen
                = appSettings.ReadDefaultSetting<StringCollection>(Constants.FILES_TO_OPEN);
            // With no stored collection, no files are reopened and the list stays empty.
            if (filesToOpen == null)
            {
                return;
            }

            foreach (string filepath in filesToOpen)
            {
                if (!GetStringItems().Contains(filepath))
                {
                    FindAndApplyMenuItem(filepath, true);
                    GetStringItems().Add(filepath);
                }
            }
        }

        #region ToolStrips

        private void OnMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Runs before the clicked item's tag is read, whether or not the file turns out to
            // exist.
            SharedHolder370.Invoke(recentMenuItem);

            // The item's Tag holds the file path. ToString throws if an item has no Tag.
            string filePath = e.ClickedItem.Tag.ToString();

            // An existing file is loaded through OnDataModelChanged with false as its second
            // argument, and the stored list is left unchanged.
            if (File.Exists(filePath))
            {
                OnDataModelChanged(e.ClickedItem.Tag.ToString(), false);
                return;
            }

            // A missing file gets an error message built from the path before the stored list is
            // updated.
            ShowErrorMessage(new ErrorMessageEventArgs(String.Format(StringResources.LookupString(38882), filePath), StringResources.LookupString(38906)));

            // StringCollection.Remove drops only the first matching entry. The shorter collection
            // is written back and the saved-sessions menu is rebuilt from the updated settings.
            StringCollection recentFiles = appSettings.ReadDefaultSetting<StringCollection>(StringResources.LookupString(38803));
            recentFiles.Remove(filePath);
            appSettings.WriteDefaultSetting<StringCollection>(StringResources.LookupString(38803), recentFiles);
            PopulateSavedSessions(savedSessionsMenuItem);
        }

        #endregion
    }
}
