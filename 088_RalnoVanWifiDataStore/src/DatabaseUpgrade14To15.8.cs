/*
 * Maps an integer index to another integer through a fixed static switch table, in a subclass of
 * AbstractDatabaseUpgrade.
 */
using RalnoVan.DataStoreConnection.Interface;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Interface;

namespace RalnoVan.WifiDataStore
{
    public class DatabaseUpgrade14To15 : AbstractDatabaseUpgrade
    {
        /// <summary>
        /// Five indexes have entries, each mapped to a negative value; any other input returns -1.
        /// </summary>
        internal static int TranslateIndex(int index)
        {
            switch (index)
            {
                case 29:
                    return -58;
                case 34:
                    return -15;
                case 35:
                    return -61;
                case 37:
                    return -63;
                case 38:
                    return -24;
                default:
                    return -1;
            }
        }
    }
}
