namespace RalnoVan.WiFi.Enums
{
	// return value indicating the current connectivity status
	public enum WiFiConnectionStatus
	{
		/// <summary>
		/// Only Ok means a link speed can be read.
		/// </summary>
		NotConnectedToAdapter,
		AdapterNotConnectedToAp,
		Ok,
		Error,
		// The link speed provider's names for the same states.
		AdapterOff = NotConnectedToAdapter,
		NotConnected = AdapterNotConnectedToAp,
		Connected = Ok
	}
}
