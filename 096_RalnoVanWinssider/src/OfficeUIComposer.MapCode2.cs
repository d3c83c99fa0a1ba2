/*
 * Adds a static lookup to the partial composer class that maps a few integer codes to fixed
 * negative codes.
 */
using System.ComponentModel.Composition;

namespace RalnoVan.Winssider
{
    public partial class OfficeUIComposer : RalnoVan.Inssider.Windows.Services.UIComposer, IPartImportsSatisfiedNotification
    {
        internal static int MapCode2(int value)
        {
            switch (value)
            {
                // Only five inputs have their own result; for example, 14 gives -32 and 17 gives
                // -2.
                case 14:
                    return -32;
                case 16:
                    return -29;
                case 17:
                    return -2;
                case 21:
                    return -31;
                case 23:
                    return -25;
                // Every other input, including zero and negatives, yields -1.
                default:
                    return -1;
            }
        }
    }
}
