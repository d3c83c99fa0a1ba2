using System.Diagnostics;

namespace RalnoVan.WiFiAnalytics
{
	/// <summary>
	/// Status lines of the analytics services (what they could not read or write), written to the trace log.
	/// </summary>
	internal static class StatusLogHelper
	{
		internal static void TraceStatus(string format, params object[] args)
		{
			Trace.TraceInformation(format, args);
		}
	}
}
