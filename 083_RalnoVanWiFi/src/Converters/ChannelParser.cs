/*
 * Static channel parsing helper that keeps a fixed set of channel numbers for constant-time
 * membership checks.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Converters
{
	public static class ChannelParser
	{
		private static readonly HashSet<int> ItsNon5GhzNotInChannelsCollection = new HashSet<int>{169, 173, 177, 181, 186};
	}
}
