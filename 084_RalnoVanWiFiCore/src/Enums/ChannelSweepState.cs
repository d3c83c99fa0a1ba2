namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// What a capture adapter's row on the channel time graph shows besides a channel number:
    /// no channel, a band it sweeps, or locked on one channel. The band values lie past every channel number, so a row
    /// holding a channel number is told apart from them.
    /// </summary>
    public enum ChannelSweepState
    {
        None = 0,
        Band24 = 1000,
        Band5 = 1001,
        Band5L = 1002,
        Band5M = 1003,
        Band5U = 1004,
        Band6 = 1005,
        Unii5 = 1006,
        Unii6 = 1007,
        Unii7 = 1008,
        Unii8 = 1009,
        Sweeping = 1010,
        Channel_Locking = 1011,

        // The capture configuration's name for an adapter hopping over its channels.
        Channel_Hopping = Sweeping
    }
}
