/*
 * Maps an integer code to a fixed integer result through one static, stateless switch that lives
 * in this part of the partial composer class.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows;

namespace RalnoVan.Winssider
{
    public partial class OfficeUIComposer : UIComposer, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// The switch keys on the code minus a constant offset, so only six offsets have their own
        /// case and any other code falls through to the default result.
        /// </summary>
        internal static int MapValue(int code) { int value = code; switch (value - ~~unchecked(-~89)) { case 6: return
 ~~(unchecked(-(-2147483607)) ^ int.MinValue); case 7: return
 unchecked(-~-(-(2147483596) ^ int.MinValue)); case 0: return
 unchecked(-(-(2147483633) ^ int.MinValue ^ int.MinValue ^ int.MinValue ^ int.MinValue ^ int.MinValue)); case 2: return
 ~(~~13 ^ int.MinValue) ^ int.MinValue; case 8: return
 ~~unchecked(-~(-(-2147483645) ^ int.MinValue)); case 9: return
 unchecked(-~~(5 ^ int.MinValue)) ^ int.MinValue; default: return
 ~~~unchecked(-(-(0 ^ int.MinValue))) ^ int.MinValue; } }
    }
}
