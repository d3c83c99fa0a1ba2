namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Radio band of a channel or of a selection of channels. The names after the last band
    /// member are other names callers use for the same values.
    /// </summary>
    public enum ChannelBand
    {
        Unknown,
        TwoPointFourGHz,
        FiveGHz,
        SixGHz,
        TwoPointFourAndFiveGHz,
        FiveAndSixGhz,
        All,
        Mixed,
        NotChannelSpecific,
        ISM24GHz_Zigbee,
        SubGHz_Zigbee,
        Zigbee,
        UNII1,
        UNII2,
        UNII3,
        UNII4,
        UNII5,
        UNII6,
        UNII7,
        UNII8,

        None = Unknown,
        TwoGhz = TwoPointFourGHz,
        TwoFourGhz = TwoPointFourGHz,
        TwoPoint4Ghz = TwoPointFourGHz,
        ISM24GHz_Wifi = TwoPointFourGHz,
        FiveGhz = FiveGHz,
        SixGhz = SixGHz,
        TwoPoint4GhzAndFiveGhz = TwoPointFourAndFiveGHz,
        TwoPointFourAndFiveGhz = TwoPointFourAndFiveGHz,
        TwoPointFourGhz = TwoPointFourGHz,
        Band24Ghz = TwoPointFourGHz,
        Band5Ghz = FiveGHz,
        _2400 = TwoPointFourGHz,
        _5000 = FiveGHz,
        _none = Unknown,
        Default = Unknown,
        Band2_4GHZ = TwoPointFourGHz,
        Band5_0GHZ = FiveGHz,
        Band6_0GHZ = SixGHz,
        Band_Any = All,
    }
}
