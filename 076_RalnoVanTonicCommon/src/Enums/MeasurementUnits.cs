namespace RalnoVan.Tonic.Common.Enums
{
    /// <summary>
    /// Unit of the amplitudes recorded in a session; stored as its number.
    /// </summary>
    public enum MeasurementUnits
    {
        Dbm = 0
    }
}
