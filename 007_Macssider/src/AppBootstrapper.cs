/*
 * Sets up the MEF composition for the Mac app: it adds this assembly and then the assembly's
 * folder to the catalog, and puts shared objects into the container. ConfigureContainer exports
 * app info and an SQLite data store connection before calling the base setup. After that call it
 * reads the event aggregator and settings accessor back from the container. It then builds one
 * channel density processor and one density data processor for each band, exported under named
 * contracts. ComposeKeys exports empty strings for two registry path keys.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Services;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Mac.Services;
using RalnoVan.DataStoreConnection;
using RalnoVan.Model.Interface;

sealed class AppBootstrapper : BaseBootstrapper
{
    protected override void ConfigureAggregateCatalog()
    {
        base.ConfigureAggregateCatalog();
		_aggregateCatalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetExecutingAssembly()));

		// the current Directory should be added last - otherwise dlls from the directory will get loaded instead of the built awesome statics
		_aggregateCatalog.Catalogs.Add(new DirectoryCatalog(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)));
    }

    protected override void ConfigureContainer()
    {
        var version = NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleShortVersionString").ToString();
        // Reads the "Guid" key from Info.plist; a missing key or a value that is not a GUID string
        // makes startup fail with an exception here.
        var appGuid = ((NSString)NSBundle.MainBundle.ObjectForInfoDictionary("Guid")).ToString();
        var appInfo = new AppInfoProvider("Inssider Office Mac", new Guid(appGuid), version, NSBundle.MainBundle.ResourcePath);
        // The same instance is exported under the IAppInfoBase contract and under its own type, so
        // importers of either get one shared object.
        AttributedModelServices.ComposeExportedValue<IAppInfoBase>(_container, appInfo);
        AttributedModelServices.ComposeExportedValue(_container, appInfo);
        // The recording File > Export... writes goes to its SQLite file through one connection.
        AttributedModelServices.ComposeExportedValue<IDataStoreConnection>(_container, new SqliteConnection());

        base.ConfigureContainer();

        // These lookups come after base.ConfigureContainer, and the processors below depend on
        // them.
        var eventAggregator = _container.GetExportedValue<IEventAggregator>();
        var appSettingsAccessor = _container.GetExportedValue<IAppSettingsAccessor>();
        var twoGhzChannelDensityProcessor = new ChannelDensityProcessor(eventAggregator, appSettingsAccessor, ChannelBand.TwoGhz);
        var fiveGhzChannelDensityProcessor = new ChannelDensityProcessor(eventAggregator, appSettingsAccessor, ChannelBand.FiveGhz);
        // Both band instances share one interface, so the contract names are what tell them apart;
        // importers must use these exact strings.
        AttributedModelServices.ComposeExportedValue<IChannelDensityProcessor>(_container, "TwoGhzChannelDensityProcessor", twoGhzChannelDensityProcessor);
        AttributedModelServices.ComposeExportedValue<IChannelDensityProcessor>(_container, "FiveGhzChannelDensityProcessor", fiveGhzChannelDensityProcessor);

        NetworkDrawingSizeInitializer NetDrawSizeInitializer = _container.GetExportedValue<NetworkDrawingSizeInitializer>();
		var twoGhzDensityProcessor = new DensityDataProcessor(eventAggregator, NetDrawSizeInitializer, ChannelBand.TwoGhz);
		var fiveGhzDensityProcessor = new DensityDataProcessor(eventAggregator, NetDrawSizeInitializer, ChannelBand.FiveGhz);
		// These names must match the [Import] names in OfficeUIComposer, or that composer cannot
		// be composed.
		AttributedModelServices.ComposeExportedValue(_container, "TwoGhzDensityProcessor", twoGhzDensityProcessor);
		AttributedModelServices.ComposeExportedValue(_container, "FiveGhzDensityProcessor", fiveGhzDensityProcessor);
	}

	protected override void ComposeKeys()
	{
		AttributedModelServices.ComposeExportedValue(_container, "RECORDING_FEATURE_REGISTRY_PATH", string.Empty);	// Not using for Mac apps (currently)
		AttributedModelServices.ComposeExportedValue(_container, "STORED_LICENSE_REGISTRY_PATH", string.Empty);		// Not using for Mac apps (currently)
	}
}
