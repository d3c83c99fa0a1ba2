/*
 * Declares a type that takes all its behaviour from AbstractDatabaseUpgrade and adds no members
 * here.
 */
namespace RalnoVan.WifiDataStore
{
    using RalnoVan.Diagnostics;
    using RalnoVan.DataStoreConnection;
    using RalnoVan.Infrastructure;
    using RalnoVan.Model;
    using RalnoVan.Model.Interface;
    using System.Data.SQLite;

    public class DatabaseUpgrade14To15 : AbstractDatabaseUpgrade
    {
    }
}
