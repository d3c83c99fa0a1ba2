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
        Boot = 15
    }
}
