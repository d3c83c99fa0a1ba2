/*
 * Abstract base that subclasses fill in with the frequency bounds of each channel band and with
 * the decibel range.
 */
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Interfaces
{
	public abstract class ChannelBandBoundsProvider
	{
		public abstract float GetMaxFreqMhzForLocale(ChannelBand band);

		public abstract float GetMaxDb();

		public abstract float GetMinDb();

		public abstract float GetMinFreqMhzForBand(ChannelBand band);
	}
}
