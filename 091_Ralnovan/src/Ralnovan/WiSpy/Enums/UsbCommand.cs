namespace RalnoVan.WiSpy.Enums
{
    /// <summary>
    /// Parts of a USB control setup packet (see UsbSetupPacket: request type 0x21 = host to device,
    /// class request, interface recipient; request 0x09 = SET_REPORT).
    /// </summary>
    public enum UsbCommand : byte
    {
        HostToDevice = 0x00,
        Interface = 0x01,
        _2 = 0x20,
        Class = 0x09
    }
}
