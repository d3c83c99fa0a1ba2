namespace RalnoVan.WiSpy.Enums
{
    /// <summary>Lower edges, in Hz, of the bands a sweep start frequency is sorted into.</summary>
    public enum Bands : uint
    {
        _900Freq = 900000000,
        _2Dot4Freq = 2400000000
    }
}
