using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Services;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// One radio channel: its number, centre frequency, band and the frequency span it covers.
    /// Two channels are equal when number and centre frequency match, so a channel made anew
    /// finds the shared instance of the channel tables in sets and dictionaries.
    /// </summary>
    public class Channel : IEquatable<Channel>
    {
        /// <summary>
        /// Width used when the caller gives none: the 20 MHz of one Wi-Fi channel.
        /// </summary>
        public const float DefaultWidthMhz = 20f;

        public uint ChannelNumber { get; }

        public float ChannelFreqMhz { get; }

        public ChannelBand Band { get; }

        public float ChannelWidthMhz { get; }

        public float MinFreqMhz
        {
            get { return ChannelFreqMhz - ChannelWidthMhz / 2f; }
        }

        public float MaxFreqMhz
        {
            get { return ChannelFreqMhz + ChannelWidthMhz / 2f; }
        }

        /// <summary>
        /// The name the analytics callers use for ChannelNumber.
        /// </summary>
        public uint Number
        {
            get { return ChannelNumber; }
        }

        public Channel(uint channelNumber, float channelFreqMhz, ChannelBand band)
            : this(channelNumber, channelFreqMhz, band, DefaultWidthMhz)
        {
        }

        /// <summary>
        /// A channel of the given width; the band follows from the frequency.
        /// </summary>
        public Channel(uint channelNumber, float channelFreqMhz, float channelWidthMhz)
            : this(channelNumber, channelFreqMhz, BandOfFrequency(channelFreqMhz), channelWidthMhz)
        {
        }

        /// <summary>
        /// A channel known only by number and band; the centre frequency follows from both.
        /// </summary>
        public Channel(uint channelNumber, ChannelBand band)
            : this(channelNumber, CenterFrequency(channelNumber, band), band, DefaultWidthMhz)
        {
        }

        /// <summary>
        /// The same, with the band first (the collections service's order).
        /// </summary>
        public Channel(ChannelBand band, uint channelNumber)
            : this(channelNumber, band)
        {
        }

        /// <summary>
        /// The channel centred on a frequency (its number read back from the band's numbering).
        /// </summary>
        public Channel(float channelFreqMhz, float channelWidthMhz)
            : this(NumberOfFrequency(channelFreqMhz), channelFreqMhz, BandOfFrequency(channelFreqMhz), channelWidthMhz)
        {
        }

        /// <summary>
        /// Inverse of CenterFrequency; 0 outside the Wi-Fi bands.
        /// </summary>
        public static uint NumberOfFrequency(float frequencyMhz)
        {
            switch (BandOfFrequency(frequencyMhz))
            {
                case ChannelBand.TwoPointFourGHz:
                    return frequencyMhz >= 2484 ? 14u : (uint)Math.Round((frequencyMhz - 2407) / 5);
                case ChannelBand.FiveGHz:
                    return (uint)Math.Round((frequencyMhz - 5000) / 5);
                case ChannelBand.SixGHz:
                    return (uint)Math.Round((frequencyMhz - 5950) / 5);
                default:
                    return 0;
            }
        }

        // Names the collections service uses.
        public ChannelBand ItsBand
        {
            get { return Band; }
        }

        public uint ItsChannelNumber
        {
            get { return ChannelNumber; }
        }

        public float ItsCenterFrequency
        {
            get { return ChannelFreqMhz; }
        }

        /// <summary>
        /// The channels of a band from the full channel tables (2.4, 5 or 6 GHz; an empty list for
        /// any other band). No region filter is kept here, so both values of allChannels give the
        /// full table.
        /// </summary>
        public static List<Channel> GetChannels(ChannelBand band, bool allChannels)
        {
            switch (band)
            {
                case ChannelBand.TwoPointFourGHz:
                    return WiFiChannelSetBuilder.All24GHzChannels.ToList();
                case ChannelBand.FiveGHz:
                    return WiFiChannelSetBuilder.All5GHzChannels.ToList();
                case ChannelBand.SixGHz:
                    return WiFiChannelSetBuilder.All6GHzChannels.ToList();
                default:
                    return new List<Channel>();
            }
        }

        private Channel(uint channelNumber, float channelFreqMhz, ChannelBand band, float channelWidthMhz)
        {
            ChannelNumber = channelNumber;
            ChannelFreqMhz = channelFreqMhz;
            Band = band;
            ChannelWidthMhz = channelWidthMhz;
        }

        /// <summary>
        /// The channel of that number from the full (not region-filtered) channel tables, or
        /// null when there is none.
        /// </summary>
        public static Channel GetChannel(uint channelNumber, ChannelBand band)
        {
            return WiFiChannelSetBuilder.GetChannel(channelNumber, band);
        }

        /// <summary>
        /// Centre frequency of a Wi-Fi channel number: 2.4 GHz channels start at 2407 MHz in 5 MHz
        /// steps except channel 14 at 2484 MHz; 5 GHz channels start at 5000 MHz and 6 GHz ones at
        /// 5950 MHz, both in 5 MHz steps.
        /// </summary>
        public static float CenterFrequency(uint channelNumber, ChannelBand band)
        {
            switch (band)
            {
                case ChannelBand.SixGHz:
                    return 5950 + 5 * channelNumber;
                case ChannelBand.FiveGHz:
                    return 5000 + 5 * channelNumber;
                case ChannelBand.TwoPointFourGHz:
                    return channelNumber == 14 ? 2484 : 2407 + 5 * channelNumber;
                default:
                    return channelNumber <= 14
                        ? CenterFrequency(channelNumber, ChannelBand.TwoPointFourGHz)
                        : CenterFrequency(channelNumber, ChannelBand.FiveGHz);
            }
        }

        /// <summary>
        /// Band of a centre frequency: below 2500 MHz is 2.4 GHz, from 5950 MHz on is 6 GHz, and
        /// 5000 to 5949 MHz is 5 GHz. Anything else is Unknown.
        /// </summary>
        public static ChannelBand BandOfFrequency(float frequencyMhz)
        {
            if (frequencyMhz >= 2400 && frequencyMhz < 2500) return ChannelBand.TwoPointFourGHz;
            if (frequencyMhz >= 5950 && frequencyMhz <= 7125) return ChannelBand.SixGHz;
            if (frequencyMhz >= 5000 && frequencyMhz < 5950) return ChannelBand.FiveGHz;
            return ChannelBand.Unknown;
        }

        public bool Equals(Channel other)
        {
            if (ReferenceEquals(other, null)) return false;
            return ChannelNumber == other.ChannelNumber && ChannelFreqMhz.Equals(other.ChannelFreqMhz);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Channel);
        }

        public override int GetHashCode()
        {
            return unchecked((int)ChannelNumber * 397) ^ ChannelFreqMhz.GetHashCode();
        }

        public override string ToString()
        {
            return ChannelNumber.ToString();
        }
    }
}
