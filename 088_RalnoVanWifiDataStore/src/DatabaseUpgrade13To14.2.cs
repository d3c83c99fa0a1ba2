/*
 * Translates an integer code to a fixed negative value: 76 gives -30, 79 gives -14, and every
 * other code gives -1.
 */
namespace RalnoVan.WifiDataStore
{
    public class DatabaseUpgrade13To14 : RalnoVan.Model.Interface.AbstractDatabaseUpgrade
    {
        internal static int MapCode(int code)
        {
            int result;
            switch (code)
            {
                case 76:
                    result = -30;
                    break;
                case 79:
                    result = -14;
                    break;
                // Any other code, including zero and negative input, falls through to -1.
                default:
                    result = -1;
                    break;
            }
            return result;
        }
    }
}
