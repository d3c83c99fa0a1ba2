/*
 * Maps a few specific integer inputs to fixed negative offsets through one static lookup, and any
 * other input falls back to minus one.
 */
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure;
using RalnoVan.Model;
using RalnoVan.Model.DataStore;
using RalnoVan.Model.Interface;
using RalnoVan.Model.WiFi.DataStore;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Interface.DataStore;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// Class to upgrade from schema version 14 to version 15 of the WiFi database.
    /// </summary>
    public class DatabaseUpgrade14To15 : AbstractDatabaseUpgrade
    {
        /// <summary>
        /// Holds no state, so the same input always yields the same offset.
        /// </summary>
        internal static int GetOffset(int value)
        {
            switch (value)
            {
                // For example, GetOffset(53) returns -30 while GetOffset(52) returns -5, so
                // neighbouring inputs need not give neighbouring offsets.
                case 48:
                    return -29;
                case 52:
                    return -5;
                case 53:
                    return -30;
                case 56:
                    return -20;
                case 58:
                    return -1;
                case 60:
                    return -19;
                case 61:
                    return -24;
                case 62:
                    return -15;
                case 63:
                    return -10;
                // An unlisted input such as 50 returns -1, the same as 58, so a -1 result cannot
                // tell them apart.
                default:
                    return -1;
            }
        }
    }
}
