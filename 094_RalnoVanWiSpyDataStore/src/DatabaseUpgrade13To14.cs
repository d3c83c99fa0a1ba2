/*
 * Defines an AbstractDatabaseUpgrade subclass whose only logic is a fixed integer-to-integer
 * translation table.
 */
using RalnoVan.Model.Interface;
using System.Data.SQLite;

namespace RalnoVan.WiSpyDataStore
{
    public class DatabaseUpgrade13To14 : AbstractDatabaseUpgrade
    {
        internal static int MapValue(int value)
        {
            switch (value)
            {
                case 1:
                    return -15;
                case 2:
                    return -16;
                case 3:
                    return 10;
                case 5:
                    return -2;
                case 6:
                    return 8;
                case 8:
                    return -14;
                // Every input other than 1, 2, 3, 5, 6 and 8 lands here, including 4, 7, 0 and
                // negatives. No listed case returns -1, so -1 marks an unmapped value.
                default:
                    return -1;
            }
        }
    }
}
