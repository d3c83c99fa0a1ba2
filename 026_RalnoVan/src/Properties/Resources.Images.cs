// Images of the spectrum program's core (026) that its built views show: 004's RalnoVan.Settings.Resources holds them.
namespace RalnoVan.Properties
{
	internal static partial class Resources
	{
		internal static System.Drawing.Image trashBlock => RalnoVan.Settings.Resources.TrashBlock;

		internal static System.Drawing.Image VideoTransmitterIcon => RalnoVan.Settings.Resources.VideoTransmitterIcon;
	}
}
