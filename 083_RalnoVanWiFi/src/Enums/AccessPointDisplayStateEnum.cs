/*
 * Display states for an access point; the eight Optimizing states take the consecutive values 4
 * through 11.
 */
namespace RalnoVan.WiFi.Enums
{
	public enum AccessPointDisplayStateEnum
	{
		Default = 0,
		CoChannel = 1,
		Overlapping = 2,
		Selected = 3,
		Optimizing1 = 4,
		Optimizing2 = 5,
		Optimizing3 = 6,
		Optimizing4 = 7,
		Optimizing5 = 8,
		Optimizing6 = 9,
		Optimizing7 = 10,
		Optimizing8 = 11
	}
}
