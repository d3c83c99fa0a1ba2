/*
 * Defines the version 13 to 14 upgrade, whose shown member maps a fixed set of integer codes to
 * negative integers.
 */
using System.Data.SQLite;
using RalnoVan.Model.Interface;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// A database upgrade from database version 13 to 14.
    /// </summary>
    public class DatabaseUpgrade13To14 : AbstractDatabaseUpgrade
    {
        /// <summary>
        /// Stateless lookup; for example, Translate(19) returns -10.
        /// </summary>
        internal static int Translate(int value)
        {
            switch (value)
            {
                case 13:
                    return -23;
                case 14:
                    return -28;
                case 16:
                    return -5;
                case 17:
                    return -3;
                case 19:
                    return -10;
                case 21:
                    return -1;
                case 22:
                    return -15;
                case 25:
                    return -8;
                case 26:
                    return -4;
                // Unlisted inputs such as 0 or 15 give -1, the same result as case 21, so -1 does
                // not identify its input.
                default:
                    return -1;
            }
        }
    }
}
