using RalnoVan.SweepDeviceBase.Models;

namespace RalnoVan.View.DataContext
{
	/// <summary>
	/// The session a configuration was built from, so that listeners can keep only their own session's data.
	/// </summary>
	public partial class ConfigDataDefinition
	{
		public ConfigDataDefinition()
		{
		}

		public ConfigDataDefinition(SweepDeviceSessionInfo sweepDeviceSessionInfo)
		{
			ItsSweepDeviceSessionInfo = sweepDeviceSessionInfo;
		}

		public SweepDeviceSessionInfo ItsSweepDeviceSessionInfo { get; private set; }
	}
}
