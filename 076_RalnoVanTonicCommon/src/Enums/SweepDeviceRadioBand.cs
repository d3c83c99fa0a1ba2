namespace RalnoVan.Tonic.Common.Enums
{
    /// <summary>
    /// The radio band a sweep device is set to sweep.
    /// </summary>
    public enum SweepDeviceRadioBand
    {
        TwoPointFourGHz,
        DualTwoFiveGHz
    }
}
