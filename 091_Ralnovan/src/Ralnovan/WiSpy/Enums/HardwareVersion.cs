namespace RalnoVan.WiSpy.Enums
{
    /// <summary>
    /// Stored as ushort; zero means no hardware version, so an unset value reads as None.
    /// </summary>
    public enum HardwareVersion : ushort
    {
        None = 0,
        WiSpyV1 = 1,
        WiSpy24I = 2,
        WiSpy24X = 3,
        WiSpy24X2 = 4,
        WiSpy950X = 5,
        WiSpy900X = 6,
        WiSpy900X2 = 7,
        WiSpyDBx = 8,
        WiSpyDBx2 = 9,
        WiSpyDBx3 = 10,
        Cisco = 11,
        WiSpyMini = 12,
        WiPryClarity = 13,
        WiSpyLucid = 14,
        Boot = 15,

        // Names the callers use for the models above (joined by the model each name describes)
        NoHardware = None,
        Spectrum_Original_2_4_GHz_Analyzer = WiSpyV1,
        Spectrum_ADA5_Mini_Spectrum_Analyzer = WiSpyMini,
        Spectrum_ADA5_2_4_GHz_Spectrum_Analyzer = WiSpy24X,
        Spectrum_ADA5_2_4_GHz_Spectrum_Analyzer_Rev2 = WiSpy24X2,
        Spectrum_ADA5_900_MHz_Spectrum_Analyzer = WiSpy900X,
        Spectrum_ADA5_Dual_Band_Spectrum_Analyzer_Rev2 = WiSpyDBx2,
        WISPY_24X = WiSpy24X,
        WiSpyBootloader = Boot,

        // Models the callers name that match none of the above
        Spectrum_ADA5_2_4_GHz_Bluetooth_and_2_4_Analyzer = 16,
        Spectrum_ADA5_Dual_Band_900_MHz_and_2_4_GHz_Analyzer = 17,
        Spectrum_ADA5_Dual_Band_900_MHz_and_2_4_GHz_Analyzer_Rev2 = 18,
        Chanalyzer_Pro = 19,
        Chanalyzer_2_4_GHz = 20,
        WISPY_22 = 21,
        WISPY_900 = 22,
        WISPY_900_1 = 23,
        WISPY_900_1X = 24,
        WISPY_900_PRO = 25,
        WISPY_900_PRO_2 = 26,
        WISPY_24X_POE = 27,
        WISPY_24X_LEGACY = 28,
        WISPY_24X_LEGACY_1 = 29,
        WISPY_24X_PRO = 30,
        WiSpyDot24X = 31,
        UNKNOWN = 32,
        HARDWARE_VERSION_2 = 33,

        // Names the sweep session info (070) uses
        Unknown = None,
        Wispy24x = WiSpy24X,
        Wispy24x_2 = WiSpy24X2,
        Wispy24i = WiSpy24I,
        Wispy900x = WiSpy900X,
        Wispy950x = WiSpy950X,
        Wispy24i_2 = 34,
        Wispy2400i = 35,
        Wispy2400x = 36,
        Wispy245x = 37,
        Wispy2G4i = 38,
        WispyChromeCDMA = 39,

        // Wi-Fi hardware the waterfall controller names (its noise-floor search differs)
        WiFiAnalyzer = 40,
        WiFiManagement = 41,

        // Names the 066 graphs use: the same model spelled differently, and (declared nowhere) the
        // hardware whose stored sweeps start with unused bytes, a value of its own
        WiSpyDbx3 = WiSpyDBx3,
        MetaBypass = 42,

        // Names the hardware configuration (026 HardwareConfig) uses. VHW13/VHW14 are hardware
        // versions 13 and 14, the WiPry-family models (the controller gives them the WiPry minimum
        // span; 089 lists Lucid beside Clarity); WiSpyNone is the "no hardware" value; the two
        // models whose dwell time cannot be set are named nowhere else, so they get values of their own
        VHW13 = WiPryClarity,
        VHW14 = WiSpyLucid,
        WiSpyNone = None,
        WiSpydBm = 43,
        WiSpydBJ = 44,

        // The two WiPry models the hardware info window reads a silicon id from; which of the models
        // above (if any) each names cannot be read, so they get values of their own
        Wipry5x = 45,
        WipryReloaded = 46,

        // The WiPry as the store upgrade 14 -> 15 names a stored device; which WiPry model it is cannot
        // be read, so it gets a value of its own
        WiPry = 47
    }
}
