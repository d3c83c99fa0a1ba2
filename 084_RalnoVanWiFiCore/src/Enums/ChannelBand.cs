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
        /// <summary>
        /// The band selection under which the 066 band view shows its 6 GHz view; its caller does
        /// not show which bands it spans, so it is a value of its own.
        /// </summary>
        Both6Ghz,
        /// <summary>
        /// The 900 MHz band a sweep device can cover (066 spectrum graph); no Wi-Fi channel lies in it.
        /// </summary>
        B900MHZ,
        /// <summary>
        /// The 6.6 GHz and 60 GHz bands the network channel discovery (027) files operating classes under;
        /// no channel of the channel tables lies in them.
        /// </summary>
        Band6Point6GHz,
        Band60GHz,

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
        TWO_GHZ = TwoPointFourGHz,
        Band2G4Hz = TwoPointFourGHz,
        Ghz2_4 = TwoPointFourGHz,
        FIVE_GHZ = FiveGHz,
        Band5 = FiveGHz,
        Ghz5 = FiveGHz,
        SIX_GHZ = SixGHz,
        Band6 = SixGHz,
        BAND6 = SixGHz,
        Band6Ghz = SixGHz,
        Band6GHz = SixGHz,
        six_GHz = SixGHz,
        sixGhzGroup = SixGHz,
        Both = TwoPointFourAndFiveGHz,
        Ghz50AndGhz24 = TwoPointFourAndFiveGHz,
        Unii1 = UNII1,
        TwoPointFourSixGhz = TwoPointFourGHz,
        TwoFourAndFive = TwoPointFourAndFiveGHz,
        GHz2 = TwoPointFourGHz,
        GHz5 = FiveGHz,
        GHz6 = SixGHz,
        Band2ghz = TwoPointFourGHz,
        Band6ghz = SixGHz,
        Band24GHz = TwoPointFourGHz,
        Band2GHz = TwoPointFourGHz,
        Band2Point4GHz = TwoPointFourGHz,
        Band5GHz = FiveGHz,
        TwoDotFourGhz = TwoPointFourGHz,
        _24GHz = TwoPointFourGHz,
        TwoPointFourGigahertz = TwoPointFourGHz,
        FiveGigahertz = FiveGHz,
        _5GHz = FiveGHz,
        WiFi2_4 = TwoPointFourGHz,
        ChannelBandUnknown = Unknown,
        B24GHZ = TwoPointFourGHz,
        B50GHZ = FiveGHz,
        NoBand = Unknown,
        // The band names of the older network group model: b/g (2.4 GHz), a (5 GHz) and the UNII
        // bands; UNII-2 extended and the 3.65 and 4.9 GHz bands are values of their own.
        BG = TwoPointFourGHz,
        A = FiveGHz,
        U_Band1 = UNII1,
        U_Band2 = UNII2,
        U_Band3 = UNII3,
        U_Band2c = 100,
        Band_3_65 = 101,
        Band_4 = 102,
    }
}
