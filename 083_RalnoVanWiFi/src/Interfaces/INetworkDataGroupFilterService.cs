/*
 * Filters a sequence of data groups and raises FiltersUpdatedEvent, which NetworkDataProvider
 * subscribes to.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.WiFi.Interfaces
{
	public interface INetworkDataGroupFilterService
	{
		IEnumerable<INetworkDataGroup> Filter(IEnumerable<INetworkDataGroup> groups);
		event EventHandler FiltersUpdatedEvent;
	}
}
