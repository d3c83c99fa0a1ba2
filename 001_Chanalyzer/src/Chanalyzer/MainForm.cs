/*
 * Main window state: references to the views, controllers, data stores and menu items the window
 * uses, plus the code that starts the window. The constructor stores the command-line arguments,
 * resolves components, reads the license model to fix isHardwareSupported, and then, in that
 * order, initializes controls and settings, session groups, the startup sequence, menu state and
 * hideable groups. Most members are get/set pairs over single fields. SetDataModel also forwards
 * the model to chartController, and ReplaceNetPromoterScoreView keeps elementHost's child and the
 * Loaded handler in step with the stored view. File drag-and-drop is gated by dragAllowed, which
 * EnableDragAndNotify and DisableDragAndNotify switch on the UI thread.
 */
using Chanalyzer.Helpers;
using RalnoVan.Chrome;
using RalnoVan.Controller;
using RalnoVan.Diagnostics;
using RalnoVan.Event;
using RalnoVan.HardwareConfig;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Interface;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Local.Wifi.Interface;
using RalnoVan.Markers;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Services;
using RalnoVan.SweepDeviceDataStore;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.View;
using RalnoVan.View;
using RalnoVan.WifiDataStore;
using RalnoVan.WiSpy.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Chanalyzer
{
  public partial class MainForm : Form
  {
    private AboutScreenController aboutScreenController;

    private ActiveDensityController activeDensityController;

    private WaterfallPlaybackView waterfallPlaybackView;

    /// <summary>
    /// Readonly, so the list object is created with the form and the field is never reassigned;
    /// only the list's contents can change.
    /// </summary>
    private readonly List<IDeviceConfig> deviceConfigs = new List<IDeviceConfig>();

    /// <summary>
    /// Gates file drag-and-drop: the drag-enter and drag-over handlers offer an effect, and the
    /// drop handler opens a file, only while this is true. It starts false as a bool default and is
    /// switched by EnableDragAndNotify and DisableDragAndNotify.
    /// </summary>
    private bool dragAllowed;

    /// <summary>
    /// Readonly, so C# lets it be assigned only in the constructor or an initializer; the
    /// constructor stores the args array it receives.
    /// </summary>
    private readonly string[] commandLineArgs;

    private readonly RegisteredEventHandler<EventArgs> eventArgsHandler = new RegisteredEventHandler<EventArgs>();

    private SubscriptionToken databaseStateToken;

    private ToolStripItemCollection menuItems;

    private RalnoVan.Controller.DeviceFinderController deviceFinderController;

    private IStickyEventAggregator eventAggregator;

    private HardwareConfigurationController hardwareConfigurationController;

    private DensityView densityView;

    private WaterfallPlaybackView secondaryWaterfallPlaybackView;

    private RalnoVan.Controller.SweepDeviceDensityDataProcessor primaryDensityProcessor;

    private RalnoVan.Controller.SweepDeviceDensityDataProcessor secondaryDensityProcessor;

    /// <summary>
    /// Fixed once in the constructor: true only when the authentication service's LicenseModel is
    /// non-null and its IsLocationServiceEnabled is true, otherwise false.
    /// </summary>
    private readonly bool isHardwareSupported;

    private StyleProvider styleProvider;

    private Image[] images;

    private SubscriptionToken visualizationToken;

    private readonly RegisteredEventHandler<FrequencyAxisRedrawEventArgs> frequencyAxisRedrawHandler = new RegisteredEventHandler<FrequencyAxisRedrawEventArgs>();

    private IVisualizationComponentsStore visualizationComponentsStore;

    private ChartController chartController;

    /// <summary>
    /// Receives the panel-visibility switch from the drag enable and disable methods, so it must be
    /// assigned before either of them runs.
    /// </summary>
    private MainFormLayout mainChromeGroup;

    /// <summary>
    /// Created by InitializeConnectedDevicesStatusBar from the status strip and its labels, after
    /// InitializeComponent has made those controls.
    /// </summary>
    private ConnectedDevicesStatusBarController connectedDevicesStatusBar;

    private SweepDeviceSessionSplitService sessionSplitService;

    private SweepDeviceComponentsStore sweepDeviceComponentsStore;

    private SubscriptionToken modelSubscriptionToken;

    /// <summary>
    /// Current data model; write it through SetDataModel so that chartController gets the same
    /// model.
    /// </summary>
    private IDataModel dataModel;

    private LicenseMenuItemController menuBinder;

    private RalnoVan.View.NetPromoterScoreView netPromoterScoreView;

    private IAppSettingsAccessor appSettings;

    private TimeSpanSynchronizer timeSpanSynchronizer;

    private RalnoVan.View.WifiTableView wifiTableView;

    private RalnoVan.View.MarkerTableView markerTableView;

    private RalnoVan.Controller.BluetoothIdentifierCreationController bluetoothIdentifierController;

    private RalnoVan.Controller.ChannelTableController channelTableController;

    private RalnoVan.View.ChannelTableView channelTableView;

    private RalnoVan.View.CaptureRoomSnapshotView captureRoomSnapshotView;

    private List<string> stringItems;

    private RalnoVan.View.CtrlTabWidget ctrlTabWidget;

    private DataModelProvider dataModelProvider;

    private DataModelType dataModelType;

    private IDataPlayer dataPlayer;

    private DataStoreActionForm dataStoreActionForm;

    private bool dataStoreFlag;

    private List<IDeviceConfig> selectedDeviceConfigs;

    private RalnoVan.View.DeviceFinderView deviceFinderView;

    private RalnoVan.Controller.InterfererIdentifierCollectionController interfererIdentifierController;

    private RalnoVan.Controller.LabTabController labTabController;

    private RalnoVan.Html.Controllers.LearnTabController learnTabController;

    private IChanalyzerAuthenticationService authenticationService;

    private MarkerController markerController;

    private RalnoVan.View.NotesView notesView;

    private OutlineController outlineController;

    private List<IDeviceConfig> activeDeviceConfigs;

    private ReportBuilderController reportBuilderController;

    private ReportBuilderWindow reportBuilderWindow;

    private IDeviceConfig primaryDeviceConfig;

    private IDeviceConfig secondaryDeviceConfig;

    private TimeSpan syncTimeSpan;

    private SessionManagerController sessionManagerController;

    /// <summary>
    /// Holds the boolean read from settings in InitializeStateFromSettings. After a true read the
    /// stored setting is rewritten, so for the rest of the run this field is where that true value
    /// is kept.
    /// </summary>
    private bool sessionFlag;

    private UtilizationController utilizationController;

    private RalnoVan.View.UtilizationView utilizationView;

    private RalnoVan.View.GripSplitContainer gripSplitContainer;

    private WifiController wifiController;

    private IDataModel secondaryDataModel;

    private WifiSqlStore wifiSqlStore;

    private IDataWindow dataWindow;

    private IWifiDeviceManager wifiDeviceManager;

    private RalnoVan.View.NetworksGraphView networksGraphView;

    private WifiInterfaceSelector wifiInterfaceSelector;

    private RalnoVan.View.WifiView wifiView;

    private SweepDeviceSqlStore sweepDeviceSqlStore;

    private SweepDeviceManager sweepDeviceManager;

    private KeyboardShortcutProcessor keyboardShortcutProcessor;

    private MarkerTabController markerTabController;

    private ElementHost chartElementHost;

    private ElementHost summaryHost;

    private ElementHost graphHost;

    private ToolStripMenuItem displayMenuItem;

    private ToolStripMenuItem compareMenuItem;

    private RalnoVan.View.SessionNameBar sessionNameBar;

    internal ToolStripMenuItem viewMenuItem;

    internal ToolStripMenuItem toolsMenuItem;

    internal ToolStripMenuItem helpMenuItem;

    internal ToolStripMenuItem fileMenuItem;

    private IContainer components;

    private ToolStripMenuItem deviceMenu;

    internal ToolStripMenuItem captureMenuItem;

    internal ToolStripMenuItem analysisMenuItem;

    internal ToolStripMenuItem exportMenuItem;

    internal ToolStripMenuItem reportMenuItem;

    private RalnoVan.View.CustomTabControl tabControl;

    private Label statusLabel;

    private Label connectionStatusLabel;

    private ToolStrip toolStrip;

    private ToolStripLabel toolStripLabel;

    private ToolStripMenuItem deviceMenuItem;

    private ToolStripSeparator deviceMenuSeparatorOne;

    private ToolStripSeparator deviceMenuSeparatorTwo;

    private ToolStripMenuItem recentMenuItem;

    private ToolStripSeparator recentMenuSeparatorOne;

    private ToolStripSeparator recentMenuSeparatorTwo;

    private ToolStripMenuItem additionalMenuItem;

    private Button actionButton;

    private RalnoVan.View.SessionNameBar sessionNameBarAlt;

    private Panel headerPanel;

    private ToolStripMenuItem saveMenuItem;

    private RalnoVan.View.OverviewUnit overviewUnit;

    private RalnoVan.View.SessionManagerView sessionManagerView;

    private Panel contentPanel;

    private MenuStrip menuStrip;

    private ToolStripMenuItem primaryMenuItem;

    private ToolStripMenuItem fileMenuItem2;

    private ToolStripMenuItem fileMenuItem3;

    private ImageList menuImageList;

    private ToolStripMenuItem startMenuItem;

    private ToolStripMenuItem savedSessionsMenuItem;

    private ToolStripMenuItem pauseMenuItem;

    private ToolStripMenuItem resumeMenuItem;

    private ToolStripMenuItem exportMenuItem2;

    private ToolStripMenuItem spectrumMenuItem;

    private ToolStripMenuItem accessPointMenuItem;

    private ToolStripMenuItem darkThemeMenuItem;

    private ToolStripMenuItem showLegendMenuItem;

    private ToolStripMenuItem showGridMenuItem;

    private ToolStripSeparator viewMenuSeparator;

    private ToolStripMenuItem preferencesMenuItem;

    private ToolStripMenuItem optionsMenuItem;

    private ToolStripMenuItem exitMenuItem;

    private ToolStripMenuItem aboutMenuItem;

    private ToolStripMenuItem band24MenuItem;

    private ToolStripMenuItem supportMenuItem;

    private ToolStripMenuItem advancedMenuItem;

    private ToolStripMenuItem dataModelMenuItem;

    private ToolStripMenuItem band5MenuItem;

    private ToolStripMenuItem channelMenuItem;

    private ToolStripMenuItem autoSaveMenuItem;

    private ToolStripMenuItem diagnosticsMenuItem;

    private ToolStripMenuItem autoRefreshMenuItem;

    private StatusStrip statusStrip;

    private Panel devicePanel;

    private ToolStripMenuItem closeTabMenuItem;

    private ContextMenuStrip contextMenuStrip;

    private ToolStripStatusLabel connectedDevicesLabel;

    private ToolStripStatusLabel secondaryStatusLabel;

    private ToolStripStatusLabel tertiaryStatusLabel;

    private ToolStripStatusLabel signalStatusLabel;

    private ToolStripStatusLabel timeStatusLabel;

    internal RalnoVan.View.TrialMenuBar trialMenuBar;

    internal Button trialButton;

    private RalnoVan.View.GripSplitContainer splitContainer;

    private ToolStripSeparator lowerMenuSeparator;

    private ToolStripMenuItem wifiAdapterMenuItem;

    private ToolStripMenuItem centerFrequencyMenuItem;

    private ToolStripMenuItem leftFrequencyMenuItem;

    private ToolStripMenuItem dataMenu;

    private ToolStripMenuItem rightFrequencyMenuItem;

    private ToolStripMenuItem peakFrequencyMenuItem;

    private ToolStripMenuItem stepFrequencyMenuItem;

    private Panel leftPanel;

    private Panel rightPanel;

    private RalnoVan.View.PlaybackUserControl playbackUserControl;

    /// <summary>
    /// WinForms host for a WPF element; ReplaceNetPromoterScoreView sets its Child to the view in
    /// netPromoterScoreView.
    /// </summary>
    private ElementHost elementHost;

    /// <summary>
    /// Protected, so derived forms can read or swap the table view; the setter only replaces the
    /// field and does not touch any control or layout.
    /// </summary>
    protected RalnoVan.View.WifiTableView ItsWifiTableView
    {
      get
      {
        return wifiTableView;
      }
      set
      {
        wifiTableView = value;
      }
    }

    /// <summary>
    /// Same plain protected pass-through as ItsWifiTableView, over markerTableView.
    /// </summary>
    protected RalnoVan.View.MarkerTableView ItsMarkerTableView
    {
      get
      {
        return markerTableView;
      }
      set
      {
        markerTableView = value;
      }
    }

    /// <summary>
    /// The private get/set pairs from here on each read or write one field with no checks, so
    /// passing null just clears the reference; SetDataModel is the one pair that does more.
    /// </summary>
    private RalnoVan.Controller.BluetoothIdentifierCreationController GetBluetoothIdentifierController()
    {
      return bluetoothIdentifierController;
    }

    private void SetBluetoothIdentifierController(RalnoVan.Controller.BluetoothIdentifierCreationController value)
    {
      bluetoothIdentifierController = value;
    }

    private RalnoVan.Controller.ChannelTableController GetChannelTableController()
    {
      return channelTableController;
    }

    private void SetChannelTableController(RalnoVan.Controller.ChannelTableController value)
    {
      channelTableController = value;
    }

    private RalnoVan.View.ChannelTableView GetChannelTableView()
    {
      return channelTableView;
    }

    private void SetChannelTableView(RalnoVan.View.ChannelTableView value)
    {
      channelTableView = value;
    }

    private RalnoVan.View.CaptureRoomSnapshotView GetCaptureRoomSnapshotView()
    {
      return captureRoomSnapshotView;
    }

    private void SetCaptureRoomSnapshotView(RalnoVan.View.CaptureRoomSnapshotView value)
    {
      captureRoomSnapshotView = value;
    }

    private List<string> GetStringItems()
    {
      return stringItems;
    }

    private void SetStringItems(List<string> value)
    {
      stringItems = value;
    }

    private RalnoVan.View.CtrlTabWidget GetCtrlTabWidget()
    {
      return ctrlTabWidget;
    }

    private void SetCtrlTabWidget(RalnoVan.View.CtrlTabWidget value)
    {
      ctrlTabWidget = value;
    }

    private IDataModel GetDataModel()
    {
      return dataModel;
    }

    /// <summary>
    /// Unlike the other setters, this one also forwards the model to chartController.
    /// chartController must exist before this is called, or the call throws NullReferenceException.
    /// Because the field is assigned first, after such a throw dataModel already holds the new
    /// value while the chart does not.
    /// </summary>
    private void SetDataModel(IDataModel value)
    {
      dataModel = value;
      chartController.SetDataModel(value);
    }

    private DataModelProvider GetDataModelProvider()
    {
      return dataModelProvider;
    }

    private void SetDataModelProvider(DataModelProvider value)
    {
      dataModelProvider = value;
    }

    private DataModelType GetDataModelType()
    {
      return dataModelType;
    }

    private void SetDataModelType(DataModelType value)
    {
      dataModelType = value;
    }

    private IDataPlayer GetDataPlayer()
    {
      return dataPlayer;
    }

    private void SetDataPlayer(IDataPlayer value)
    {
      dataPlayer = value;
    }

    private DataStoreActionForm GetDataStoreActionForm()
    {
      return dataStoreActionForm;
    }

    private void SetDataStoreActionForm(DataStoreActionForm value)
    {
      dataStoreActionForm = value;
    }

    private bool GetDataStoreFlag()
    {
      return dataStoreFlag;
    }

    private void SetDataStoreFlag(bool value)
    {
      dataStoreFlag = value;
    }

    private List<IDeviceConfig> GetSelectedDeviceConfigs()
    {
      return selectedDeviceConfigs;
    }

    private void SetSelectedDeviceConfigs(List<IDeviceConfig> value)
    {
      selectedDeviceConfigs = value;
    }

    private RalnoVan.View.DeviceFinderView GetDeviceFinderView()
    {
      return deviceFinderView;
    }

    private void SetDeviceFinderView(RalnoVan.View.DeviceFinderView value)
    {
      deviceFinderView = value;
    }

    private RalnoVan.Controller.InterfererIdentifierCollectionController GetInterfererIdentifierController()
    {
      return interfererIdentifierController;
    }

    private void SetInterfererIdentifierController(RalnoVan.Controller.InterfererIdentifierCollectionController value)
    {
      interfererIdentifierController = value;
    }

    private RalnoVan.Controller.LabTabController GetLabTabController()
    {
      return labTabController;
    }

    private void SetLabTabController(RalnoVan.Controller.LabTabController value)
    {
      labTabController = value;
    }

    private RalnoVan.Html.Controllers.LearnTabController GetLearnTabController()
    {
      return learnTabController;
    }

    private void SetLearnTabController(RalnoVan.Html.Controllers.LearnTabController value)
    {
      learnTabController = value;
    }

    private IChanalyzerAuthenticationService GetAuthenticationService()
    {
      return authenticationService;
    }

    private void SetAuthenticationService(IChanalyzerAuthenticationService value)
    {
      authenticationService = value;
    }

    /// <summary>
    /// Protected pass-through over markerController, with no side effects in either accessor.
    /// </summary>
    protected MarkerController ItsMarkerController
    {
      get
      {
        return markerController;
      }
      set
      {
        markerController = value;
      }
    }

    private RalnoVan.View.NotesView GetNotesView()
    {
      return notesView;
    }

    private void SetNotesView(RalnoVan.View.NotesView value)
    {
      notesView = value;
    }

    private OutlineController GetOutlineController()
    {
      return outlineController;
    }

    private void SetOutlineController(OutlineController value)
    {
      outlineController = value;
    }

    private List<IDeviceConfig> GetActiveDeviceConfigs()
    {
      return activeDeviceConfigs;
    }

    private void SetActiveDeviceConfigs(List<IDeviceConfig> value)
    {
      activeDeviceConfigs = value;
    }

    private ReportBuilderController GetReportBuilderController()
    {
      return reportBuilderController;
    }

    private void SetReportBuilderController(ReportBuilderController value)
    {
      reportBuilderController = value;
    }

    private ReportBuilderWindow GetReportBuilderWindow()
    {
      return reportBuilderWindow;
    }

    private void SetReportBuilderWindow(ReportBuilderWindow value)
    {
      reportBuilderWindow = value;
    }

    private IDeviceConfig GetPrimaryDeviceConfig()
    {
      return primaryDeviceConfig;
    }

    private void SetPrimaryDeviceConfig(IDeviceConfig value)
    {
      primaryDeviceConfig = value;
    }

    private IDeviceConfig GetSecondaryDeviceConfig()
    {
      return secondaryDeviceConfig;
    }

    private void SetSecondaryDeviceConfig(IDeviceConfig value)
    {
      secondaryDeviceConfig = value;
    }

    private TimeSpan GetSyncTimeSpan()
    {
      return syncTimeSpan;
    }

    private void SetSyncTimeSpan(TimeSpan value)
    {
      syncTimeSpan = value;
    }

    private SessionManagerController GetSessionManagerController()
    {
      return sessionManagerController;
    }

    private void SetSessionManagerController(SessionManagerController value)
    {
      sessionManagerController = value;
    }

    private bool GetSessionFlag()
    {
      return sessionFlag;
    }

    private void SetSessionFlag(bool value)
    {
      sessionFlag = value;
    }

    private UtilizationController GetUtilizationController()
    {
      return utilizationController;
    }

    private void SetUtilizationController(UtilizationController value)
    {
      utilizationController = value;
    }

    private RalnoVan.View.UtilizationView GetUtilizationView()
    {
      return utilizationView;
    }

    private void SetUtilizationView(RalnoVan.View.UtilizationView value)
    {
      utilizationView = value;
    }

    private RalnoVan.View.GripSplitContainer GetGripSplitContainer()
    {
      return gripSplitContainer;
    }

    private void SetGripSplitContainer(RalnoVan.View.GripSplitContainer value)
    {
      gripSplitContainer = value;
    }

    private WifiController GetWifiController()
    {
      return wifiController;
    }

    private void SetWifiController(WifiController value)
    {
      wifiController = value;
    }

    private IDataModel GetSecondaryDataModel()
    {
      return secondaryDataModel;
    }

    private void SetSecondaryDataModel(IDataModel value)
    {
      secondaryDataModel = value;
    }

    private WifiSqlStore GetWifiSqlStore()
    {
      return wifiSqlStore;
    }

    private void SetWifiSqlStore(WifiSqlStore value)
    {
      wifiSqlStore = value;
    }

    private IDataWindow GetDataWindow()
    {
      return dataWindow;
    }

    private void SetDataWindow(IDataWindow value)
    {
      dataWindow = value;
    }

    private IWifiDeviceManager GetWifiDeviceManager()
    {
      return wifiDeviceManager;
    }

    private void SetWifiDeviceManager(IWifiDeviceManager value)
    {
      wifiDeviceManager = value;
    }

    /// <summary>
    /// Internal, so other code in the same assembly can read the view that is currently hosted in
    /// elementHost.
    /// </summary>
    internal RalnoVan.View.NetPromoterScoreView GetNetPromoterScoreView()
    {
      return netPromoterScoreView;
    }

    /// <summary>
    /// Swaps the view hosted in elementHost and moves the Loaded subscription along with it;
    /// passing null empties the host.
    /// </summary>
    internal void ReplaceNetPromoterScoreView(RalnoVan.View.NetPromoterScoreView value)
    {
      // When clearing, detach OnElementHostLoaded from the outgoing view so that it no longer
      // calls back into this form.
      if (value == null && netPromoterScoreView != null)
      {
        netPromoterScoreView.Loaded -= OnElementHostLoaded;
      }

      netPromoterScoreView = value;
      // The host's child follows the field, so a null value leaves the host with no content.
      elementHost.Child = netPromoterScoreView;

      // Subscribe only when there is a view; OnElementHostLoaded then runs when the new view
      // raises Loaded.
      if (netPromoterScoreView != null)
      {
        netPromoterScoreView.Loaded += OnElementHostLoaded;
      }
    }

    private RalnoVan.View.NetworksGraphView GetNetworksGraphView()
    {
      return networksGraphView;
    }

    private void SetNetworksGraphView(RalnoVan.View.NetworksGraphView value)
    {
      networksGraphView = value;
    }

    private WifiInterfaceSelector GetWifiInterfaceSelector()
    {
      return wifiInterfaceSelector;
    }

    private void SetWifiInterfaceSelector(WifiInterfaceSelector value)
    {
      wifiInterfaceSelector = value;
    }

    private RalnoVan.View.WifiView GetWifiView()
    {
      return wifiView;
    }

    private void SetWifiView(RalnoVan.View.WifiView value)
    {
      wifiView = value;
    }

    private SweepDeviceSqlStore GetSweepDeviceSqlStore()
    {
      return sweepDeviceSqlStore;
    }

    private void SetSweepDeviceSqlStore(SweepDeviceSqlStore value)
    {
      sweepDeviceSqlStore = value;
    }

    private SweepDeviceManager GetSweepDeviceManager()
    {
      return sweepDeviceManager;
    }

    private void SetSweepDeviceManager(SweepDeviceManager value)
    {
      sweepDeviceManager = value;
    }

    /// <summary>
    /// Protected pass-through over keyboardShortcutProcessor, with no side effects in either
    /// accessor.
    /// </summary>
    protected KeyboardShortcutProcessor ItsKeyboardShortcutProcessor
    {
      get
      {
        return keyboardShortcutProcessor;
      }
      set
      {
        keyboardShortcutProcessor = value;
      }
    }

    private MarkerTabController GetMarkerTabController()
    {
      return markerTabController;
    }

    private void SetMarkerTabController(MarkerTabController value)
    {
      markerTabController = value;
    }

    public MainForm(string[] args)
    {
      commandLineArgs = args;
      // Must come before the next line, which dereferences GetAuthenticationService(); if the
      // service is still null at that point, construction throws.
      ResolveComponents();
      // The conditional guards a null LicenseModel. For example, with no license model the result
      // is false, and with one whose IsLocationServiceEnabled is true the result is true.
      isHardwareSupported = (GetAuthenticationService().LicenseModel != null) ? GetAuthenticationService().LicenseModel.IsLocationServiceEnabled : false;
      InitializeStateFromSettings();
      BuildSessionGroups();
      RunStartupSequence();
      UpdateMenuState(true);
      BuildHideableGroups();
    }

    /// <summary>
    /// Can be called from any thread. Off the UI thread it re-invokes itself through Invoke, which
    /// blocks until the UI thread has run it, and then returns. The body below therefore runs once,
    /// on the UI thread.
    /// </summary>
    private void DisableDragAndNotify()
    {
      if (InvokeRequired)
      {
        NotifyHandler handler = new NotifyHandler(DisableDragAndNotify);
        Invoke(handler);
        return;
      }

      // Cleared before the panel change, so drags are refused from this point on, even while the
      // panels are being updated.
      dragAllowed = false;
      mainChromeGroup.ApplyPanelVisibility(false);
    }

    /// <summary>
    /// Mirror of DisableDragAndNotify: it marshals to the UI thread the same way, then sets
    /// dragAllowed and passes true to the panel visibility.
    /// </summary>
    private void EnableDragAndNotify()
    {
      if (InvokeRequired)
      {
        NotifyHandler handler = new NotifyHandler(EnableDragAndNotify);
        Invoke(handler);
        return;
      }

      dragAllowed = true;
      mainChromeGroup.ApplyPanelVisibility(true);
    }

    /// <summary>
    /// Builds the designer controls and then layers theme, layout, menu settings and saved-session
    /// entries on top of them. The sequence depends on the service and aggregator fields being
    /// resolved already, and it ends by building the main menu.
    /// </summary>
    private void InitializeStateFromSettings()
    {
      // InitializeComponent creates the designer controls and menu items; later steps, starting
      // with the status strip labels used by the next call, pass these controls on.
      InitializeComponent();
      InitializeConnectedDevicesStatusBar();
      ApplyTheme();
      // Pairs the session manager controller with sessionManagerView, a designer control that
      // exists only once InitializeComponent has run.
      SharedHolder063.AttachView(GetSessionManagerController(), sessionManagerView);
      RestoreWindowLayout();
      SharedHolder065.Apply(SharedHolder064.GetCurrent());
      InitializeMenuBinder();
      ApplyMenuSettings();
      HandleLayoutCommand();
      UpdateMenuChecks();
      InitializePanels();
      // Fills savedSessionsMenuItem, a designer menu item, so this call also depends on
      // InitializeComponent having run.
      PopulateSavedSessions(savedSessionsMenuItem);
      // Reads the string setting keyed by StringResources.LookupString(39357), converts it with
      // Holder096.ToBoolean and keeps the result in sessionFlag.
      SetSessionFlag(Holder096.ToBoolean(appSettings.ReadDefaultSetting<string>(StringResources.LookupString(39357))));

      // After a true read, the same setting is overwritten with SharedHolder066.GetDefaultValue(),
      // while sessionFlag stays true for this run. A false read leaves the stored setting
      // untouched.
      if (GetSessionFlag())
      {
        appSettings.WriteDefaultSetting<string>(StringResources.LookupString(39357), SharedHolder066.GetDefaultValue());
      }

      // The main menu is built after all menu settings and checks are applied; the constructor
      // sets its enabled state (UpdateMenuState(true)) once the data model is there.
      InitializeMainMenu();
    }

    /// <summary>
    /// Hands the status strip and five of its labels to one controller; all of them are designer
    /// fields, so this must run after InitializeComponent.
    /// </summary>
    private void InitializeConnectedDevicesStatusBar()
    {
      connectedDevicesStatusBar = new ConnectedDevicesStatusBarController(statusStrip, connectedDevicesLabel,
          signalStatusLabel, timeStatusLabel, secondaryStatusLabel, tertiaryStatusLabel);
    }

    /// <summary>
    /// Builds the license menu controller on eventAggregator, binds it to viewMenuItem and stores
    /// it in menuBinder. It then applies the current License and LicenseModel from the
    /// authentication service, which must be non-null or this throws.
    /// </summary>
    private void InitializeMenuBinder()
    {
      LicenseMenuItemController binder = new LicenseMenuItemController(eventAggregator);
      binder.SetLicenseMenuItem(viewMenuItem);
      menuBinder = binder;
      menuBinder.ApplyLicense(GetAuthenticationService().License, GetAuthenticationService().LicenseModel);
    }

    /// <summary>
    /// GetData with DataFormats.FileDrop yields the dropped paths as a string array, or null when
    /// the drop carries no file list. dragAllowed is checked again here because it can change
    /// between the drag entering and the drop.
    /// </summary>
    private void OnFileDragDrop(object sender, DragEventArgs e)
    {
      var lDroppedFiles = (string[]) e.Data.GetData(DataFormats.FileDrop);
      if (lDroppedFiles != null && lDroppedFiles.Length > 0 && dragAllowed)
      {
        // Only the first path is opened; dropping three files opens lDroppedFiles[0] and ignores
        // the other two.
        OpenFile(lDroppedFiles[0]);
      }
    }

    /// <summary>
    /// Offers every drop effect while dragAllowed is true and none otherwise, which sets the cursor
    /// shown as the drag enters.
    /// </summary>
    private void OnFileDragEnter(object sender, DragEventArgs e)
    {
      e.Effect = dragAllowed ? DragDropEffects.All : DragDropEffects.None;
    }

    /// <summary>
    /// DragOver fires repeatedly during a drag, so repeating the check here lets a change to
    /// dragAllowed in the middle of a drag update the effect.
    /// </summary>
    private void OnFileDragOver(object sender, DragEventArgs e)
    {
      e.Effect = dragAllowed ? DragDropEffects.All : DragDropEffects.None;
    }
  }
}
