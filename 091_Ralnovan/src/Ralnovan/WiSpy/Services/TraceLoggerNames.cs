using System.Diagnostics;
using RalnoVan.Infrastructure.Services;

namespace RalnoVan.WiSpy.Services
{
    /// <summary>
    /// The trace line the device config strategy writes, as a static member of the infrastructure's
    /// trace logger.
    /// </summary>
    internal static class TraceLoggerNames
    {
        extension(TraceLogger)
        {
            internal static void TraceLogThis(string format, params object[] args)
            {
                Trace.TraceInformation(format, args);
            }
        }
    }
}
