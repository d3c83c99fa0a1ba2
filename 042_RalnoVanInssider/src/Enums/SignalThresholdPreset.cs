namespace RalnoVan.Inssider.Enums
{
    //these represent the signal strength where important attributes of signal strength change, not colors
    //so we can use the same thresholds between products with different colors
    public enum SignalThresholdPreset
    {
        /// <summary>
        /// Values are in dBm and must be negative. Stronger thresholds are closer to zero, so -67
        /// ranks above -80.
        /// </summary>
        MinForVoice = -67,
        MinForEmail = -70,
        BareMinimum = -80
    }
}
