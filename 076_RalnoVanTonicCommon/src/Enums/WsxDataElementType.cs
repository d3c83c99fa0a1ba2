namespace RalnoVan.Tonic.Common.Enums
{
    /// <summary>
    /// The form a sweep was stored in: compressed (first format) or extended (second format).
    /// </summary>
    public enum WsxDataElementType
    {
        SweepDataCompressedV1,
        SweepDataExtendedV2
    }
}
