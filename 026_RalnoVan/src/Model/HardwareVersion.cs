namespace RalnoVan.Model
{
    /// <summary>
    /// Hardware version of RalnoVan hardware.
    /// Expected to be backwards compatible with all prior drivers.
    /// </summary>
    public enum HardwareVersion : ushort
    {
        /// <summary>
        /// Underlying values are ushort codes; renumbering an existing member changes the meaning
        /// of stored or received codes.
        /// </summary>
        None = 0,
        WiSpyV1 = 1,
        WiSpy24X = 2, // OLD - DO NOT DECLARE NEW DEVICES WITH THIS VALUE
        WiSpyDBx = 3, // applies to DBx and PCI DBx
        WiSpy900X = 4,
        // The older generation names FileManager reads (by name) from a recording's session rows.
        Generation1 = 5,
        Generation2 = 6,
        Generation3 = 7,
        Generation3Directional = 8,
        Generation4 = 9,
        Generation4_5 = 10,
        Normalized = 11
    }
}
