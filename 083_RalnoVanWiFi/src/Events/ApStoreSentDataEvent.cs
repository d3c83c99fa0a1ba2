using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Events
{
	/// <summary>
	/// Published by the access point store once a batch is in its collection.
	/// </summary>
	public class ApStoreSentDataEvent : BaseEvent<ApStoreEventArgs> { }
}
