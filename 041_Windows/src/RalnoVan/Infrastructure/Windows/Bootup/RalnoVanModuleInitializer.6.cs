/*
 * Supplies a MEF-exported module initializer that keeps the Prism MEF base behavior unchanged and
 * adds two static lookup tables, each mapping an integer code to another integer and falling back
 * to -1 for any unlisted code.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
    /// <summary>
    /// The Export attribute lets a MEF container supply this class wherever an IModuleInitializer
    /// is requested.
    /// </summary>
    [Export(typeof(IModuleInitializer))]
    public class RalnoVanModuleInitializer : MefModuleInitializer
    {
        /// <summary>
        /// Only the listed codes have results, for example 88 gives -5; any other input, including
        /// gaps such as 78 to 81, gives -1.
        /// </summary>
        internal static int ResolvePrimaryCode(int code)
        {
            switch (code)
            {
                case 77:
                    return -27;
                case 82:
                    return -10;
                case 85:
                    return -31;
                case 87:
                    return -23;
                case 88:
                    return -5;
                case 89:
                    return -4;
                case 90:
                    return -28;
                case 91:
                    return -3;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Uses the same -1 fallback; 98 gives 49, the only non-negative result, while gaps such as
        /// 93 or 101 give -1.
        /// </summary>
        internal static int ResolveSecondaryCode(int code)
        {
            switch (code)
            {
                case 92:
                    return -26;
                case 95:
                    return -64;
                case 96:
                    return -53;
                case 97:
                    return -57;
                case 98:
                    return 49;
                case 99:
                    return -60;
                case 100:
                    return -58;
                case 104:
                    return -50;
                case 108:
                    return -52;
                case 109:
                    return -16;
                default:
                    return -1;
            }
        }
    }
}
