/*
 * Sets the harmony states of a group's members, and records the selected group together with its
 * group type.
 */
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IHarmonyStateCalculator
	{
		void SetMembersState(INetworkDataGroup dataGroup);
		void SetSelectedDataGroup(INetworkDataGroup dataGroup, GroupType selectedGroupType);
	}
}
