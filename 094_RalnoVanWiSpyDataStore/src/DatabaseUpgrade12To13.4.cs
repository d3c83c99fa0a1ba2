/*
 * Declares an upgrade step with no members, so everything it does comes from
 * AbstractDatabaseUpgrade.
 */
using RalnoVan.DataStoreConnection;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Interface;

namespace RalnoVan.WiSpyDataStore
{
    public class DatabaseUpgrade12To13 : AbstractDatabaseUpgrade
    {

    }
}
