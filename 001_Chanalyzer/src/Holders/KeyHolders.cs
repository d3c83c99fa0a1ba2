// Classes of keys the main form, its helpers and the program's modules name:
// each member answers an opaque key of its own, its member name, never a
// guessed text. Where a key is also a binding name (LocalConstants.Wifi, PersistenceType), its name is
// the name the bindings and their resolvers share.
namespace Chanalyzer
{
	/// <summary>Tab and menu-item keys of the pinned and start-up views.</summary>
	internal static class ProjectConstants
	{
		internal static string DefaultTabName => nameof(DefaultTabName);
		internal static string PinnedPrimaryItem => nameof(PinnedPrimaryItem);
		internal static string PinnedSecondaryItem => nameof(PinnedSecondaryItem);
		internal static string StartupPrimaryItem => nameof(StartupPrimaryItem);
		internal static string StartupSecondaryItem => nameof(StartupSecondaryItem);
	}

	/// <summary>Texts and tags of the device menu's fixed entries.</summary>
	internal static class DeviceMenuEntries
	{
		internal static string EmptyText => nameof(EmptyText);
		internal static string EmptyTag => nameof(EmptyTag);
		internal static string AllDevicesText => nameof(AllDevicesText);
		internal static string AllDevicesTag => nameof(AllDevicesTag);
		internal static string ConfigureText => nameof(ConfigureText);
		internal static string ConfigureTag => nameof(ConfigureTag);
		internal static string ManageText => nameof(ManageText);
		internal static string ManageTag => nameof(ManageTag);
	}

	/// <summary>The Wi-Fi adapter menu's two fixed choices.</summary>
	internal static class WifiAdapterNames
	{
		internal static string None => nameof(None);
		internal static string Unavailable => nameof(Unavailable);
	}

	/// <summary>The connected-devices status texts.</summary>
	internal static class LocalizedStrings
	{
		internal static string ConnectedDevicesStatusBarString => nameof(ConnectedDevicesStatusBarString);
		internal static string ConnectedDevicesStatusBarTooltip => nameof(ConnectedDevicesStatusBarTooltip);
		internal static string StatusBarNoSweepDevicesString => nameof(StatusBarNoSweepDevicesString);
		internal static string StatusBarNoWifiDevicesString => nameof(StatusBarNoWifiDevicesString);
	}

	/// <summary>The name the Wi-Fi store, window and model are bound and resolved by ("Wifi").</summary>
	internal static class LocalConstants
	{
		internal static string Wifi => nameof(Wifi);
	}

	/// <summary>
	/// The two data-window bindings: the Wi-Fi window (the main form, WifiController and the player resolve
	/// it by "Wifi") and the sweep-device window (resolved by its model's name "Sweep", DataModelType's).
	/// </summary>
	internal static class PersistenceType
	{
		internal static string SavedFile => nameof(RalnoVan.Model.DataModelType.Wifi);
		internal static string LiveSession => nameof(RalnoVan.Model.DataModelType.Sweep);
	}

	/// <summary>The device menu's receiver entry.</summary>
	internal static class UIResources
	{
		internal static string AIRMONITOR_MENU_RECEIVER_OPTION => nameof(AIRMONITOR_MENU_RECEIVER_OPTION);
	}

	/// <summary>The device menu tag of the 5 GHz-only Wi-Fi device.</summary>
	internal static class DeviceTypes
	{
		internal static string Wifi5GhzOnly => nameof(Wifi5GhzOnly);
	}

	/// <summary>The channel-range menu's tags.</summary>
	internal static class ResourceStrings
	{
		internal static class Wifi
		{
			internal static string ThreeChannelAnalysisTipMenu => nameof(ThreeChannelAnalysisTipMenu);
			internal static string FourChannelAnalysisTipMenu => nameof(FourChannelAnalysisTipMenu);
			internal static string FiveChannelAnalysisTipMenu => nameof(FiveChannelAnalysisTipMenu);
		}
	}

	/// <summary>The setting key of the single-instance switch.</summary>
	internal static class AppSetting
	{
		internal static string EnableSingleInstanceChanalyzerRunning => nameof(EnableSingleInstanceChanalyzerRunning);
	}

	/// <summary>The device names the status bar orders by.</summary>
	internal static class RalnoVanDeviceResources
	{
		internal static string Device_AirMonitor => nameof(Device_AirMonitor);
		internal static string Device_EyePatrol => nameof(Device_EyePatrol);
		internal static string Device_AirSurvey => nameof(Device_AirSurvey);
		internal static string Device_WiSpy24x2i => nameof(Device_WiSpy24x2i);
		internal static string Device_WiSpy24x2 => nameof(Device_WiSpy24x2);
		internal static string Device_WiSpy24x => nameof(Device_WiSpy24x);
		internal static string Device_WiSpy900x => nameof(Device_WiSpy900x);
		internal static string Device_WiSpyDBx => nameof(Device_WiSpyDBx);
		internal static string Device_WiPry50x => nameof(Device_WiPry50x);
		internal static string Device_WiPry200x => nameof(Device_WiPry200x);
		internal static string Device_WiPryDBx => nameof(Device_WiPryDBx);
		internal static string MostRecentDeviceReadings => nameof(MostRecentDeviceReadings);
	}

	/// <summary>
	/// The file a command-line session saves to on close, and whether a user is at the window (a
	/// command-line session that is not interactive saves without asking).
	/// </summary>
	internal static class CommandLineSession
	{
		internal static bool IsInteractive { get; set; } = true;

		internal static string SaveFilePath { get; set; } = string.Empty;
	}

	/// <summary>The recording file the session was last saved to, and whether it changed since.</summary>
	internal static class SessionFileInfo
	{
		internal static string CurrentPath { get; set; }

		internal static bool HasUnsavedChanges { get; set; }
	}
}
