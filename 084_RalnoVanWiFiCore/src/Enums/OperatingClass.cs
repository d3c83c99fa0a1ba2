namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// The operating class of a reported neighbour (the reduced neighbour report's channel set). Its members stand
    /// in the order the network channel discovery's band ranges read them (2.4, 5, 6, 6.6 and 60 GHz), as its
    /// comment says the ranges follow the declaration order.
    /// </summary>
    public enum OperatingClass
    {
        Channels1to13At2Point4Ghz,
        Channels14At2Point4Ghz,
        ChannelList36to48,
        ChannelList52to64,
        Channels100to140At5Ghz,
        Channels141to148At5Ghz,
        Channels149to173At5Ghz,
        ChannelList153to165,
        ChannelList1to233,
        ChannelList1to5_9_13_17_21_25,
        ChannelList181to185,
        ChannelList67to71,
        ChannelList180,
        ChannelList178
    }
}
