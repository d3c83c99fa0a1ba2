using RalnoVan.UnilyticsLogger.Interfaces;
using RestSharp;

namespace RalnoVan.Monolith.Windows
{
	public partial class NullAmplitudeClient : IUnilyticsLoggerClient
	{
	}
}
