namespace RalnoVan.View
{
	/// <summary>
	/// This enumartion stores what the available tabs are in the Playback Panel.
	/// </summary>
	public enum PlaybackPanelTab
	{
		/// <summary>
		/// The values map to tab order, so a new tab has to be given a new number.
		/// </summary>
		WaterfallPlayback = 0,
		DeviceOrganizer = 1,
		SessionManager = 2
	} 
}
