/*
 * Converts between user-entered channel lists such as "1, 6-11" and sets of channel numbers,
 * keeping only channels found in a fixed table of 2.4 GHz and 5 GHz channels. ParseChannelString
 * splits on commas, sends tokens with a dash to ParseThroughTokens and the rest to
 * ParseNormalTokens, and unions the results. Tokens that ToInt cannot convert are logged and
 * skipped. CreateChannelString goes the other way, collapsing channels it meets one after another
 * in the table into ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Filters.Utilities
{
    
    public static class ChannelParser
    {
       
        /// <summary>
        /// CreateChannelString forms ranges from channels it visits one after another in this set,
        /// so 36 followed by 40 counts as consecutive. 0 is not in the set, which lets 0 serve as
        /// the "no run" marker.
        /// </summary>
        private static readonly HashSet<int> AllChannels = new HashSet<int>
                                                               {
                                                                   1,  2,  3,  4,  5,
                                                                   6,  7,  8,  9, 10,
                                                                   11, 12, 13, 14, 36,
                                                                   40, 44, 48, 48, 52,
                                                                   56, 60, 64, 100,
                                                                   104, 108, 112, 116,
                                                                   120, 124, 128, 132,
                                                                   136, 140, 149, 153,
                                                                   157, 161, 165
                                                               };

        /// <summary>
        /// Example: for {1,2,3,6}, 1 starts a run and 2 and 3 extend it. Channel 4 is missing, so
        /// "1-3, " is written; 6 starts a run that 7 closes as "6, ". Trimming the trailing
        /// separator gives "1-3, 6". Channels not in the table are ignored, and an empty input
        /// gives an empty string.
        /// </summary>
        public static string CreateChannelString(ICollection<int> channels)
        {
            var runStart = 0; // Used to save begin of through sequense
            var runEnd = 0; // Save end of through sequence
            var channelString = string.Empty;
            foreach (var channel in AllChannels)
            {
                if (channels.Contains(channel))
                {
                    if (runStart == 0)
                    {
                        runStart = channel; // We just found begin of through sequence
                    }
                    else
                        runEnd = channel; // Finding end of through sequence
                }
                else
                {
                    if (runStart != 0)
                        {
                            if (runEnd != 0)
                            {
                                channelString += string.Format("{0}-{1}, ", runStart, runEnd); // Through sequence
                            }
                            else
                                channelString += string.Format("{0}, ", runStart); // Normal channel
                        }
                    // Reset for a next search
                    runStart = 0;
                    runEnd = 0;
                }
            }
            // Writes out a run still open when the walk ends, for example when 165 is selected.
            if (runStart != 0)
            {
                if (runEnd != 0)
                {
                    channelString += string.Format("{0}-{1}, ", runStart, runEnd); // Through sequence
                }
                else
                    channelString += string.Format("{0}, ", runStart); // Normal channel
            }
            // Removes the trailing ", " left by the last appended entry.
            return channelString.TrimEnd(' ', ',');
        }

        /// <summary>
        /// Example: "1, 6-8" gives the normal token "1" and the dash token " 6-8", producing {1, 6,
        /// 7, 8}; Convert.ToInt32 accepts the surrounding spaces.
        /// </summary>
        public static HashSet<int> ParseChannelString(string channelString)
        {
            var normalNotation = new List<string>(); // Tokens that don't contain any '-'
            var throughNotation = new List<string>(); // Tokens that contain '-'
            // channelString must not be null; an empty string yields one empty token that fails to parse and
            // is skipped.
            var normalTokens = channelString.Split(',');
            foreach (var token in normalTokens)
            {
                switch (token.Contains('-'))
                {
                    case true:
                        throughNotation.Add(token);
                        break;
                    default:
                        normalNotation.Add(token);
                        continue;
                }
            }
            var result = new HashSet<int>();
            foreach (var channel in ParseNormalTokens(normalNotation))
                    result.Add(channel);
            foreach (var channel in ParseThroughTokens(throughNotation))
                    result.Add(channel);
            return result;
        }

        /// <summary>
        /// Tokens that fail to convert are skipped, as are numbers not in the table, so "3, 15, x"
        /// yields {3}.
        /// </summary>
        static IEnumerable<int> ParseNormalTokens(IEnumerable<string> normalTokens)
        {
            var result = new HashSet<int>();
            int channel;
            foreach (var token in normalTokens)
            {
                try 
                {
                    channel = ToInt(token);
                }
                catch (Exception) 
                {
                    continue;
                }
                if (AllChannels.Contains(channel))
                    result.Add(channel);
            }
            return result;
        }

        /// <summary>
        /// A token must split into exactly two parts, so "1-3-5" is logged and dropped. "5-" and
        /// "-5" split into two parts but are dropped because the empty part fails to convert. Each
        /// value from lo to hi that is in the table is kept: "10-40" gives 10 to 14, 36 and 40, and
        /// lo above hi gives nothing.
        /// </summary>
        static IEnumerable<int> ParseThroughTokens(IEnumerable<string> throughTokens)
        {
            var result = new HashSet<int>();
            foreach (var commaToken in throughTokens)
            {
                var dashTokens = commaToken.Split('-');
                if (dashTokens.Count() != 2)
                {
                    Console.WriteLine("Bad 'through type' arguments");
                    continue;
                }
                int lo, hi;
                try
                {
                    lo = ToInt(dashTokens[0]);
                    hi = ToInt(dashTokens[1]);
                }
                catch (Exception)
                {
                    continue;
                }
                for (var i = lo; i <= hi; ++i)
                    if (AllChannels.Contains(i))
                        result.Add(i);
            }
            return result;
        }

        /// <summary>
        /// Logs which conversion failure occurred and rethrows, leaving callers to skip the token.
        /// </summary>
        static int ToInt(string token)
        {
            try
            {
                return Convert.ToInt32(token);
            }
            catch (FormatException)
            {
                Console.WriteLine("Input String is not a sequence of digits");
                throw;
            }
            catch (OverflowException)
            {
                Console.WriteLine("The number cannot fit into an Int32");
                throw;
            }
        }
    }
}
