/*
 * Classes of MAC address, from unknown and broadcast through multicast to unresolved.
 */
namespace RalnoVan.WiFi.Models
{
	public enum MacAddressType
	{
		Unknown = 0,
		SpanningTree = 1,
		Broadcast = 2,
		Normal = 3,
		Ipv4Multicast = 4,
		Ipv6Multicast = 5,
        Unresolved = 6
	}
}
