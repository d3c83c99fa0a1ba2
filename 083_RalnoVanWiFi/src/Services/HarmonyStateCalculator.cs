/*
 * Harmony state calculator exported both as its class and as IHarmonyStateCalculator; it keeps a
 * selected data group and a group type, which NetworkDataProvider passes in through
 * SetSelectedDataGroup.
 */
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Helpers;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
	[Export(typeof (HarmonyStateCalculator)), Export(typeof (IHarmonyStateCalculator))]
	public partial class HarmonyStateCalculator : IHarmonyStateCalculator
	{
		private INetworkDataGroup ItsSelectedDataGroup;
		private GroupType ItsSelectedGroupType;
	}
}
