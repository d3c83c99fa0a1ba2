/*
 * Shared Json.NET settings, left at defaults, used when UserActionReporter serializes a report.
 */
using Newtonsoft.Json;

namespace RalnoVan.InssiderPro.Models
{
	internal static class UserActionsConverter
	{
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings();
	}
}
