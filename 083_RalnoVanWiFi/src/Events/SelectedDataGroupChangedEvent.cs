using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Events
{
	/// <summary>
	/// Published with the newly selected group; a null group means the selection was cleared.
	/// </summary>
	public class SelectedDataGroupChangedEvent : BaseEvent<SelectedDataGroupChangedEventHandlerArgs> { }

	public class SelectedDataGroupChangedEventHandlerArgs
	{
		public SelectedDataGroupChangedEventHandlerArgs(INetworkDataGroup selectedGroup)
		{
			ItsSelectedGroup = selectedGroup;
		}

		public INetworkDataGroup ItsSelectedGroup { get; private set; }
	}
}
