/*
 * Transforms a list of data groups and carries a priority order and an enabled flag;
 * NetworkDataProvider imports every export of it.
 */
using System.Collections.Generic;

namespace RalnoVan.WiFi.Interfaces
{
	public interface INetworkDataModifier
	{
		int ItsPriorityOrder { get; }
		bool ItsEnabledFlag { get; }
		IList<INetworkDataGroup> Modify(List<INetworkDataGroup> groupListToModify);
	}
}
