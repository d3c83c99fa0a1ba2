/*
 * Declares a partial class exported for MEF composition whose shown member maps an integer code to
 * a negative value through a fixed table.
 */
using System.ComponentModel.Composition;

using UIComposer = RalnoVan.Inssider.Windows.Services.UIComposer;

namespace RalnoVan.Winssider
{
    [Export]
    public partial class OfficeUIComposer : UIComposer, IPartImportsSatisfiedNotification
    {
        internal static int MapCode(int code)
        {
            int offset = code;
            // Cases are keyed by distance from 81, so code 84 gives 3 and returns -9, and code 81
            // gives 0 and returns -4.
            switch (offset - 81)
            {
                case 3:
                    return -9;
                case 4:
                    return -22;
                case 0:
                    return -4;
                case 10:
                    return -7;
                case 11:
                    return -28;
                case 14:
                    return -8;
                case 15:
                    return -57;
                case 17:
                    return -62;
                case 18:
                    return -61;
                case 21:
                    return -2;
                case 12:
                    return -59;
                case 13:
                    return -64;
                // Any code outside the listed offsets, including values below 81, yields -1.
                default:
                    return -1;
            }
        }
    }
}
