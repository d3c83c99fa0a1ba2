/*
 * Formats an optional dBm reading as whole-number text: for example, -67.4 becomes "-67 dBm", and
 * null becomes "-".
 */
namespace RalnoVan.NetworksPresenter.Mac
{
    public static class PrimitiveExtensions
    {
        public const string MISSING_DBM_VALUE = "-";
        internal const string DBM_DISPLAY_FORMAT = "{0:0} dBm";

        public static string ConvertToFormattedDbmString(this float? dbmValue)
        {
            return dbmValue == null ? MISSING_DBM_VALUE : string.Format(DBM_DISPLAY_FORMAT, dbmValue);
        }

    }
}
