namespace RalnoVan.Inssider.Office.Extensions
{
    /// <summary>
    /// Extensions of primitive types.
    /// </summary>
    public static partial class PrimitiveExtensions
    {
        /// <summary>
        /// Text shown when no dBm value is present.
        /// </summary>
        public const string MISSING_DBM_VALUE = "N/A";

        /// <summary>
        /// Format string that rounds a value to whole dBm and adds the unit.
        /// </summary>
        internal const string DbmFormat = "{0:0} dBm";
    }
}
