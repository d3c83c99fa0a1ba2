/*
 * Static information element parser; its phy type settings, 2.4 and 5 GHz rate lists, two byte
 * predicates and lock object are static, so every caller shares them.
 */
using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
	public static class IEParser
	{
		private static PhyTypeSettings ItsPhyTypeSettings;
		private static List<double> ItsTwoPointFourGhzRates;
		private static List<double> ItsFiveGhzRates;
		private static object ItsDataLock;

		private static Func<byte, bool> ItsApPhyTypeG;
		private static Func<byte, bool> ItsApPhyTypeB;
	}
}
