using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Mac.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// 003's bootstrapper, the first step of every Mac program's start, composing the shared Mac
	/// assembly's catalog on the AppKit stand-in; and 042's feature provider it registers.
	/// </summary>
	public class MacBootstrapperTests
	{
		[Fact]
		public void RunComposesTheSharedServicesWithNoFeaturesAndDisposeAnnouncesTheShutdown()
		{
			var services = new Services();
			int shutdowns = 0;
			using (var bootstrapper = new TestBootstrapper())
			{
				bootstrapper.Run();
				bootstrapper.Satisfy(services);
				services.EventAggregator.GetEvent<ApplicationShuttingDownEvent>().Subscribe(e => shutdowns++, ThreadOption.PublisherThread, true);

				Assert.IsType<BaseAppFeatureProvider>(services.Features);
				Assert.Empty(services.Features.GetAllFeatures());
				Assert.False(services.Features.SupportsAliasing());
				Assert.NotNull(services.AccessPoints);
				Assert.NotNull(services.Settings);
				Assert.Equal(0, shutdowns);
			}
			Assert.Equal(1, shutdowns);
		}

		[Fact]
		public void AFeatureIsPresentOnlyWhileAddedAndRemovingItKeepsItsKeyAsOff()
		{
			IAppFeatureProvider features = new BaseAppFeatureProvider();

			features.AddFeature("Channels");
			features.AddFeature("Aliasing");
			features.RemoveFeature("Aliasing");
			features.RemoveFeature("SsidAutoComplete");

			Assert.True(features.SupportsChannels());
			Assert.False(features.SupportsAliasing());
			Assert.False(features.SupportsSsidAutoComplete());
			Assert.False(features.HasFeature(null));
			var all = features.GetAllFeatures();
			Assert.Equal(3, all.Count);
			Assert.False(all["Aliasing"]);
			all["Aliasing"] = true;
			Assert.False(features.HasFeature("Aliasing"));
		}

		[Fact]
		public void DisposingABootstrapperThatNeverRanDoesNothing()
		{
			new TestBootstrapper().Dispose();
		}

		/// <summary>
		/// A program adds its own catalogs; the library's Wi-Fi vendor lookup comes as a type, since
		/// the library's whole assembly does not enumerate under Mono.
		/// </summary>
		private sealed class TestBootstrapper : MacBootstrapper
		{
			protected override void ConfigureAggregateCatalog()
			{
				base.ConfigureAggregateCatalog();
				_aggregateCatalog.Catalogs.Add(new TypeCatalog(typeof(VendorFactory)));
			}
		}

		private sealed class Services
		{
			[Import] public IAppFeatureProvider Features;
			[Import] public IAccessPointStore AccessPoints;
			[Import] public IAppSettingsAccessor Settings;
			[Import] public IEventAggregator EventAggregator;
		}
	}
}
