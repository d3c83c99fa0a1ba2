/*
 * Maps five specific integers to fixed negative codes inside a logger handler that MEF can export.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.Utilities;
using System.ComponentModel.Composition.Hosting;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Without a contract type, the part is exported under TraceTextFileLoggerHandler itself, not
    /// LoggerHandler.
    /// </summary>
    [Export]
    public class TraceTextFileLoggerHandler : LoggerHandler
    {
        internal static int GetCode(int value)
        {
            switch (value)
            {
                case 38:
                    return -11;
                case 39:
                    return -6;
                case 40:
                    return -53;
                case 45:
                    return -54;
                case 46:
                    return -9;
                // Any unlisted value falls back to -1; for example, GetCode(41) returns -1.
                default:
                    return -1;
            }
        }
    }
}
