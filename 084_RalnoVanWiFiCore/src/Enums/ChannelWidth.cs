namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Width of a radio's operating channel. The names after ThreeTwenty are the names the pcap
    /// reader (ChannelNN MHz) and the pcap writer (IsNN MHz) use for the same widths.
    /// </summary>
    public enum ChannelWidth
    {
        Invalid,
        Twenty,
        Forty,
        Eighty,
        EightyPlusEighty,
        OneSixty,
        ThreeTwenty,

        Channel20MHz = Twenty,
        Channel40MHz = Forty,
        Channel80MHz = Eighty,
        Channel160MHz = OneSixty,
        Is20MHz = Twenty,
        Is40MHz = Forty,
        Is80MHz = Eighty,
        Is80Plus80MHz = EightyPlusEighty,
        Is160MHz = OneSixty,
        ChannelWidth20Mhz = Twenty,
        ChannelWidth40Mhz = Forty,
        ChannelWidth80Mhz = Eighty,
        ChannelWidthDouble80Mhz = EightyPlusEighty,
        ChannelWidth160Mhz = OneSixty,
        TwentyMHz = Twenty,
        FourtyMHz = Forty,
        EightyMHz = Eighty,
        OneSixtyMHz = OneSixty,
        EightyPlus = EightyPlusEighty,
    }
}
