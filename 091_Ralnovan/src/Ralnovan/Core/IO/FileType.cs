namespace RalnoVan.Core.IO
{
    /// <summary>
    /// The kind of data a recording file holds, named by the device that writes it.
    /// </summary>
    public enum FileType
    {
        RawFile,
        Multisweep,
        ChannelStream,
        Network,
        Device
    }
}
