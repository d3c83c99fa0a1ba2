namespace RalnoVan.WiFi.Enums
{
	// utilized for calculating whether or not two or more access points are on the same chanel in respect to frequency
	// i.e. the maximum overlap with in which the access points are NOT co-channel, ergo: co-band
	public enum ChannelWidthSupport
	{
		/// <summary>
		/// Implicit values start at zero, so keep the order stable.
		/// </summary>
		Twenty,
		Forty,
		Eighty,
		OneSixty,
		EightyPlusEighty,
		ThreeTwenty,
	}
}
