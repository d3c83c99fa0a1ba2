/*
 * Static class in RalnoVan.WiFi.Helpers that declares no extension methods.
 */
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Helpers
{
	public static class AliasExtensions
	{
	}
}
