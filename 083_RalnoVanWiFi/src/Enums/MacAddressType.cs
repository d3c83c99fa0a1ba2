namespace RalnoVan.WiFi.Enums;

/// <summary>
/// MAC address categories, with Unknown as zero and the following members numbered in sequence.
/// </summary>
public enum MacAddressType
{
    Unknown = 0,
    Normal,
    SpanningTree,
    Broadcast,
    Ipv4Multicast,
    Ipv6Multicast,
    Unresolved
}
