/*
 * Declares a database upgrade type with no members of its own; all its behaviour comes from
 * AbstractDatabaseUpgrade.
 */
using System.Diagnostics.CodeAnalysis;

using RalnoVan.Model.Interface;

using RalnoVan.WiSpyDataStore.Db;

namespace RalnoVan.WiSpyDataStore
{
    public class DatabaseUpgrade11To12 : AbstractDatabaseUpgrade
    {
    }
}
