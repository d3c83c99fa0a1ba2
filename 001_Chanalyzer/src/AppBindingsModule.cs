/*
 * Registers the application's object graph with Ninject so that views, controllers, data models
 * and stores are built by the kernel with their constructor dependencies injected. Most types are
 * singletons, so every window or controller that resolves one shares the same instance and its
 * state. Forms, dialogs and some helpers are left transient and are rebuilt on each request.
 * Interfaces with several implementations are told apart by name. Those names come from Settings
 * values read when the module loads, or from PersistenceType values, and callers must ask for the
 * same names.
 */
using Chanalyzer;
using Chanalyzer.Properties;
using RalnoVan;
using RalnoVan.Chrome;
using RalnoVan.Controller;
using RalnoVan.Drawing;
using RalnoVan.ExceptionHandling;
using RalnoVan.Html.Controllers;
using RalnoVan.HardwareConfig;
using RalnoVan.InterfererIdentifier;
using RalnoVan.InterfererIdentifier.Model;
using RalnoVan.InterfererIdentifier.SqlStore;
using RalnoVan.Interface;
using RalnoVan.Local.SweepDevice;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.Local.Wifi;
using RalnoVan.Local.Wifi.Interface;
using RalnoVan.Markers;
using RalnoVan.Wifi.Filters.Controllers;
using RalnoVan.Wifi.Filters.View;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Player;
using DataPlayer = RalnoVan.Player.DataPlayer;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.View;
using RalnoVan.Resources;
using RalnoVan.Services;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.SweepDeviceBase.Services;
using RalnoVan.SweepDeviceDataStore;
using RalnoVan.View;
using RalnoVan.ViewModel;
using RalnoVan.WifiDataStore;
using Ninject.Modules;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Helper;
using RalnoVan.DataStoreConnection;

