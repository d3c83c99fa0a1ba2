/*
 * Translates six specific integer codes into negative codes through a fixed switch and maps every
 * other input to -1.
 */
using RalnoVan.Model.Interface;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// DatabaseUpgrade15To16 upgrades the database from version 15 to 16.
    /// </summary>
    public class DatabaseUpgrade15To16 : AbstractDatabaseUpgrade
    {
        /// <summary>
        /// This is a pure lookup with no state. For example, 24 returns -63 and 30 returns -13.
        /// </summary>
        internal static int MapCode(int code)
        {
            switch (code)
            {
                case 24:
                    return -63;
                case 31:
                    return -62;
                case 26:
                    return -12;
                case 27:
                    return -9;
                case 30:
                    return -13;
                case 28:
                    return -58;
                // Any code not listed, such as 0, 25 or 29, returns -1.
                default:
                    return -1;
            }
        }
    }
}
