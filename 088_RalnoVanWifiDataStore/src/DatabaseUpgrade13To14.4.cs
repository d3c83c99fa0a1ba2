/*
 * Subclasses AbstractDatabaseUpgrade without adding or overriding any members, so the base class
 * supplies all behavior.
 */
using RalnoVan.Model.Interface;
using RalnoVan.Model.WifiDataStore;
using RalnoVan.WifiDataStore;

namespace RalnoVan.WifiDataStore
{
    public class DatabaseUpgrade13To14 : AbstractDatabaseUpgrade
    {
    }
}
