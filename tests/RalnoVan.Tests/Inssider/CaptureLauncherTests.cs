using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.UnilyticsLogger.Services;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// Sending a capture to Wireshark (049 LaunchWiresharkService, composed by MEF with the
	/// analytics logger): where the program is not installed, the banner says so in the
	/// localized failure text instead of breaking the caller.
	/// </summary>
	public class CaptureLauncherTests
	{
		[Fact]
		public void AMissingWiresharkIsReportedInTheBanner()
		{
			var events = new EventAggregator();
			var container = new CompositionContainer(new TypeCatalog(typeof(LaunchWiresharkService), typeof(UnilyticsLoggerService)));
			container.ComposeExportedValue<IEventAggregator>(events);
			container.ComposeExportedValue<IAppSettingsAccessor>(new Settings());
			container.ComposeExportedValue<ILocalizer>(new Texts());
			BannerDetails banner = null;
			events.GetEvent<ShowBannerRequestEvent>().Subscribe(b => banner = b, ThreadOption.PublisherThread, true);

			var launcher = container.GetExportedValue<ILaunchWiresharkService>();
			Assert.False(launcher.WiresharkIsInstalled);
			launcher.LaunchWireshark("capture.pcapng");

			Assert.Equal("text of _launchWiresharkFailedMessage", banner.ItsBannerMessage);
		}

		private sealed class Texts : ILocalizer
		{
			public string Localize(string key, string resourceDictionary = null)
			{
				return "text of " + key;
			}
		}

		private sealed class Settings : IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key)
			{
				return default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
			}
		}
	}
}
