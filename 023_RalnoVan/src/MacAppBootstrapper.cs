/*
 * Builds the MEF container for the macOS app. It adds the running assembly and every assembly in
 * its folder to the catalog, then registers the app identity, a single data-store connection, and
 * per-band channel and density processors. Identity and the connection are put in before the base
 * container setup. The band processors come after it, because they are built from the event
 * aggregator, settings accessor and drawing-size initializer read back out of the container. Each
 * band gets its own processor objects, told apart by contract name.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Mac.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Mac.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Services;
using Foundation;
using System.Reflection;
using System.IO;
using CoreGraphics;
using RalnoVan.DataStoreConnection;
using RalnoVan.Model.Interface;

internal class MacAppBootstrapper : BaseBootstrapper
{
    public MacAppBootstrapper(User user) : base(user)
    {
    }

    protected override void ConfigureAggregateCatalog()
    {
        base.ConfigureAggregateCatalog();
        _aggregateCatalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetExecutingAssembly()));
        // DirectoryCatalog loads the .dll files found in the executing assembly's folder, so
        // exports from assemblies shipped beside the app are composed too.
        _aggregateCatalog.Catalogs.Add(new DirectoryCatalog(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)));
    }

    protected override void ConfigureContainer()
    {
        // Both values are read from the bundle's Info.plist; new Guid throws FormatException if
        // the Guid entry is not in GUID form, aborting container configuration.
        string version = NSBundle.MainBundle.ObjectForInfoDictionary ("CFBundleShortVersionString").ToString ();
        var guid = NSBundle.MainBundle.ObjectForInfoDictionary("Guid").ToString();
        var appInfo = new AppInfoProvider("Inssider Office Mac", new Guid(guid), version, NSBundle.MainBundle.ResourcePath);
        // One AppInfoProvider object is exported under both IAppInfoBase and its concrete type, so
        // every importer of either contract sees the same instance.
        AttributedModelServices.ComposeExportedValue<IAppInfoBase>(_container, appInfo);
        AttributedModelServices.ComposeExportedValue<AppInfoProvider>(_container, appInfo);
        // The recording File > Recording > Stop and Save... writes goes to its SQLite file through one connection.
        AttributedModelServices.ComposeExportedValue<IDataStoreConnection>(_container, new SqliteConnection());
        base.ConfigureContainer();

        // GetExportedValue throws when the contract has no export or more than one, so the base
        // setup must leave exactly one aggregator and one settings accessor in the container.
        var eventAggregator = _container.GetExportedValue<IEventAggregator>();
        var accessor = _container.GetExportedValue<IAppSettingsAccessor>();
        var omniChannelDensityProcessor = new ChannelDensityProcessor(eventAggregator, accessor, ChannelBand.TwoGhzChannels);
        var linear5ChannelDensityProcessor = new ChannelDensityProcessor(eventAggregator, accessor, ChannelBand.FiveGhzChannels);
        // Two processors with the same aggregator and settings, one per band; importers must use
        // the matching contract name, such as Import("TwoGhzChannelDensityProcessor"), since an
        // unnamed import of the interface matches neither.
        AttributedModelServices.ComposeExportedValue<IChannelDensityProcessor>(_container,
            "TwoGhzChannelDensityProcessor", omniChannelDensityProcessor);
        AttributedModelServices.ComposeExportedValue<IChannelDensityProcessor>(_container,
            "FiveGhzChannelDensityProcessor", linear5ChannelDensityProcessor);
        var drawingSizeInitializer = _container.GetExportedValue<NetworkDrawingSizeInitializer>();
        // The cast throws InvalidCastException unless the exported NetworkDrawingSizeInitializer
        // is also a ChannelBandBoundsProvider; the 2 GHz and 5 GHz density processors share that
        // one bounds provider.
        var densityDataProcessorLite = new DensityDataProcessor(eventAggregator,
            (ChannelBandBoundsProvider)drawingSizeInitializer,
            ChannelBand.TwoGhzChannels, null);
        var density5DataProcessor = new DensityDataProcessor(eventAggregator,
            (ChannelBandBoundsProvider)drawingSizeInitializer,
            ChannelBand.FiveGhzChannels, null);
        AttributedModelServices.ComposeExportedValue<DensityDataProcessor>(_container,
            "TwoGhzDensityProcessor", densityDataProcessorLite);
        AttributedModelServices.ComposeExportedValue<DensityDataProcessor>(_container,
            "FiveGhzDensityProcessor", density5DataProcessor);
    }
}
