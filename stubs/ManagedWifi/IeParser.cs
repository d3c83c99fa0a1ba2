// Stand-in for ManagedWifi (not served by any registry here): its reader of a BSS entry's 802.11n (HT) information elements.
using System;
using System.Collections.Generic;

namespace ManagedWifi
{
    public static class IeParser
    {
        private const byte HtCapabilitiesId = 45;
        private const byte HtOperationId = 61;

        /// <summary>Per-stream rates (Mbps, long guard interval) of MCS 0-7 at 20 and 40 MHz.</summary>
        private static readonly double[] Rates20 = { 6.5, 13, 19.5, 26, 39, 52, 58.5, 65 };
        private static readonly double[] Rates40 = { 13.5, 27, 40.5, 54, 81, 108, 121.5, 135 };

        /// <summary>What the HT elements say: the width in use, where the secondary channel is, the rates.</summary>
        public sealed class TypeNSettings
        {
            public TypeNSettings()
            {
                Rates = new List<double>();
            }

            /// <summary>A copy of other's settings.</summary>
            public TypeNSettings(TypeNSettings other)
            {
                Is40Mhz = other.Is40Mhz;
                SecondaryChannelLower = other.SecondaryChannelLower;
                Rates = new List<double>(other.Rates);
            }

            public bool Is40Mhz { get; set; }

            public bool SecondaryChannelLower { get; set; }

            /// <summary>The rates (Mbps) of the MCS indices the access point supports, at its width and guard interval.</summary>
            public List<double> Rates { get; private set; }
        }

        /// <summary>
        /// Reads the HT capabilities (supported MCS set, short guard intervals) and HT operation
        /// (secondary channel offset, channel width) elements. Null when there is no HT
        /// capabilities element or an element runs past the end.
        /// </summary>
        public static TypeNSettings Parse(byte[] ies)
        {
            byte[] capabilities = null;
            byte[] operation = null;
            int position = 0;
            while (ies != null && position + 2 <= ies.Length)
            {
                int length = ies[position + 1];
                if (position + 2 + length > ies.Length)
                {
                    return null;
                }
                byte[] data = new byte[length];
                Array.Copy(ies, position + 2, data, 0, length);
                if (ies[position] == HtCapabilitiesId && length >= 26)
                {
                    capabilities = data;
                }
                else if (ies[position] == HtOperationId && length >= 22)
                {
                    operation = data;
                }
                position += 2 + length;
            }
            if (capabilities == null)
            {
                return null;
            }

            TypeNSettings settings = new TypeNSettings();
            if (operation != null)
            {
                int secondaryOffset = operation[1] & 0x03;
                settings.Is40Mhz = (operation[1] & 0x04) != 0 && secondaryOffset != 0;
                settings.SecondaryChannelLower = secondaryOffset == 3;
            }
            int capabilityInfo = capabilities[0] | (capabilities[1] << 8);
            bool shortGuardInterval = (capabilityInfo & (settings.Is40Mhz ? 0x40 : 0x20)) != 0;
            double[] rates = settings.Is40Mhz ? Rates40 : Rates20;
            // The receive MCS bitmask starts at the element's fourth byte; MCS 0-31 are four streams.
            for (int mcs = 0; mcs < 32; mcs++)
            {
                if ((capabilities[3 + mcs / 8] & (1 << (mcs % 8))) == 0)
                {
                    continue;
                }
                double rate = rates[mcs % 8] * (mcs / 8 + 1);
                settings.Rates.Add(Math.Round(shortGuardInterval ? rate * 10 / 9 : rate, 1));
            }
            return settings;
        }
    }
}
