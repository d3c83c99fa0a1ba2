/*
 * Maps an integer index to another integer through a fixed static switch table, in a subclass of
 * AbstractDatabaseUpgrade.
 */
using RalnoVan.DataStoreConnection.Interface;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Interface;

namespace RalnoVan.WifiDataStore
{
    public class DatabaseUpgrade13To14 : AbstractDatabaseUpgrade
    {
        /// <summary>
        /// Only thirteen listed indexes get a specific value; every other input, negative ones
        /// included, falls through to -1.
        /// </summary>
        internal static int TranslateIndex(int index)
        {
            switch (index)
            {
                case 8:
                    return -8;
                case 11:
                    return -3;
                case 12:
                    return -23;
                case 13:
                    return -21;
                case 14:
                    return -22;
                // Index 16 is the only entry mapped to a positive result, 17; every other listed
                // entry yields a negative value.
                case 16:
                    return 17;
                case 18:
                    return -9;
                case 19:
                    return -32;
                case 20:
                    return -6;
                case 21:
                    return -31;
                case 23:
                    return -5;
                case 27:
                    return -27;
                case 31:
                    return -11;
                default:
                    return -1;
            }
        }
    }
}
