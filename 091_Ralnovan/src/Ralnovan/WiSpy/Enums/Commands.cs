namespace RalnoVan.WiSpy.Enums
{
    /// <summary>
    /// Bytes that frame a command sent to the device. Their values are not part of the first
    /// commit; each stands at zero, so a command carries only its type, sequence and payload.
    /// </summary>
    public enum Commands : byte
    {
        WiSpyCmdToDevic = 0,
        DevCmdMinorDefault = 0,
        VendorCommand = 0
    }
}
