/*
 * Declares a class with an empty body, so everything it does is inherited from
 * AbstractDatabaseUpgrade.
 */
using System.Data.SQLite;

using RalnoVan.Diagnostics;
using RalnoVan.Model.Interface;
using RalnoVan.Resources;
using RalnoVan.WifiDataStore.Interface;

namespace RalnoVan.WifiDataStore
{
    public class DatabaseUpgrade14To15 : AbstractDatabaseUpgrade
    {
    }
}
