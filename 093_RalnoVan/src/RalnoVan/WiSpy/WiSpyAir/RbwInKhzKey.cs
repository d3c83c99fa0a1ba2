namespace RalnoVan.WiSpy.WiSpyAir
{
    /// <summary>
    /// Keys of the Wi-Spy Air's resolution bandwidths, each named by its width in kHz; the key's value
    /// is that width (the device's own key numbers are in no file).
    /// </summary>
    public static class RbwInKhzKey
    {
        public const byte kRbw_100 = 100;
    }
}
