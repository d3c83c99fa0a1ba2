/*
 * Exports a Prism module initializer for MEF and adds a static helper, MapCode, that turns an
 * integer code into another integer through two constant lookup tables; the helper uses no
 * instance state.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.ServiceLocation;


namespace RalnoVan.Infrastructure.Windows.Bootup
{
    /// <summary>
    /// The export attribute offers this class to MEF imports of the IModuleInitializer contract.
    /// </summary>
    [Export(typeof(IModuleInitializer))]
    public class RalnoVanModuleInitializer : MefModuleInitializer
    {
        /// <summary>
        /// Subtracts a fixed offset from code and looks the difference up in the first switch, then
        /// tries a second offset against the second switch.
        /// </summary>
        internal static int MapCode(int code)
        {
            int value = code;
            switch (value - ((unchecked(401609485 - -132687624) ^ 534297092) << 2))
            {
                case 2:
                    return ~(-771368198 ^ -159860936 ^ 612199877);
                case 0:
                    return ~(unchecked(-702805208 - -702806488) >> 7);
                case 1:
                    return unchecked(-(-833108734 - -278228417 + 554880318));
            }
            // Checked only when the first switch found no case, so a code matching both tables
            // takes its first-table result.
            switch (value - (~unchecked((822551877 ^ -590299537) - -304634677) >> 5))
            {
                case 0:
                    return unchecked(-(8)) << 1;
                case 4:
                    return ~unchecked((~(-644729450 - -643387551) << 6) - 85881461);
                case 1:
                    return ~(~-101 >> 2);
                case 8:
                    return ~(-321361171 ^ -321361167);
                case 10:
                    return unchecked((1047237000 + -494829984 ^ -614711259) - -72265752);
                case 6:
                    return unchecked(629824043 - 629824267) >> 3;
                case 15:
                    return unchecked(712780454 - 712780580) >> 1;
                case 9:
                    return unchecked(~-(921009441 + -346338056) + -574671896) >> 3;
                case 14:
                    return unchecked((-~908117065 ^ 597604976) + -364805748);
                case 18:
                    return unchecked(-(425575410) + 425575396);
                case 12:
                    return unchecked(-(71186310 - -531654824)) ^ 602841115;
                case 16:
                    return unchecked(~(-876434333 - -698918274) + -177516117);
            }
            // Unmatched codes get the same result as case 1 of the first switch, whose expression
            // is identical.
            return unchecked(-(-833108734 - -278228417 + 554880318));
        }
    }
}
