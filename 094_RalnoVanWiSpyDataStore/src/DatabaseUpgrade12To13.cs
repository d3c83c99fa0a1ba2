/*
 * Maps an integer step code to a negative replacement code through a fixed switch table, using no
 * shared state.
 */
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.Interface;

namespace RalnoVan.WiSpyDataStore
{
    public partial class DatabaseUpgrade12To13 : AbstractDatabaseUpgrade
    {
        internal static int MapStepCode(int code)
        {
            switch (code)
            {
                case 72:
                    return -4;
                case 77:
                    return -6;
                case 79:
                    return -28;
                case 80:
                    return -26;
                case 81:
                    return -32;
                // Any other code, including zero, negatives and numbers between the listed cases,
                // yields -1; for example, 73 returns -1.
                default:
                    return -1;
            }
        }
	}

}
