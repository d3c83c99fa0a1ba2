// The adapter toolstrip's start image (026 NetworkInterfaceSelectorToolstrip's designer): a blank placeholder.
namespace RalnoVan.Properties
{
	internal static partial class Resources
	{
		internal static System.Drawing.Image wifiPlay => new System.Drawing.Bitmap(1, 1);
	}
}
