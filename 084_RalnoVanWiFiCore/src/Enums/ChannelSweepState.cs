namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// What a capture adapter is listening to: no channel, one band or UNII sub-band (the capture graph's labelled
    /// bars), sweeping (hopping) over its channels, or locked on one channel.
    /// </summary>
    public enum ChannelSweepState
    {
        None,
        Band24,
        Band5,
        Band5L,
        Band5M,
        Band5U,
        Band6,
        Unii5,
        Unii6,
        Unii7,
        Unii8,
        Sweeping,
        Channel_Locking,

        // The capture configuration's name for an adapter hopping over its channels.
        Channel_Hopping = Sweeping,
    }
}
