/*
 * Maps frequencies or channel numbers to a band identifier and serves fixed lists of two- and
 * five-gigahertz Wi-Fi channels. Both lists live in static fields that only the constructor fills,
 * so an instance must be constructed, for example by MEF through the exported constructor, before
 * GetChannelsByBand is called for those bands. Until then it returns null for them. The band
 * methods are pure and rely only on the constants in BandBoundaries and ChannelBand.
 */
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace RalnoVan.WiSpy.Services
{
    [Export]
    public class ChannelFactory
    {
        /// <summary>
        /// Shared by every instance; each construction replaces both lists with new list objects.
        /// </summary>
        private static List<WiFiChannel> twoGHzChannels;
        private static List<WiFiChannel> fiveGHzChannels;

        [ImportingConstructor]
        public ChannelFactory()
        {
            // Any list reference a caller took from an earlier instance keeps pointing at the old
            // list object.
            ConstructChannelLists();
        }

        /// <summary>
        /// Returns the shared list itself, not a copy, so a caller that changes it changes it for
        /// everyone; SIX_GHZ, NINE_HUNDRED_MHZ or any other value gets a new empty list.
        /// </summary>
        public static List<WiFiChannel> GetChannelsByBand(uint band)
        {
            if (band == ChannelBand.TWO_GHZ)
                return twoGHzChannels;
            if (band == ChannelBand.FIVE_GHZ)
                return fiveGHzChannels;

            return new List<WiFiChannel>();
        }

        /// <summary>
        /// Determines the band of a channel given a start and end frequency 
        /// </summary>
        /// <param name="startFrequencyHz">start frequency</param>
        /// <param name="endFrequencyHz">end frequency</param>
        /// <returns>The band of the specified channel.</returns>
        /// <exception cref="ArgumentException">Throws an exception if the frequencies do not fit in a valid band</exception>
        public static uint DetermineChannelBand(float startFrequencyHz, float endFrequencyHz)
        {
            // The inputs are compared with the megahertz constants, so despite their names they
            // must be in megahertz; both bounds are inclusive. Example: 5170 to 5190 fails here
            // because 5190 exceeds 2495, then passes the five-gigahertz check.
            if (startFrequencyHz >= BandBoundaries.TWO_GHZ_MIN_FREQ_MHZ && endFrequencyHz <= BandBoundaries.TWO_GHZ_MAX_FREQ_MHZ)
            {
                return ChannelBand.TWO_GHZ;
            }

            if (startFrequencyHz >= BandBoundaries.FIVE_GHZ_MIN_FREQ_MHZ && endFrequencyHz <= BandBoundaries.FIVE_GHZ_MAX_FREQ_MHZ)
            {
                return ChannelBand.FIVE_GHZ;
            }

            // Spans outside both ranges throw, including six-gigahertz frequencies and spans that
            // cross from one band into another.
            throw new ArgumentException(String.Format("The frequencies {0}Hz and {1}Hz do not lie in a Wi-Fi channel band range.", startFrequencyHz, endFrequencyHz));
        }

        /// <summary>
        /// Get the channel's band from it's number
        /// </summary>
        /// <param name="channel">The channel number</param>
        public static uint DetermineChannelBand(int channel)
        {
            // There is no range check: 14 and below, including zero and negatives, give TWO_GHZ,
            // and anything higher, such as 36, gives FIVE_GHZ.
            if (channel <= 14)
                return ChannelBand.TWO_GHZ;
            else
                return ChannelBand.FIVE_GHZ;
        }

        /// <summary>
        /// Each entry passes a channel number, a frequency in megahertz and a width to the
        /// WiFiChannel constructor.
        /// </summary>
        static void ConstructChannelLists()
        {
            // Frequency here is 2407 plus 5 times the channel, e.g. 6 gives 2437; only channels 1
            // to 11 are listed, although DetermineChannelBand(int) maps up to 14.
            twoGHzChannels = new List<WiFiChannel>()
            {
                new WiFiChannel(1, 2412.0f, 22.0f), // Channel 1
                new WiFiChannel(2, 2417.0f, 22.0f), // Channel 2
                new WiFiChannel(3, 2422.0f, 22.0f), // Channel 3
                new WiFiChannel(4, 2427.0f, 22.0f), // Channel 4 
                new WiFiChannel(5, 2432.0f, 22.0f), // Channel 5
                new WiFiChannel(6, 2437.0f, 22.0f), // Channel 6
                new WiFiChannel(7, 2442.0f, 22.0f), // Channel 7
                new WiFiChannel(8, 2447.0f, 22.0f), // Channel 8
                new WiFiChannel(9, 2452.0f, 22.0f), // Channel 9
                new WiFiChannel(10, 2457.0f, 22.0f), // Channel 10
                new WiFiChannel(11, 2462.0f, 22.0f)  // Channel 11
            };

            // Frequency here is 5000 plus 5 times the channel, e.g. 36 gives 5180 and 165 gives
            // 5825; channels between 64 and 100 are absent.
            fiveGHzChannels = new List<WiFiChannel>()
            {
                new WiFiChannel(34, 5170.0f, 20.0f), // Channel 34
                new WiFiChannel(36, 5180.0f, 20.0f), // Channel 36
                new WiFiChannel(38, 5190.0f, 20.0f), // Channel 38
                new WiFiChannel(40, 5200.0f, 20.0f), // Channel 40
                new WiFiChannel(42, 5210.0f, 20.0f), // Channel 42
                new WiFiChannel(44, 5220.0f, 20.0f), // Channel 44
                new WiFiChannel(46, 5230.0f, 20.0f), // Channel 46
                new WiFiChannel(48, 5240.0f, 20.0f), // Channel 48
                new WiFiChannel(52, 5260.0f, 20.0f), // Channel 52
                new WiFiChannel(56, 5280.0f, 20.0f), // Channel 56
                new WiFiChannel(60, 5300.0f, 20.0f), // Channel 60
                new WiFiChannel(64, 5320.0f, 20.0f), // Channel 64
                new WiFiChannel(100, 5500.0f, 20.0f), // Channel 100
                new WiFiChannel(104, 5520.0f, 20.0f), // Channel 104
                new WiFiChannel(108, 5540.0f, 20.0f), // Channel 108
                new WiFiChannel(112, 5560.0f, 20.0f), // Channel 112
                new WiFiChannel(116, 5580.0f, 20.0f), // Channel 116
                new WiFiChannel(120, 5600.0f, 20.0f), // Channel 120
                new WiFiChannel(124, 5620.0f, 20.0f), // Channel 124
                new WiFiChannel(128, 5640.0f, 20.0f), // Channel 128
                new WiFiChannel(132, 5660.0f, 20.0f), // Channel 132
                new WiFiChannel(136, 5680.0f, 20.0f), // Channel 136
                new WiFiChannel(140, 5700.0f, 20.0f), // Channel 140
                new WiFiChannel(144, 5720.0f, 20.0f), // Channel 144
                new WiFiChannel(149, 5745.0f, 20.0f), // Channel 149
                new WiFiChannel(153, 5765.0f, 20.0f), // Channel 153
                new WiFiChannel(157, 5785.0f, 20.0f), // Channel 157
                new WiFiChannel(161, 5805.0f, 20.0f), // Channel 161
                new WiFiChannel(165, 5825.0f, 20.0f)  // Channel 165
            };
        }
    }
}
