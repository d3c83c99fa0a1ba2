// The adapter toolstrip's start image (026 NetworkInterfaceSelectorToolstrip's designer): 004's RalnoVan.Settings.Resources holds it.
namespace RalnoVan.Properties
{
	internal static partial class Resources
	{
		internal static System.Drawing.Image wifiPlay => RalnoVan.Settings.Resources.WifiPlay;
	}
}
