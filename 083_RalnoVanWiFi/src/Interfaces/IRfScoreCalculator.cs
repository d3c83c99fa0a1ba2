/*
 * Returns an RF score for a channel number, or null.
 */
using System;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IRfScoreCalculator
	{
		Double? GetRfScoreForChannel(uint channelNumber);
	}
}
