/*
 * Builds the set of Wi-Fi channel entries for a region code. Two fixed lists and one generated
 * list are created once, when the type is initialized. Build joins the fixed lists, adds the
 * generated list only for codes in _sixGhzRegions, and copies everything into a new HashSet. It
 * then runs at most one region branch, which strips channel numbers from that set in place. Every
 * removal goes through RemoveChannel, which deletes an entry only when its number matches and its
 * frequency is below one shared threshold.
 */
using RalnoVan.WiFi.Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Capture.PcapReader.Services
{
    public partial class WiFiChannelSetBuilder
    {
        #region vars

        /// <summary>
        /// All fourteen entries share the third constructor argument FloatAt(2), and each has its
        /// own second argument. Numbers 1 to 10 and 14 are literals; the other three come from
        /// ArrayLoader.IntAt.
        /// </summary>
        private static readonly IReadOnlyList<Channel> _us_adds = new List<Channel>
        {
            new Channel (1, ArrayLoader.FloatAt(1), ArrayLoader.FloatAt(2)),
            new Channel (2, ArrayLoader.FloatAt(3), ArrayLoader.FloatAt(2)),
            new Channel (3, ArrayLoader.FloatAt(4), ArrayLoader.FloatAt(2)),
            new Channel (4, ArrayLoader.FloatAt(5), ArrayLoader.FloatAt(2)),
            new Channel (5, ArrayLoader.FloatAt(6), ArrayLoader.FloatAt(2)),
            new Channel (6, ArrayLoader.FloatAt(7), ArrayLoader.FloatAt(2)),
            new Channel (7, ArrayLoader.FloatAt(8), ArrayLoader.FloatAt(2)),
            new Channel (8, ArrayLoader.FloatAt(9), ArrayLoader.FloatAt(2)),
            new Channel (9, ArrayLoader.FloatAt(10), ArrayLoader.FloatAt(2)),
            new Channel (10, ArrayLoader.FloatAt(11), ArrayLoader.FloatAt(2)),
            new Channel ((uint)ArrayLoader.IntAt(12), ArrayLoader.FloatAt(12), ArrayLoader.FloatAt(2)),
            new Channel ((uint)ArrayLoader.IntAt(54), ArrayLoader.FloatAt(13), ArrayLoader.FloatAt(2)),
            new Channel ((uint)ArrayLoader.IntAt(55), ArrayLoader.FloatAt(14), ArrayLoader.FloatAt(2)),
            new Channel (14, ArrayLoader.FloatAt(15), ArrayLoader.FloatAt(2))
        };

        /// <summary>
        /// Thirty entries whose numbers and second arguments all come from ArrayLoader, sharing the
        /// third argument FloatAt(17). Build always includes this list before any region removal,
        /// whatever the region.
        /// </summary>
        private static readonly IReadOnlyList<Channel> _us_six = new List<Channel>
        {
            new Channel ((uint)ArrayLoader.IntAt(56), ArrayLoader.FloatAt(16), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(57), ArrayLoader.FloatAt(18), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(5), ArrayLoader.FloatAt(19), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(58), ArrayLoader.FloatAt(20), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(59), ArrayLoader.FloatAt(21), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(60), ArrayLoader.FloatAt(22), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(61), ArrayLoader.FloatAt(23), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(29), ArrayLoader.FloatAt(24), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(62), ArrayLoader.FloatAt(25), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(63), ArrayLoader.FloatAt(26), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(64), ArrayLoader.FloatAt(27), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(65), ArrayLoader.FloatAt(28), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(66), ArrayLoader.FloatAt(29), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(67), ArrayLoader.FloatAt(30), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(68), ArrayLoader.FloatAt(31), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(69), ArrayLoader.FloatAt(32), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(70), ArrayLoader.FloatAt(33), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(28), ArrayLoader.FloatAt(34), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(71), ArrayLoader.FloatAt(35), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(72), ArrayLoader.FloatAt(36), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(73), ArrayLoader.FloatAt(37), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(74), ArrayLoader.FloatAt(38), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(75), ArrayLoader.FloatAt(39), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(76), ArrayLoader.FloatAt(40), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(77), ArrayLoader.FloatAt(41), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(78), ArrayLoader.FloatAt(42), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(48), ArrayLoader.FloatAt(43), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(79), ArrayLoader.FloatAt(44), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(80), ArrayLoader.FloatAt(45), ArrayLoader.FloatAt(17)),
            new Channel ((uint)ArrayLoader.IntAt(81), ArrayLoader.FloatAt(46), ArrayLoader.FloatAt(17))
        };

        /// <summary>
        /// Assigned only in the static constructor because its contents come from a loop. The field
        /// initializers above run first, so all three lists exist before Build can be called.
        /// </summary>
        private static readonly IReadOnlyList<Channel> _us_six_to_proper;

        /// <summary>
        /// Region codes that receive the generated list. Build compares against these after
        /// upper-casing, so entries must stay upper case to match.
        /// </summary>
        private static readonly string[] _sixGhzRegions = { "BR", "CA", "CO", "DO", "GT", "HN", "PE", "SA", "KR", "US" };

        #endregion

        #region methods

        static WiFiChannelSetBuilder()
        {
            var sixGhzChannels = new List<Channel>();
            // The loop count is IntAt(82), read again on each pass. If it is below 1, the
            // generated list is empty.
            for (int i = 1; i <= ArrayLoader.IntAt(82); i += 1)
            {
                // Numbers step by four from 1: i = 1, 2, 3 gives 1, 5, 9.
                var number = (uint)(4 * i - 3);
                // Frequency is IntAt(53) plus five per channel number, so number 9 gets IntAt(53)
                // + 45. The value is cast to uint, then to float, and every generated entry shares
                // FloatAt(17) as its third argument.
                sixGhzChannels.Add(new Channel(number, (float)(uint)(ArrayLoader.IntAt(53) + 5 * (int)number), ArrayLoader.FloatAt(17)));
            }

            _us_six_to_proper = sixGhzChannels;
        }

        /// <summary>
        /// Returns a new set on every call, so removing entries from the result leaves the static
        /// lists unchanged.
        /// </summary>
        public static HashSet<Channel> Build(string region)
        {
            // Null becomes an empty string, which matches no listed code. It reaches only the
            // final fallback, like any unknown region. ToUpper without arguments uses the current
            // culture's casing rules.
            region = region?.ToUpper() ?? string.Empty;

            // Concat is lazy; nothing is enumerated until the HashSet constructor below.
            var channels = _us_adds.Concat(_us_six);
            // Example: "ca" becomes "CA", is found in the array and gets the generated entries,
            // then also takes the CA branch below.
            if (_sixGhzRegions.Contains(region))
                channels = channels.Concat(_us_six_to_proper);

            // Entries that Channel's equality treats as equal are stored once, so overlaps between
            // the lists collapse here.
            var set = new HashSet<Channel>(channels);

            // Only the first matching branch runs. "00" skips every removal and keeps the full
            // set. Any other unnamed code, including the empty string, falls through to
            // RemoveChannelTwoNine.
            if (region == "US" || region == "CB" || region == "MX" || region == "JM")
                RemoveSixGhzChannels(set);
            else if (region == "CA")
                RemoveSixGhzExtensionEntireChannels(set);
            else if (region == "AU" || region == "NZ")
                RemoveSixGhzExtensionLowerChannels(set);
            else if (region == "IL")
                RemoveSixGhzExtensionSecondChannels(set);
            else if (region == "TR")
                RemoveSixGhzExtensionThirdMov1Channels(set);
            else if (region == "JP")
                RemoveSixGhzExtensionThirdMov2Channels(set);
            else if (region == "KR")
                RemoveSixGhzExtensionThirdMov3Channels(set);
            else if (region == "ZA" || region == "ZW" || region == "KE")
                RemoveAllSixGhzChannelsAbove51(set);
            else if (region == "SG")
                RemoveSixGhzChannelsAbove93(set);
            else if (region == "CN")
                RemoveSixGhzChannelsAbove45(set);
            else if (region != "00")
                RemoveChannelTwoNine(set);

            return set;
        }

        /// <summary>
        /// Removes only entries numbered 14 below the threshold, the same result as
        /// RemoveChannelTwoNine.
        /// </summary>
        private static void RemoveSixGhzChannels(HashSet<Channel> set)
        {
            RemoveChannel(set, 14);
        }

        /// <summary>
        /// CA branch: removes number 14 plus four numbers read from ArrayLoader.
        /// </summary>
        private static void RemoveSixGhzExtensionEntireChannels(HashSet<Channel> set)
        {
            RemoveChannel(set, 14);
            RemoveChannel(set, (uint)ArrayLoader.IntAt(69));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(70));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(28));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(81));
        }

        /// <summary>
        /// AU and NZ branch: removes number 14 and six ArrayLoader numbers. Four of them,
        /// IntAt(69), IntAt(70), IntAt(28) and IntAt(81), are also removed by the CA branch.
        /// </summary>
        private static void RemoveSixGhzExtensionLowerChannels(HashSet<Channel> set)
        {
            RemoveChannel(set, 14);
            RemoveChannel(set, (uint)ArrayLoader.IntAt(79));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(70));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(81));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(69));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(80));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(28));
        }

        /// <summary>
        /// IL branch: runs RemoveListedChannels and RemoveChannelSet, then drops number 14.
        /// </summary>
        private static void RemoveSixGhzExtensionSecondChannels(HashSet<Channel> set)
        {
            RemoveListedChannels(set);
            RemoveChannelSet(set);
            RemoveChannel(set, 14);
        }

        /// <summary>
        /// TR branch: the same three steps as the ZA, ZW and KE branch.
        /// </summary>
        private static void RemoveSixGhzExtensionThirdMov1Channels(HashSet<Channel> set)
        {
            RemoveChannelSet(set);
            RemoveChannel(set, (uint)ArrayLoader.IntAt(74));
            RemoveChannel(set, 14);
        }

        /// <summary>
        /// JP branch: differs from TR only in keeping number 14.
        /// </summary>
        private static void RemoveSixGhzExtensionThirdMov2Channels(HashSet<Channel> set)
        {
            RemoveChannelSet(set);
            RemoveChannel(set, (uint)ArrayLoader.IntAt(74));
        }

        /// <summary>
        /// KR branch: removes five individual numbers and uses neither RemoveListedChannels nor
        /// RemoveChannelSet.
        /// </summary>
        private static void RemoveSixGhzExtensionThirdMov3Channels(HashSet<Channel> set)
        {
            RemoveChannel(set, (uint)ArrayLoader.IntAt(71));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(72));
            RemoveChannel(set, 14);
            RemoveChannel(set, (uint)ArrayLoader.IntAt(74));
            RemoveChannel(set, (uint)ArrayLoader.IntAt(73));
        }

        /// <summary>
        /// Same steps, in the same order, as the TR branch.
        /// </summary>
        private static void RemoveAllSixGhzChannelsAbove51(HashSet<Channel> set)
        {
            RemoveChannelSet(set);
            RemoveChannel(set, (uint)ArrayLoader.IntAt(74));
            RemoveChannel(set, 14);
        }

        /// <summary>
        /// SG branch: the same two steps as the CN branch below.
        /// </summary>
        private static void RemoveSixGhzChannelsAbove93(HashSet<Channel> set)
        {
            RemoveListedChannels(set);
            RemoveChannel(set, 14);
        }

        /// <summary>
        /// CN branch: matches the SG branch.
        /// </summary>
        private static void RemoveSixGhzChannelsAbove45(HashSet<Channel> set)
        {
            RemoveListedChannels(set);
            RemoveChannel(set, 14);
        }

        /// <summary>
        /// Fallback for codes with no branch of their own: drops only number 14.
        /// </summary>
        private static void RemoveChannelTwoNine(HashSet<Channel> set)
        {
            RemoveChannel(set, 14);
        }

        /// <summary>
        /// Every region branch removes through this method. A number with no matching entry leaves
        /// the set unchanged.
        /// </summary>
        private static void RemoveChannel(HashSet<Channel> set, uint number)
        {
            // Both conditions must hold. An entry with a matching number but a frequency at or
            // above FloatAt(47) stays, so a number used in more than one list is removed only from
            // its lower-frequency entries. FloatAt(47) is read again for each entry tested.
            set.RemoveWhere(c => c.Frequency < ArrayLoader.FloatAt(47) && c.Number == number);
        }

        #endregion
    }
}
