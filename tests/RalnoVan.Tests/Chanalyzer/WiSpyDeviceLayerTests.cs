using System.IO;
using System.Linq;
using RalnoVan.Model;
using RalnoVan.Model.Devices;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class WiSpyDeviceLayerTests
	{
		/// <summary>
		/// The older Wi-Spy device layer as its DeviceManager joins it on a discovery: the factory makes the device
		/// for a HID path with the default full view (2400-2495 MHz, 333.3 kHz steps, 200 kHz filter) held in the
		/// device's own registers, and the device's file handler, once started, describes it in the incoming sweep
		/// collection.
		/// </summary>
		[Fact]
		public void DiscoveredTestDeviceGetsTheFullViewAndIsDescribedOnceItsHandlerStarts()
		{
			Device device = DeviceFactory.CreateHidDevice(@"\\?\hid#test_wispy#0001");

			Assert.IsType<TestDBx>(device);
			ISweepSettings settings = device.MySweepSettings;
			Assert.Equal(2.4e9f, settings.MyStartFrequencyHz);
			// The step register gives 333 252 Hz for 333.3 kHz, so 95 MHz take 286 readings.
			Assert.Equal(333252f, settings.MyStepSizeHz);
			Assert.Equal(286u, settings.MyReadingsPerSweep);
			Assert.Equal(203.125f, ((SweepSettingsV3)settings).MyFilterBandwidthKhz);

			const int configId = 9301;
			string temp = RalnoVan.Settings.Settings.DefaultTempDirectory;
			string[] before = Directory.Exists(temp) ? Directory.GetFiles(temp, "*.sqlite3") : new string[0];
			IncomingSweepCollection sweeps = IncomingSweepCollection.Instance;
			var handler = new DataFileHandler(device, configId);
			try
			{
				Assert.True(handler.Start());

				Assert.Equal("WiSpy DBx (2400-2495 MHz)", sweeps.SettingsToStringsDict[configId]);
				DeviceModel model = sweeps.SettingsToDeviceModelsDict[configId];
				Assert.Equal(2400f, model.MyMinFrequencyMhz);
				Assert.Equal(286, model.MyReadingsPerSweep);
			}
			finally
			{
				handler.Dispose();
				sweeps.SettingsToStartTimesDict.Remove(configId);
				sweeps.SettingsToSweepsDict.Remove(configId);
				sweeps.SettingsToDeviceModelsDict.Remove(configId);
				foreach (string file in Directory.GetFiles(temp, "*.sqlite3").Except(before))
					File.Delete(file);
			}
		}
	}
}
