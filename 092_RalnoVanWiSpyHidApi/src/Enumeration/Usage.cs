namespace RalnoVan.WiSpy.HidApi.Enumeration
{
    /// <summary>
    /// HID usages under which an analyzer presents itself: its sweep interface and its metrics
    /// interface.
    /// </summary>
    public enum Usage : ushort
    {
        VendorGeneric = 0x0001,
        VendorMetrics = 0x0002
    }
}
