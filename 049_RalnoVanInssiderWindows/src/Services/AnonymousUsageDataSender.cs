// Plain stand-in for the anonymous usage-data upload (an analytics service no registry serves): it sends nothing.
using System.Diagnostics;
using System.Reflection;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Sends the anonymous usage data before the program restarts. A plain stand-in: no server is
    /// known to this build, so nothing is sent; the call is written to the trace.
    /// </summary>
    public static class AnonymousUsageDataSender
    {
        public static void Send(Assembly entryAssembly)
        {
            Trace.TraceInformation("Anonymous usage data of {0} not sent: no server in this build", entryAssembly?.GetName().Name);
        }
    }
}
