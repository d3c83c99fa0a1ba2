using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The main form's test of whether a device's config is already in the device library
	/// (001 DeviceConfigComparer over 091 configs): same name, same hardware and same serial number.
	/// </summary>
	public class DeviceConfigComparerTests
	{
		static IDeviceConfig Config(string name, string serial)
		{
			var id = new DeviceIdentifier(0x1DD5, 0x2400, 0, "usb-1-2") { ItsSerialNumber = serial };
			IDeviceConfig config = DeviceConfigFactory.GenerateDefaultConfig(id);
			config.ItsName = name;
			return config;
		}

		[Fact]
		public void SameNameHardwareAndSerialMatch()
		{
			var comparer = new DeviceConfigComparer();
			IDeviceConfig first = Config("Lab", "S1");
			IDeviceConfig second = Config("Lab", "S1");

			Assert.NotSame(first, second);
			Assert.True(comparer.Equals(first, second));
		}

		[Fact]
		public void OtherSerialNameOrMissingConfigDoNotMatch()
		{
			var comparer = new DeviceConfigComparer();
			IDeviceConfig lab = Config("Lab", "S1");

			Assert.False(comparer.Equals(lab, Config("Lab", "S2")));
			Assert.False(comparer.Equals(lab, Config("Office", "S1")));
			Assert.False(comparer.Equals(Config(" ", "S1"), Config(" ", "S1")));
			Assert.False(comparer.Equals(null, lab));
		}
	}
}
