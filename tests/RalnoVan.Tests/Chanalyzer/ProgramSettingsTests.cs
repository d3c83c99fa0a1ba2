using RalnoVan.Model;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class ProgramSettingsTests
	{
		/// <summary>
		/// AppBindingsModule binds the Wi-Fi and sweep stores and models under the names in the
		/// program's settings, the controllers resolve them by DataModelType's names, and the main
		/// form asks for the Wi-Fi store by LocalConstants.Wifi: all three must agree.
		/// </summary>
		[Fact]
		public void DataStoreBindingNamesAreTheNamesTheirResolversAskFor()
		{
			global::Chanalyzer.Properties.Settings settings = global::Chanalyzer.Properties.Settings.Default;

			Assert.Equal(DataModelType.Wifi.GetDescription(), settings.DataStoreType);
			Assert.Equal(DataModelType.Sweep.GetDescription(), settings.SweepDeviceDataStoreType);
			Assert.Equal(settings.DataStoreType, global::Chanalyzer.LocalConstants.Wifi);
		}

		/// <summary>
		/// The interferer store is bound twice, under the sweep name and the interferer name; equal
		/// names would make a resolve by that name ambiguous, so the three names differ.
		/// </summary>
		[Fact]
		public void DataStoreBindingNamesAreDistinct()
		{
			global::Chanalyzer.Properties.Settings settings = global::Chanalyzer.Properties.Settings.Default;

			Assert.NotEqual(settings.DataStoreType, settings.SweepDeviceDataStoreType);
			Assert.NotEqual(settings.SweepDeviceDataStoreType, settings.InterfererDataStoreType);
			Assert.NotEqual(settings.DataStoreType, settings.InterfererDataStoreType);
		}
	}
}
