/*
 * Converts between WLAN channel numbers, frequencies in MHz and bands, and derives a channel's
 * width. All methods are static and keep no state. The settings-based overloads read the primary
 * and secondary channels, band, PHY type and width from PhyTypeSettings. The frequency-based
 * methods divide their input by 1000 before comparing it.
 */
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using System.ComponentModel.Composition;

namespace RalnoVan.WiFi.Converters;

public static class ChannelConverter
{
    public static float ChannelToCenterFrequencyMhz(PhyTypeSettings settings)
    {
        var channelNumber = settings.BeaconChannel;
        ChannelBand channelBand = settings.ChannelBand;

        // With a secondary channel the result is the midpoint of both center frequencies; for
        // example, 5 GHz channels 36 and 40 give 5180 and 5200, so 5190.
        if (settings.HasSecondaryChannel)
        {
            var secondaryChannel = settings.SecondaryChannel;
            var lowChannel = channelNumber < secondaryChannel ? channelNumber : secondaryChannel;
            var highChannel = channelNumber < secondaryChannel ? secondaryChannel : channelNumber;

            float highFrequency = ChannelToCenterFrequencyMhz(highChannel, channelBand);
            float lowFrequency = ChannelToCenterFrequencyMhz(lowChannel, channelBand);

            return lowFrequency + (highFrequency - lowFrequency) / 2.0f;
        }

        return ChannelToCenterFrequencyMhz(channelNumber, channelBand);
    }

    public static float ChannelToCenterFrequencyMhz(uint channelNumber, ChannelBand band)
    {
        switch (band)
        {
            case ChannelBand.TwoPointFourG:
                // Channels below 14 are spaced 5 MHz apart starting from 2412; channel 14 and
                // anything higher map to 2484.
                if (channelNumber < 14)
                    return 2412 + ((channelNumber - 1) * 5);
                else
                    return 2484;
			case ChannelBand.SixGhz:
				return 5950 + channelNumber * 5;
			case ChannelBand.FiveGHz:
				return 5000 + channelNumber * 5;

			// Any other band, including Undefined, yields 0.
			default:
				return 0.0f;

		}

    }
    public static float ChannelToChannelWidthMhz(PhyTypeSettings settings)
    {
        // PHY types at or after Ofdm in the enum start from 20 MHz and earlier ones from 22 MHz.
        // Each wider setting doubles the width, and unlisted values fall back to the base width.
        float baseChannelWidth = settings.PhyType >= WlanPhyType.Ofdm ? 20.0f : 22.0f;

		ChannelWidthSupport channelWidth = settings.ChannelWidthSupport;

		switch (channelWidth)
		{
		    case ChannelWidthSupport.Twenty:
				return baseChannelWidth;
			case ChannelWidthSupport.Forty:
				return baseChannelWidth * 2.0f;
			case ChannelWidthSupport.Eighty:
				return baseChannelWidth * 4.0f;
			case ChannelWidthSupport.OneSixty:
			case ChannelWidthSupport.EightyPlusEighty:
				return baseChannelWidth * 8.0f;
			case ChannelWidthSupport.ThreeTwenty:
				return baseChannelWidth * 16.0f;

        }

		return baseChannelWidth;

    }

    public static uint ConvertToChannel(uint frequency)
    {
        // Integer division drops the remainder; for example, 2437000 becomes 2437, which gives
        // (2437 - 2407) / 5 = 6.
        var reportedFrequency = frequency / 1000;

        if (reportedFrequency >= 2412 && reportedFrequency < 2484)
        {
            return (reportedFrequency - 2407) / 5;
        }
        else if (reportedFrequency >= 2484 && reportedFrequency <= 2484)
        {
            return 14;
        }
        else if (reportedFrequency >= 5170 && reportedFrequency <= 5835)
        {
            return (reportedFrequency - 5000) / 5;
        }
        else if (reportedFrequency >= 5925 && reportedFrequency <= 7125)
        {
            // 5955 gives 1, and 5935 gives channel 2.
            if (reportedFrequency < 5950)
                return reportedFrequency == 5935 ? 2u : 0u;
            return (reportedFrequency - 5950) / 5;
        }
        else
        {
            return 0;
        }
    }

    public static ChannelBand ConvertToChannelBand(uint frequency)
    {
        var reportedFrequency = frequency / 1000;

        // Any value up to 2500 after division, including 0, counts as 2.4 GHz; values above 7125
        // are Undefined.
        if (reportedFrequency <= 2500)
        {
            return ChannelBand.TwoPointFourG;
        }
        else if (reportedFrequency <= 5835)
        {
            return ChannelBand.FiveGHz;
        }
        else if (reportedFrequency <= 7125)
        {
            return ChannelBand.SixGhz;
        }

        return ChannelBand.Undefined;
    }
}
