/*
 * MEF export metadata naming the platform environment a scanner targets; WiFiDataProviderFactory
 * reads it.
 */
using RalnoVan.Infrastructure.Enums;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IWiFiScannerMetadata
	{
		PlatformEnvironmentType PlatformEnvironment { get; }
	}
}
