extern alias Mac;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Mac::RalnoVan.Infrastructure.Events;
using Mac::RalnoVan.Infrastructure.Interfaces;
using Mac::RalnoVan.Inssider.Interfaces;
using Mac::RalnoVan.Inssider.Mac.Services;
using Mac::RalnoVan.Inssider.Services;
using Mac::RalnoVan.WiFi.Interfaces;
using Mac::RalnoVan.WiFi.Services;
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
		/// A program adds its own catalogs to the shared Mac assembly's; this one adds none.
		/// </summary>
		private sealed class TestBootstrapper : MacBootstrapper
		{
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
