/*
 * Decides whether access points share or overlap radio channels, using channel numbers read from
 * each AP's PHY settings. Co-channel tests compare exact channel numbers, while overlap tests
 * count two channels as overlapping when their numbers differ by 42 or less. Each AP-level test
 * compares primaries first and brings in secondary channels only when its width or band conditions
 * admit them. A null access point makes every AP-level test return false.
 */
using System;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using FrequencyBand = RalnoVan.WiFi.Enums.ChannelBand;


namespace RalnoVan.WiFi.Services
{
    public static partial class HarmonyStateHelper
    {
        /// <summary>
        /// Primary against primary is tested first; secondaries join only for an AP counted as
        /// wide, meaning width of at least 40 outside 6 GHz or at least 80 in 6 GHz. Example:
        /// primaries 1 and 149 differ by 148, so only a secondary check can still return true.
        /// </summary>
        public static bool ApsAreOverlapping(IAccessPoint ap1, IAccessPoint ap2)
        {
            if (ap1 == null || ap2 == null)
                return false;

            var settings1 = ap1.GetPhySettings();
            uint primaryCh1 = settings1.GetPrimarySettingsChannel();
            uint secondaryCh1 = settings1.GetSecondarySettingsChannel();
            uint channelWidth1 = settings1.GetChannelWidth();

            var settings2 = ap2.GetPhySettings();
            uint primaryCh2 = settings2.GetPrimarySettingsChannel();
            uint secondaryCh2 = settings2.GetSecondarySettingsChannel();
            uint channelWidth2 = settings2.GetChannelWidth();

            if (AreOverlappingChannels(primaryCh1, primaryCh2))
                return true;

            bool isWide1 = (settings1.FreqBand != FrequencyBand.Band6GHz && channelWidth1 >= 40) ||
                           (settings1.FreqBand == FrequencyBand.Band6GHz && channelWidth1 >= 80);
            bool isWide2 = (settings2.FreqBand != FrequencyBand.Band6GHz && channelWidth2 >= 40) ||
                           (settings2.FreqBand == FrequencyBand.Band6GHz && channelWidth2 >= 80);

            if (isWide1)
            {
                if (AreOverlappingChannels(secondaryCh1, primaryCh2))
                    return true;
            }

            if (isWide2)
            {
                if (AreOverlappingChannels(primaryCh1, secondaryCh2))
                    return true;
            }

            // Secondary against secondary is checked only when both APs are wide; otherwise
            // neither secondary value is used in this step.
            if (isWide2 && isWide1)
            {
                if (AreOverlappingChannels(secondaryCh1, secondaryCh2))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Exact equality only; nearness by channel distance is handled by AreOverlappingChannels.
        /// </summary>
        public static bool AreCoChannels(uint firstChannel, uint secondChannel)
        {
            return firstChannel == secondChannel;
        }

        /// <summary>
        /// Old-style settings take their primary from the center channel. A secondary counts only
        /// when channel width equals 1 and the primary is 14 or above, leaving primaries 1 to 13
        /// out. Example: AP1 primary 36, width 1, secondary 40 against AP2 primary 40 gives true.
        /// </summary>
        public static bool ApsAreCoChannel(IAccessPoint ap1, IAccessPoint ap2)
        {
            if (ap1 == null || ap2 == null)
                return false;

            var settings1 = ap1.GetPhySettings();
            var settings2 = ap2.GetPhySettings();

            uint ap1PrimaryCh = (settings1.IsOldSettings() ? settings1.GetPrimaryChannelFromCenterChannel() : settings1.GetPrimarySettingsChannel());
            uint ap1SecondaryCh = settings1.GetSecondarySettingsChannel();
            uint ap2PrimaryCh = (settings2.IsOldSettings() ? settings2.GetPrimaryChannelFromCenterChannel() : settings2.GetPrimarySettingsChannel());
            uint ap2SecondaryCh = settings2.GetSecondarySettingsChannel();

            if (AreCoChannels(ap1PrimaryCh, ap2PrimaryCh))
                return true;
            if (1 == settings1.GetChannelWidth() && ap1PrimaryCh >= 14 && AreCoChannels(ap1SecondaryCh, ap2PrimaryCh))
                return true;
            if (1 == settings2.GetChannelWidth() && ap2PrimaryCh >= 14 && AreCoChannels(ap2SecondaryCh, ap1PrimaryCh))
                return true;
            return false;
        }

        /// <summary>
        /// The secondary is tested only outside 6 GHz with width exactly 2, and old settings are
        /// not converted from the center channel here.
        /// </summary>
        public static bool ApOverlapsChannel(IAccessPoint ap, uint channel)
        {
            if (ap == null)
                return false;

            var settings = ap.GetPhySettings();
            uint primaryChannel = settings.GetPrimarySettingsChannel();
            uint secondaryChannel = settings.GetSecondarySettingsChannel();

            if (AreOverlappingChannels(primaryChannel, channel))
                return true;
            if (settings.FreqBand != FrequencyBand.Band6GHz && settings.GetChannelWidth() == 2 &&
                AreOverlappingChannels(secondaryChannel, channel))
                return true;

            return false;
        }

        /// <summary>
        /// Same idea as ApsAreCoChannel for one AP against a bare channel, but the secondary check
        /// depends on band and a primary of at least 14, not on width. Example: primary 36,
        /// secondary 40, outside 6 GHz matches channel 40.
        /// </summary>
        public static bool ApIsCoChannel(IAccessPoint ap, uint channel)
        {
            if (ap == null)
                return false;

            var settings = ap.GetPhySettings();

            uint centerChannel;
            centerChannel = settings.IsOldSettings() ? settings.GetPrimaryChannelFromCenterChannel() : settings.GetPrimarySettingsChannel();
            uint ap1SecondaryChannel = settings.GetSecondarySettingsChannel();

            if (AreCoChannels(centerChannel, channel))
                return true;
            if (settings.FreqBand != FrequencyBand.Band6GHz && centerChannel >= 14 &&
                AreCoChannels(ap1SecondaryChannel, channel))
                return true;

            return false;
        }

        /// <summary>
        /// The uint difference is cast to int, so in an unchecked context a reversed order wraps
        /// back to the negative distance before Math.Abs. Example: 1 and 44 give -43, distance 43
        /// exceeds 42, not overlapping; 36 and 1 give 35, overlapping.
        /// </summary>
        public static bool AreOverlappingChannels(uint firstChannel, uint secondChannel)
        {
            if (!AreCoChannels(firstChannel, secondChannel))
            {
                return (Math.Abs((int)(firstChannel - secondChannel)) > 42 ? false : true);
            }
            return true;
        }

        /// <summary>
        /// Accepts 1 to 14 and the listed 5 GHz channel numbers; no band is consulted, so any
        /// channel carrying one of these numbers passes.
        /// </summary>
        public static bool IsStandardChannel(uint channel)
        {
            switch (channel)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 36:
                case 40:
                case 44:
                case 48:
                case 52:
                case 56:
                case 60:
                case 64:
                case 100:
                case 104:
                case 108:
                case 112:
                case 116:
                case 120:
                case 124:
                case 128:
                case 132:
                case 136:
                case 140:
                case 144:
                case 149:
                case 153:
                case 157:
                case 161:
                case 165:
                    return true;
                default:
                    return false;
            }
        }
    }
}
