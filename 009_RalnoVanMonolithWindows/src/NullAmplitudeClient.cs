using RalnoVan.UnilyticsLogger.Interfaces;
using RestSharp;

namespace RalnoVan.Monolith.Windows
{
	public class NullAmplitudeClient : IUnilyticsLoggerClient
	{
	}
}
