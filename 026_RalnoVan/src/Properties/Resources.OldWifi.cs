// The adapter toolstrip's start image (026 NetworkInterfaceSelectorToolstrip's designer) and the networks table's sort
// arrows: blank placeholders; its texts each an opaque key of its own (its name), as its neighbours in Resources.cs
// (026 NetworkGraphUnit's description among them).
namespace RalnoVan.Properties
{
	internal static partial class Resources
	{
		internal static System.Drawing.Image wifiPlay => new System.Drawing.Bitmap(1, 1);

		internal static System.Drawing.Image sortAscending => new System.Drawing.Bitmap(1, 1);

		internal static System.Drawing.Image sortDescending => new System.Drawing.Bitmap(1, 1);

		internal static string NetworksTableDefaultDescription => nameof(NetworksTableDefaultDescription);

		internal static string EmptyBlockDefaultDescription => nameof(EmptyBlockDefaultDescription);

		internal static string NetworkGraphViewDefaultDescription => nameof(NetworkGraphViewDefaultDescription);
	}
}
