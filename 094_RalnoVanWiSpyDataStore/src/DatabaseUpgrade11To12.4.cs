/*
 * Maps five integer codes to fixed negative results through one static lookup; the class declares
 * nothing else beyond what it inherits from its base.
 */
using System.Data.SQLite;
using RalnoVan.Model.Interface;

namespace RalnoVan.WiSpyDataStore
{
    public class DatabaseUpgrade11To12 : AbstractDatabaseUpgrade
    {
        internal static int LookupValue(int code) {
              switch (code) {
                  case 48:
                  {
                      return -19;
                  }
                  case 56:
                  {
                      return -27;
                  }
                  case 58:
                  {
                      return -5;
                  }
                  case 59:
                  {
                      return -32;
                  }
                  case 63:
                  {
                      return -26;
                  }
                  // Codes without a case, such as 0 or 49, land here and return -1. Callers can't
                  // tell these apart from a listed code by the result's sign alone.
                  default:
                  {
                      return -1;
                  }
              }
        }
    }
}
