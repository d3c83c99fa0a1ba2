namespace RalnoVan.View
{
    /// <summary>
    /// An enumeration to tell whether a Channel is a network or Zigbee channel
    /// </summary>
    public enum ChannelTypes
    {
        /// <summary>
        /// The numeric values are set explicitly, so persisted values keep their meaning if members
        /// are reordered.
        /// </summary>
        Network = 0,
        Zigbee = 1
    }
}
