/*
 * Translates a fixed set of integer codes into negative values through one static switch, inside a
 * database upgrade class.
 */
using RalnoVan.Model.Interface;

namespace RalnoVan.WiSpyDataStore
{
    public class DatabaseUpgrade12To13 : AbstractDatabaseUpgrade
    {
        internal static int LookupCode(int code)
        {
            switch (code)
            {
                case 59:
                    return -7;
                case 60:
                    return -2;
                case 62:
                    return -127;
                case 64:
                    return -123;
                case 65:
                    return -128;
                case 66:
                    return -126;
                case 67:
                    return -8;
                // Unlisted codes, including 61 and 63 between listed ones, fall back to -1.
                default:
                    return -1;
            }
        }
    }
}
