using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
	public partial class HarmonyStateCalculator
	{
		/// <summary>
		/// Clears the states the previous selection set and marks the new group's.
		/// </summary>
		public void SetSelectedDataGroup(INetworkDataGroup dataGroup, GroupType selectedGroupType)
		{
			if (ItsSelectedDataGroup != null)
			{
				foreach (IAccessPoint accessPoint in MarkedAccessPoints(ItsSelectedDataGroup))
				{
					accessPoint.ItsHarmonyState = HarmonyState.None;
				}
			}
			ItsSelectedDataGroup = dataGroup;
			ItsSelectedGroupType = selectedGroupType;
			if (dataGroup != null)
			{
				SetMembersState(dataGroup);
			}
		}

		/// <summary>
		/// The group's co-channel access points are CoChannel, its overlapping ones Overlapping,
		/// and its members Selected, or SelfStomping when another radio of the group is co-channel
		/// with them.
		/// </summary>
		public void SetMembersState(INetworkDataGroup dataGroup)
		{
			SetState(dataGroup.ItsOverlappingHarmonyDataGroup, HarmonyState.Overlapping);
			SetState(dataGroup.ItsCoChannelHarmonyDataGroup, HarmonyState.CoChannel);
			List<IAccessPoint> members = dataGroup.ItsMembers.ToList();
			foreach (IAccessPoint member in members)
			{
				bool stomped = members.Any(other => !member.IsSameRadio(other) && HarmonyStateHelper.ApsAreCoChannel(member, other));
				member.ItsHarmonyState = stomped ? HarmonyState.SelfStomping : HarmonyState.Selected;
			}
		}

		private static void SetState(HarmonyDataGroup harmonyDataGroup, HarmonyState state)
		{
			if (harmonyDataGroup == null || harmonyDataGroup.ItsHarmonyAps == null)
			{
				return;
			}
			foreach (IAccessPoint accessPoint in harmonyDataGroup.ItsHarmonyAps)
			{
				accessPoint.ItsHarmonyState = state;
			}
		}

		private static IEnumerable<IAccessPoint> MarkedAccessPoints(INetworkDataGroup dataGroup)
		{
			IEnumerable<IAccessPoint> marked = dataGroup.ItsMembers.ToList();
			foreach (HarmonyDataGroup harmonyDataGroup in new[] { dataGroup.ItsCoChannelHarmonyDataGroup, dataGroup.ItsOverlappingHarmonyDataGroup })
			{
				if (harmonyDataGroup != null && harmonyDataGroup.ItsHarmonyAps != null)
				{
					marked = marked.Concat(harmonyDataGroup.ItsHarmonyAps);
				}
			}
			return marked;
		}
	}
}
