/*
 * Registers a DebugLoggerHandler for MEF composition and adds a static lookup that maps a few
 * input codes to fixed negative values.
 */
using RalnoVan.Infrastructure.Services;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Lets a MEF container fill imports of DebugLoggerHandler with this class.
    /// </summary>
    [Export(typeof(DebugLoggerHandler))]
    public class ExceptionLogger : DebugLoggerHandler
    {
        internal static int MapCode(int code)
        {
            switch (code)
            {
                case 25:
                    return -2;
                case 26:
                    return -4;
                case 27:
                    return -10;
                case 29:
                    return -14;
                case 30:
                    return -12;
                case 33:
                    return -6;
                case 34:
                    return -62;
                // Unlisted codes, including the gaps 28, 31 and 32, return -1.
                default:
                    return -1;
            }
        }
    }
}
