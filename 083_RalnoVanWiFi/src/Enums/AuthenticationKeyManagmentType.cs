/*
 * Key management kinds: enterprise, personal or none, numbered zero to two.
 */
namespace RalnoVan.WiFi.Enums
{
	public enum AuthenticationKeyManagmentType
	{
		Enterprise = 0,
		Personal = 1,
		None = 2
	}
}
