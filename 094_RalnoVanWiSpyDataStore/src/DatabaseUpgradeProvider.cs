/*
 * Declares an empty public class with no members, state or behavior.
 */
using RalnoVan.Diagnostics;

namespace RalnoVan.WiSpyDataStore
{
    public class DatabaseUpgradeProvider
    {
    }
}
