/*
 * Contract for the current selection over the data groups: the selected group, exposed through a
 * view model, its group type and the selected member. It also gives access to all ESSID groups and
 * all radio groups.
 */
using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Interfaces
{
	public interface INetworkDataProvider
	{
		[Obsolete("Use ItsSelectedGroupViewModel instead")]
		INetworkDataGroup ItsSelectedGroup { get; }
		SelectedNetworkDataGroupViewModel ItsSelectedGroupViewModel { get; }
		GroupType ItsSelectedGroupType { get; set; }
		IAccessPoint ItsSelectedGroupMember { get; }

		void SetSelectedGroup(INetworkDataGroup dataGroup);
		void SetSelectedGroupMember(IAccessPoint accessPoint);
		bool SelectedGroupMemberIsConnected();
		/// <summary>
		/// NetworkDataProvider searches only the stores for the Essid and Radio types and answers
		/// null for any other type.
		/// </summary>
		INetworkDataGroup GetGroupForSelectedAccessPoint();
		List<INetworkDataGroup> GetAllEssidGroups();
		List<INetworkDataGroup> GetAllRadioGroups();
	}
}
