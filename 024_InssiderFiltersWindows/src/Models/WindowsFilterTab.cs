/*
 * Maps a fixed set of integer codes to negative values through one static lookup on a filter tab
 * class, and sends every other code to -1.
 */
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Inssider.Models;
using RalnoVan.WiFi;

namespace Inssider.Filters.Windows.Models
{
    public class WindowsFilterTab : BaseFilterTab
    {
        /// <summary>
        /// Each listed code returns its own value directly, for example 96 gives -55.
        /// </summary>
        internal static int MapCode(int code)
        {
            switch (code)
            {
                case 87:
                    return -7;
                case 88:
                    return -12;
                case 89:
                    return -4;
                case 92:
                    return -10;
                case 93:
                    return -6;
                case 94:
                    return -9;
                case 96:
                    return -55;
                case 97:
                    return -16;
                case 99:
                    return -2;
                case 101:
                    return -60;
                // Any unlisted input, including zero or negatives, lands here, so the result is
                // always negative. For example, 90 returns -1.
                default:
                    return -1;
            }
        }
	}
}