internal sealed class AppBindingsModule : NinjectModule
{
    /// <summary>
    /// Ninject calls Load when the module is loaded into a kernel; it only records bindings, and no
    /// instance is created until something first resolves the type.
    /// </summary>
    public override void Load()
    {
        #region Singletons Needed Across Mulitple Instantiations (MGINTL3-655) Mostly Data Windows

        // Binding a concrete type to itself lets the kernel construct it and inject its
        // dependencies, while singleton scope keeps one instance for the life of the kernel.
        Bind<StyleProvider>().To<StyleProvider>().InSingletonScope();
        Bind<DataModelProvider>().To<DataModelProvider>().InSingletonScope();

        // The binding name is read from Settings.Default at Load time, so a later change to the
        // setting does not rename the binding, and consumers must resolve IDataModel with that
        // same name.
        Bind<IDataModel>().To<WifiDataModel>()
            .InSingletonScope()
            .Named(Settings.Default.DataStoreType);

        Bind<NetworksLegendViewModel>().To<NetworksLegendViewModel>().InSingletonScope();
        Bind<NetworksGraphView>().To<NetworksGraphView>().InSingletonScope();
        Bind<IRssiOverTimeGraphHelper>().To<RssiOverTimeGraphHelper>().InSingletonScope();

        // IDataWindow has two implementations told apart by PersistenceType: SavedFile gives the
        // Wi-Fi DataWindow and LiveSession gives SweepDeviceDataWindow.
        Bind<IDataWindow>().To<RalnoVan.Local.Wifi.DataWindow>()
            .InSingletonScope()
            .Named(PersistenceType.SavedFile);

        Bind<IDataWindow>().To<SweepDeviceDataWindow>()
            .InSingletonScope()
            .Named(PersistenceType.LiveSession);

        // IDataStore is split between the Wi-Fi store and the sweep device store by two separate
        // settings, each read when Load runs.
        Bind<IDataStore>().To<WifiSqlStore>().InSingletonScope()
            .Named(Settings.Default.DataStoreType);

        Bind<IDataStore>().To<SweepDeviceSqlStore>().InSingletonScope()
            .Named(Settings.Default.SweepDeviceDataStoreType);

        // The same store class is bound twice under different setting-derived names; Ninject
        // caches singletons per binding, so each name resolves to its own instance.
        Bind<IInterfererIdentifierDataStore>().To<InterfererIdentifierDataStore>().InSingletonScope()
            .Named(Settings.Default.SweepDeviceDataStoreType);
        Bind<IInterfererIdentifierDataStore>().To<InterfererIdentifierDataStore>().InSingletonScope()
            .Named(Settings.Default.InterfererDataStoreType);

        // The SQLite connection is unnamed and singleton, so every consumer asking for
        // IDataStoreConnection receives the one shared connection object.
        Bind<IDataStoreConnection>().To<SqliteConnection>().InSingletonScope();

        Bind<IWifiDeviceManager>().To<WifiDeviceManager>().InSingletonScope();
        Bind<IDecoratedWiFiDataProvider>().To<DecoratedWiFiDataProvider>().InSingletonScope();

        Bind<WifiDataContainer>().To<WifiDataContainer>().InSingletonScope();

        // With no scope given, these form bindings are transient, so each request creates a fresh
        // form instead of reusing one that may already have been closed.
        Bind<ModifyAliasForm>().To<ModifyAliasForm>();
        Bind<ModifyNoteForm>().To<ModifyNoteForm>();
        Bind<SnapshotViewModel>().To<SnapshotViewModel>().InSingletonScope();
        Bind<InterfererIdentifierManagerView>().To<InterfererIdentifierManagerView>();

        Bind<NotePreviewView>().To<NotePreviewView>().InSingletonScope();
        Bind<IVisualizationComponentsStore>().To<VisualizationComponentsStore>().InSingletonScope();

        Bind<OverviewUnit>().To<OverviewUnit>().InSingletonScope();
        Bind<WifiView>().To<WifiView>().InSingletonScope();
        Bind<WifiTableView>().To<WifiTableView>().InSingletonScope();
        Bind<WifiFiltersView>().To<WifiFiltersView>().InSingletonScope();
        Bind<ChannelTableView>().To<ChannelTableView>().InSingletonScope();
        Bind<NotesView>().To<NotesView>().InSingletonScope();
        Bind<NoteControlView>().To<NoteControlView>().InSingletonScope();
        Bind<NoteTableView>().To<NoteTableView>().InSingletonScope();
        // Left transient like the other forms, so each request builds a new form instance.
        Bind<DataStoreActionForm>().To<DataStoreActionForm>();
        Bind<DeviceFinderView>().To<DeviceFinderView>().InSingletonScope();
        Bind<DeviceFinderGraphView>().To<DeviceFinderGraphView>().InSingletonScope();
        Bind<ReportBuilderSideBarView>().To<ReportBuilderSideBarView>().InSingletonScope();
        Bind<ReportBuilderWindow>().To<ReportBuilderWindow>().InSingletonScope();
        Bind<HardwareConfigurationView>().To<HardwareConfigurationView>().InSingletonScope();
        
        Bind<ModifyNoteController>().To<ModifyNoteController>().InSingletonScope();
        Bind<ModifyAliasController>().To<ModifyAliasController>().InSingletonScope();
        Bind<DataStoreStateController>().To<DataStoreStateController>().InSingletonScope();
        Bind<ChannelTableController>().To<ChannelTableController>().InSingletonScope();
        Bind<WifiController>().To<WifiController>().InSingletonScope();
        Bind<HardwareConfigurationController>().To<HardwareConfigurationController>().InSingletonScope();
        Bind<SessionManagerController>().To<SessionManagerController>().InSingletonScope();
        Bind<NotesTabController>().To<NotesTabController>().InSingletonScope();
        Bind<LearnTabController>().To<LearnTabController>().InSingletonScope();
        Bind<WifiInterfaceSelector>().To<WifiInterfaceSelector>().InSingletonScope();
        Bind<WifiTableController>().To<WifiTableController>().InSingletonScope();
        Bind<WifiFiltersController>().To<WifiFiltersController>().InSingletonScope();
        Bind<IInterfererIdentifierDataModel>().To<InterfererIdentifierDataModel>().InSingletonScope();
        Bind<InterfererIdentifierCollectionController>().To<InterfererIdentifierCollectionController>().InSingletonScope();
        Bind<DeviceFinderController>().To<DeviceFinderController>().InSingletonScope();
        Bind<HardwareInfoWindowViewModel>().To<HardwareInfoWindowViewModel>().InSingletonScope();
        Bind<IImageSourceGenerator>().To<ImageSourceGenerator>().InSingletonScope();
        Bind<TimeSpanSynchronizer>().To<TimeSpanSynchronizer>().InSingletonScope();
        Bind<SelectedGroupTypeSynchronizer>().To<SelectedGroupTypeSynchronizer>().InSingletonScope();
        Bind<BluetoothIdentifierCreationController>().To<BluetoothIdentifierCreationController>().InSingletonScope();
        Bind<ReportBuilderController>().To<ReportBuilderController>().InSingletonScope();
        Bind<MarkerTableView>().To<MarkerTableView>().InSingletonScope();
        // Transient, so each consumer gets its own shortcut processor rather than sharing state
        // through a singleton.
        Bind<KeyboardShortcutProcessor>().To<KeyboardShortcutProcessor>();
        Bind<MarkerController>().To<MarkerController>().InSingletonScope();
        Bind<AccessPointAliasProvider>().To<AccessPointAliasProvider>().InSingletonScope();
        Bind<DensityToolController>().To<DensityToolController>().InSingletonScope();
        Bind<SweepDeviceSessionSplitService>().To<SweepDeviceSessionSplitService>().InSingletonScope();
        Bind<NetworksOverTimeViewModel>().To<NetworksOverTimeViewModel>().InSingletonScope();

        // DataPlayer here is the using alias for RalnoVan.Player.DataPlayer, so this binding names
        // that class exactly.
        Bind<IDataPlayer>().To<DataPlayer>().InSingletonScope();
        // These two have no scope and are therefore transient, so each resolution yields a
        // separate logger or set of graph lines.
        Bind<SweepLogger>().To<SweepLogger>();
        Bind<TimeGraphLines>().To<TimeGraphLines>();

        #endregion Singletons Needed Across Mulitple Instantiations (MGINTL3-655)
    }
}
