/*
 * Maps the single code 76 to -12 and every other code to -1 through one static lookup.
 */
using System.Data.SQLite;
using RalnoVan.Model.Interface;

namespace RalnoVan.WiSpyDataStore
{
    public class DatabaseUpgrade13To14 : AbstractDatabaseUpgrade
    {
        internal static int LookupValue(int code) {
              if (code == 76) {
                  return -12;
              }

              return -1;
        }
    }
}
