/*
 * Builds fixed tables of Wi-Fi and Zigbee channels once, in a static constructor, and serves
 * channel lookups and per-country channel sets from them. The 2.4 GHz and 5 GHz tables are written
 * out by hand. Every 6 GHz channel is generated from its number and then split into four UNII
 * sub-ranges. Build starts from the 2.4 and 5 GHz tables and adds all, part or none of the 6 GHz
 * table, depending on which country list holds the uppercased region. It then strips channels by
 * number through one region-specific removal helper, which only touches channels below 5950 MHz.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.WiFi.Core.Services {
    public partial class WiFiChannelSetBuilder {
        // 6 GHz UNII bands
        public static readonly IReadOnlyList<Models.Channel> UNII5Channels;
        /// <summary>
        /// Together with UNII5Channels, these split the generated 6 GHz channels by number: up to
        /// 93, 97 to 129, 133 to 189, and 193 to 233, giving 24, 9, 15 and 11 channels, which adds
        /// up to the 59 in All6GHzChannels.
        /// </summary>
        public static readonly IReadOnlyList<Models.Channel> UNII6Channels;
        public static readonly IReadOnlyList<Models.Channel> UNII7Channels;
        public static readonly IReadOnlyList<Models.Channel> UNII8Channels;

        // 2.4, 5, and 6GHz Wifi Channels
        public static readonly IReadOnlyList<Models.Channel> All24GHzChannels;
        /// <summary>
        /// Holds 30 entries: channels 32 to 64, then 96 to 144, then 149 to 177.
        /// </summary>
        public static readonly IReadOnlyList<Models.Channel> All5GHzChannels;
        public static readonly IReadOnlyList<Models.Channel> All6GHzChannels;

        // Zigbee channels
        public static readonly IReadOnlyList<Models.Channel> AllZigbeeChannels;
        /// <summary>
        /// Concatenates the 2.4, 5 and 6 GHz tables in that order, 14 + 30 + 59 = 103 entries;
        /// Zigbee channels are not included.
        /// </summary>
        public static readonly IReadOnlyList<Models.Channel> AllWiFiChannels;

        // Countries that support 6 GHz
        public static readonly IReadOnlyList<string> All6GHzSupportedCountries;
        /// <summary>
        /// Regions here get only the UNII5 part of 6 GHz. Build checks All6GHzSupportedCountries
        /// first, so a code in both lists would get the full 6 GHz set.
        /// </summary>
        public static readonly IReadOnlyList<string> Only6GHzUNII5SupportedCountries;

        /// <summary>
        /// Runs once before the first use of any static member. The order of assignments matters
        /// because the 6 GHz subsets and AllWiFiChannels read tables assigned earlier; reading one
        /// before its assignment would enumerate null and throw.
        /// </summary>
        static WiFiChannelSetBuilder() {
            // Build matches these with List.Contains on the uppercased region, so entries must
            // stay uppercase codes to match.
            All6GHzSupportedCountries = new List<string> {
            "BR",
            "CA",
            "CO",
            "DO",
            "GT",
            "HN",
            "PE",
            "SA",
            "KR",
            "US"
            };

            // Region codes that receive only UNII5Channels from Build, on top of the 2.4 and 5 GHz
            // channels.
            Only6GHzUNII5SupportedCountries = new List<string> {
            "AD",
            "AU",
            "AT",
            "BH",
            "BE",
            "BG",
            "CL",
            "HR",
            "CY",
            "CZ",
            "DK",
            "EE",
            "FO",
            "FI",
            "FR",
            "DE",
            "GI",
            "GR",
            "HK",
            "HU",
            "IS",
            "IE",
            "IM",
            "IT",
            "JP",
            "JO",
            "KE",
            "LV",
            "LI",
            "LT",
            "LU",
            "MY",
            "MT",
            "MU",
            "MX",
            "MC",
            "MA",
            "NL",
            "NZ",
            "OM",
            "PL",
            "PT",
            "PR",
            "QA",
            "RO",
            "RU",
            "SG",
            "SK",
            "SI",
            "ZA",
            "ES",
            "SE",
            "CH",
            "TH",
            "TG",
            "TN",
            "TR",
            "AE",
            "GB"
            };


            // Channel 0 sits alone at 868.3 MHz. Channels 1 to 10 step 2 MHz from 906, so channel
            // 10 = 906 + 2 × 9 = 924. Channels 11 to 26 step 5 MHz from 2405, so channel 26 = 2405
            // + 5 × 15 = 2480.
            AllZigbeeChannels = new List<Models.Channel> {
            new Models.Channel((uint)0,   868.3f, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)1,   906, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)2,   908, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)3,   910, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)4,   912, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)5,   914, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)6,   916, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)7,   918, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)8,   920, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)9,   922, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)10,  924, Enums.ChannelBand.SubGHz_Zigbee),
            new Models.Channel((uint)11,   2405, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)12,   2410, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)13,  2415, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)14,   2420, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)15,   2425, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)16,   2430, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)17,   2435, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)18,   2440, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)19,   2445, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)20,   2450, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)21,   2455, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)22,   2460, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)23,   2465, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)24,   2470, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)25,  2475, Enums.ChannelBand.ISM24GHz_Zigbee),
            new Models.Channel((uint)26,   2480, Enums.ChannelBand.ISM24GHz_Zigbee)
            };

            // Channels 1 to 13 follow 2407 + 5 × n, so channel 6 = 2437. Channel 14 breaks the
            // pattern at 2484, which is also the upper bound GetChannelByFrequency uses for this
            // table.
            All24GHzChannels = new List<Models.Channel> {
            new Models.Channel((uint)1,    2412, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)2,   2417, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)3,   2422, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)4,   2427, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)5,   2432, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)6,    2437, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)7,   2442, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)8,   2447, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)9,   2452, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)10,   2457, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)11,   2462, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)12,  2467, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)13,  2472, Enums.ChannelBand.ISM24GHz_Wifi),
            new Models.Channel((uint)14,   2484, Enums.ChannelBand.ISM24GHz_Wifi)
            };

            // Frequencies follow 5000 + 5 × n, so channel 36 = 5180 and channel 177 = 5885.
            // Channels 68 to 92 are not in the table.
            All5GHzChannels = new List<Models.Channel> {
            new Models.Channel((uint)32,  5160, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)36,  5180, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)40,   5200, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)44,   5220, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)48,   5240, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)52,  5260, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)56,  5280, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)60,  5300, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)64,  5320, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)96,  5480, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)100,  5500, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)104,   5520, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)108,   5540, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)112,  5560, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)116,  5580, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)120,  5600, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)124,  5620, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)128,  5640, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)132,  5660, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)136,   5680, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)140,   5700, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)144,   5720, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)149,  5745, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)153,  5765, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)157,  5785, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)161,  5805, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)165,   5825, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)169,   5845, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)173,   5865, Enums.ChannelBand.FiveGHz),
            new Models.Channel((uint)177,   5885, Enums.ChannelBand.FiveGHz)
            };

            UNII5Channels = new List<Models.Channel>();
            UNII6Channels = new List<Models.Channel>();
            UNII7Channels = new List<Models.Channel>();
            UNII8Channels = new List<Models.Channel>();

            // Yields the numbers 1, 5, 9 and so on; the last, n = 59, gives (59 − 1) × 4 + 1 =
            // 233. Every 6 GHz number is therefore one more than a multiple of 4.
            var UNII6GHzChannels = Enumerable
                .Range(1, 59)
                .Select(n => (uint)((n - 1) * 4 + 1))
                .ToList();

            // Each channel gets its frequency from CreateChannelFromNumber, so channel 1 is at
            // 5955 MHz and channel 233 is at 7115 MHz.
            All6GHzChannels = UNII6GHzChannels.Select(CreateChannelFromNumber).ToList();
            // The bounds 93, 129 and 189 are themselves channel numbers in the sequence, so each
            // belongs to the lower range: 93 falls in UNII5 and 97 starts UNII6.
            UNII5Channels = UNII6GHzChannels.Where(num => num <= 93).Select(CreateChannelFromNumber).ToList();
            UNII6Channels = UNII6GHzChannels.Where(num => num > 93 && num <= 129).Select(CreateChannelFromNumber).ToList();
            UNII7Channels = UNII6GHzChannels.Where(num => num > 129 && num <= 189).Select(CreateChannelFromNumber).ToList();
            UNII8Channels = UNII6GHzChannels.Where(num => num > 189).Select(CreateChannelFromNumber).ToList();


            // Must run after the three band tables are built, because Concat reads them here.
            AllWiFiChannels = All24GHzChannels
                .Concat(All5GHzChannels)
                .Concat(All6GHzChannels)
                .ToList();
        }

        /// <summary>
        /// Picks the table by band and number, then takes the first channel with that number. Only
        /// SixGHz changes the search; any other band value falls through to the number test. A
        /// number with no match returns FirstOrDefault's default.
        /// </summary>
        public static Models.Channel GetChannel(uint channelNumber, Enums.ChannelBand channelBand) {
            // Needed because 6 GHz numbers overlap the others: 1 through 13 and 149 through 177 in
            // steps of 4 exist in both tables.
            if (channelBand == Enums.ChannelBand.SixGHz) {
                return All6GHzChannels.FirstOrDefault(x => x.ChannelNumber == channelNumber);
            }
            // Numbers up to 14 are looked up as 2.4 GHz, so GetChannel(11,
            // ChannelBand.ISM24GHz_Zigbee) returns Wi-Fi channel 11 at 2462, not a Zigbee channel.
            if (channelNumber <= 14) {
                return All24GHzChannels.FirstOrDefault(x => x.ChannelNumber == channelNumber);
            }
            return All5GHzChannels.FirstOrDefault(x => x.ChannelNumber == channelNumber);
        }

        /// <summary>
        /// Routes by frequency range and matches the truncated uint form of ChannelFreqMhz. For
        /// example, 5180 is above 2484 and below 5950, so it finds channel 36; 5955 finds 6 GHz
        /// channel 1. A frequency that is not in the chosen table returns the default.
        /// </summary>
        public static Models.Channel GetChannelByFrequency(uint channelFreqMhz) {
            if (channelFreqMhz >= 5950) {
                return All6GHzChannels.FirstOrDefault(x => (uint)x.ChannelFreqMhz == channelFreqMhz);
            }
            // 2484, channel 14, is the highest 2.4 GHz frequency, so anything above it and below
            // 5950 is searched as 5 GHz.
            if (channelFreqMhz > 2484) {
                return All5GHzChannels.FirstOrDefault(x => (uint)x.ChannelFreqMhz == channelFreqMhz);
            }

            return All24GHzChannels.FirstOrDefault(x => (uint)x.ChannelFreqMhz == channelFreqMhz);
        }

        /// <summary>
        /// Returns a new set for the region on every call. Channels are added first, 6 GHz only for
        /// listed countries, and then exactly one removal helper is applied.
        /// </summary>
        public static HashSet<Models.Channel> Build(string region) {
            // A null region becomes an empty string. It matches no list, so the result is the 2.4
            // and 5 GHz channels with channel 14 removed by the final else branch.
            var country = region?.ToUpper() ?? string.Empty;

            // Define the standard channels (2.4GHz and 5GHz)
            var standardChannels = All24GHzChannels.Concat(All5GHzChannels);

            // Start with the global standard channels
            var channels = standardChannels;

            // Add region-specific 6 GHz channels
            if (All6GHzSupportedCountries.Contains(country)) {
                // A country in the full list gets all 59 6 GHz channels, from 5955 to 7115 MHz.
                channels = channels.Concat(All6GHzChannels);
            }
            else if (Only6GHzUNII5SupportedCountries.Contains(country)) { // Prevent duplication
                // Only 24 channels, numbers 1 to 93, are added here.
                channels = channels.Concat(UNII5Channels);
            }

            // The helpers below remove entries from this set in place, so they need the
            // materialised set rather than the lazy Concat chain.
            var hashSetChannels = channels.ToHashSet();

            // Apply region-specific channel restrictions
            if (country == "US" || country == "CB" || country == "MX" || country == "JM") {
                // Only the first matching branch runs. MX, for example, gets UNII5 from the lists
                // above and then loses only channel 14 here.
                RemoveUnitedStatesChannels(hashSetChannels);
            }
            else if (country == "CA") {
                RemoveCanadaChannels(hashSetChannels);
            }
            else if (country == "AU" || country == "NZ") {
                RemoveAustraliaChannels(hashSetChannels);
            }
            else if (country == "IL") {
                RemoveIsraelChannels(hashSetChannels);
            }
            else if (country == "TR") {
                RemoveTurkeyChannels(hashSetChannels);
            }
            else if (country == "JP") {
                RemoveJapanChannels(hashSetChannels);
            }
            else if (country == "KR") {
                RemoveKoreaChannels(hashSetChannels);
            }
            else if (country == "ZA" || country == "ZW" || country == "KE") {
                RemoveSouthAfricaKenyaChannels(hashSetChannels);
            }
            else if (country == "SG") {
                RemoveSingaporeChannels(hashSetChannels);
            }
            else if (country == "CN") {
                RemoveChinaChannels(hashSetChannels);
            }
            else {
                RemoveChannel14(hashSetChannels);
            }

            return hashSetChannels;
        }

        /// <summary>
        /// Maps a 6 GHz number to 5950 + 5 × num in uint arithmetic, so 37 gives 6135. The band is
        /// always SixGHz, whatever number is passed.
        /// </summary>
        internal static Models.Channel CreateChannelFromNumber(uint num) {
            return new Models.Channel(num, 5950 + 5 * num, Enums.ChannelBand.SixGHz);
        }

        /// <summary>
        /// Drops only the 2484 MHz channel 14.
        /// </summary>
        static void RemoveUnitedStatesChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveChannel(AvailableChannels, (uint)14);
        }

        /// <summary>
        /// Removes channel 14 and 5 GHz channels 177, 120, 128 and 124. The 6 GHz channel 177 stays
        /// because RemoveChannel skips frequencies of 5950 and above.
        /// </summary>
        static void RemoveCanadaChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveChannel(AvailableChannels, (uint)14);
            RemoveChannel(AvailableChannels, (uint)177);
            RemoveChannel(AvailableChannels, (uint)120);
            RemoveChannel(AvailableChannels, (uint)128);
            RemoveChannel(AvailableChannels, (uint)124);
        }

        /// <summary>
        /// Removes channel 14 and 5 GHz channels 120, 124, 128, 169, 173 and 177. The order is
        /// irrelevant because each removal is independent.
        /// </summary>
        static void RemoveAustraliaChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveChannel(AvailableChannels, (uint)14);
            RemoveChannel(AvailableChannels, (uint)169);
            RemoveChannel(AvailableChannels, (uint)124);
            RemoveChannel(AvailableChannels, (uint)173);
            RemoveChannel(AvailableChannels, (uint)120);
            RemoveChannel(AvailableChannels, (uint)177);
            RemoveChannel(AvailableChannels, (uint)128);
        }

        /// <summary>
        /// Applies the two shared removal helpers and then drops channel 14.
        /// </summary>
        static void RemoveIsraelChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveRestrictedChannels(AvailableChannels);
            RemoveUpperBandChannels(AvailableChannels);
            RemoveChannel(AvailableChannels, (uint)14);
        }

        /// <summary>
        /// Applies RemoveUpperBandChannels, then removes channel 14 and 5 GHz channel 144.
        /// </summary>
        static void RemoveTurkeyChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveUpperBandChannels(AvailableChannels);
            RemoveChannel(AvailableChannels, (uint)14);
            RemoveChannel(AvailableChannels, (uint)144);
        }

        /// <summary>
        /// Removes 5 GHz channel 144 after RemoveUpperBandChannels, but not channel 14, so a JP
        /// build still contains the 2484 MHz channel.
        /// </summary>
        static void RemoveJapanChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveUpperBandChannels(AvailableChannels);
            RemoveChannel(AvailableChannels, (uint)144);
        }

        /// <summary>
        /// Removes channel 14 and 5 GHz channels 132, 136, 140 and 144. The 6 GHz channels added
        /// for KR are left untouched.
        /// </summary>
        static void RemoveKoreaChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveChannel(AvailableChannels, (uint)132);
            RemoveChannel(AvailableChannels, (uint)136);
            RemoveChannel(AvailableChannels, (uint)144);
            RemoveChannel(AvailableChannels, (uint)140);
            RemoveChannel(AvailableChannels, (uint)14);
        }

        /// <summary>
        /// Shared by ZA, ZW and KE: applies RemoveUpperBandChannels, then removes channel 144 and
        /// channel 14.
        /// </summary>
        static void RemoveSouthAfricaKenyaChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveUpperBandChannels(AvailableChannels);
            RemoveChannel(AvailableChannels, (uint)144);
            RemoveChannel(AvailableChannels, (uint)14);
        }

        /// <summary>
        /// Applies RemoveRestrictedChannels, then removes channel 14.
        /// </summary>
        static void RemoveSingaporeChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveRestrictedChannels(AvailableChannels);
            RemoveChannel(AvailableChannels, (uint)14);
        }

        /// <summary>
        /// Applies RemoveRestrictedChannels, then removes channels 14 and 68 by number.
        /// </summary>
        static void RemoveChinaChannels(HashSet<Models.Channel> AvailableChannels) {
            RemoveRestrictedChannels(AvailableChannels);
            RemoveChannel(AvailableChannels, (uint)14);
            RemoveChannel(AvailableChannels, (uint)68);
        }

        /// <summary>
        /// The default for every region not named in Build's branches, including an empty or
        /// unknown one.
        /// </summary>
        static void RemoveChannel14(HashSet<Models.Channel> AvailableChannels) {
            RemoveChannel(AvailableChannels, (uint)14);
        }

        /// <summary>
        /// Removing a number that is absent, or already removed, leaves the set unchanged, so the
        /// helpers can overlap safely.
        /// </summary>
        static void RemoveChannel(HashSet<Models.Channel> AvailableChannels, uint channelNumber) {
            // The frequency guard limits removal to 2.4 and 5 GHz entries. Removing 177 deletes
            // the 5885 MHz channel but keeps 6 GHz channel 177 at 6835 MHz.
            AvailableChannels.RemoveWhere(x => x.ChannelFreqMhz < 5950 && x.ChannelNumber == channelNumber);
        }
    }
}
