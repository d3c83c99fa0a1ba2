namespace RalnoVan.Inssider.Office.Extensions
{
    public static partial class PrimitiveExtensions
    {
        /// <summary>
        /// A null reading shows MISSING_DBM_VALUE; otherwise the value rounded to whole dBm, e.g.
        /// -67.4 gives "-67 dBm".
        /// </summary>
        public static string ConvertToFormattedDbmString(this float? dbmValue)
        {
            return dbmValue == null ? MISSING_DBM_VALUE : string.Format(DbmFormat, dbmValue);
        }
    }
}
