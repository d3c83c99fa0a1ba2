/*
 * Contract for a group of access points shown as one unit. It exposes channel, vendor, rate,
 * security, signal and phy data over ItsMembers, a colour and alias for display, and overlapping
 * and co-channel harmony groups. SetHarmonyInfo receives the list of all groups to relate this
 * group to the others.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Interfaces
{
	public interface INetworkDataGroup
	{
		SortedSet<UInt32> ItsChannelList { get; }
		String ItsChannelString { get; }
		String ItsVendorString { get; }
		Double ItsChannelSortScore { get; }
		Double ItsMaxDataRate { get; }
		Double ItsMinDataRate { get; }
		String ItsIdentifier { get; }
		Int32 ItsNumberOfMembers { get; }
		Boolean ItsProtectionEnabledFlag { get; }
		Boolean ItsBroadcastBufferedFramesFlag { get; }
		Boolean ItsDataBufferedFramesFlag { get; }
		SortedSet<String> ItsSecurityList { get; }
		Single ItsSignal { get; }
		Color ItsColor { get; set; }
		/// <summary>
		/// NetworkDataProvider finds the group of its selected access point by searching this
		/// collection with LINQ Contains, which relies on the members' equality.
		/// </summary>
		BlockingCollection<IAccessPoint> ItsMembers { get; }
		List<String> ItsPhyTypes { get; }
		String ItsPhyTypesString { get; }
		String ItsMembersSsids { get; }
		Boolean ItsMemberConnectedFlag { get; }
		/// <summary>
		/// Clients of the members that report a count; null when no member reports one.
		/// </summary>
		Int32? ItsClientCount { get; }
		string ItsAlias { get; set; }
		HarmonyDataGroup ItsOverlappingHarmonyDataGroup { get; set; }
		HarmonyDataGroup ItsCoChannelHarmonyDataGroup { get; set; }
		String ItsMaskedIdentifier { get; }

		void SetHarmonyInfo(IList<INetworkDataGroup> data);
	}
}
