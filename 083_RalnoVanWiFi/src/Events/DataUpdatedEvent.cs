using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Events
{
	/// <summary>
	/// Published with the groups the network data provider has just rebuilt.
	/// </summary>
	public class DataUpdatedEvent : BaseEvent<DataUpdatedEventHandlerArgs> { }

	public class DataUpdatedEventHandlerArgs
	{
		public DataUpdatedEventHandlerArgs(List<INetworkDataGroup> essidGroups, List<INetworkDataGroup> radioGroups, List<uint> essidGroupLschChannels)
		{
			ItsEssidGroups = essidGroups;
			ItsRadioGroups = radioGroups;
			ItsEssidGroupLschChannels = essidGroupLschChannels;
		}

		public List<INetworkDataGroup> ItsEssidGroups { get; private set; }
		public List<INetworkDataGroup> ItsRadioGroups { get; private set; }
		public List<uint> ItsEssidGroupLschChannels { get; private set; }
	}
}
