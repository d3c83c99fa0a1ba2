/*
 * Maps an integer input to a fixed negative code through a switch-based lookup, inside a database
 * upgrade class.
 */
using RalnoVan.Local.Wifi;

namespace RalnoVan.WifiDataStore
{
    public class DatabaseUpgrade14To15 : RalnoVan.Model.Interface.AbstractDatabaseUpgrade
    {
        internal static int GetCode(int value)
         {
            int index = value;
            // Cases are offsets from 62, so an input of 66 hits case 4 and returns -20, while any
            // input below 62 gives a negative offset that matches no case.
            switch (index - 62)
            {
                case 4:
                    return -20;
                case 3:
                    return -117;
                case 0:
                    return -115;
                case 7:
                    return -9;
                case 14:
                    return -10;
                case 13:
                    return -16;
                case 5:
                    return -15;
                case 8:
                    return -11;
                case 10:
                    return -121;
                case 15:
                    return -30;
                case 19:
                    return -32;
            }
            // Inputs not matched above land here: 86 (offset 24) returns -12, and every other
            // value returns -1.
            return index == 86 ? -12 : -1;
        }
    }
}
