using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Capture.Backend.Models
{
    /// <summary>
    /// Picks the next channel to listen on: it repeatedly sweeps the high priority list and then
    /// takes one normal channel, and counts completed sweep cycles.
    /// </summary>
    public class AdapterCaptureConfiguration
    {
        // the number of full high priority sweeps to make before taking one normal priority channel
        static readonly int HighPriorityCycleLimit = EmbeddedData.GetInt(18);

        // the normal priority channels to use when channel hopping
        List<Channel> ItsChannelList { get; set; }

        // the high priority channels to use when channel hopping
        List<Channel> ItsHighPriorityChannelList { get; set; }

        // keep track of this channelList's current index for next channel purposes
        int ItsChannelSweepIndex { get; set; }

        // keep track of this channelList's high priority current index for next channel purposes
        int ItsHighPriorityChannelSweepIndex { get; set; }

        // the number of channels available for this adpater configuration
        int ItsChannelCount { get; set; }

        // the number of full high priority sweeps made since the last normal priority channel
        int ItsHighPriorityCycleCount { get; set; }

        // Boolean flag to mark if this adapter has a high priority channel list or not
        bool ItsHighPriorityFlag { get; set; }

        // Boolean flag to mark if this adapter has normal priority channels to sweep or not
        bool ItsNormalPriorityFlag { get; set; }

        // the current channel to search
        public Channel ItsChannel { get; private set; }

        // flag for whether or not this adapter is capable of supporting this configuration
        public bool ItsChannelAvailableFlag
        {
            // An empty channel list means the adapter cannot serve this configuration.
            get { return ItsChannelCount > 0; }
        }

        // flag for whether or not this configuration is for a channel hopping adapter
        public bool ItsChannelHoppingFlag { get; private set; }

        // current num of times we've swept the channels for this configuration
        public int ItsScanCycleCount { get; private set; }

        // Channel Sweep TYPE
        public ChannelSweepState ItsChannelSweepState { get; set; }

        /// <summary>
        /// Block chaining c'tor to set flags
        /// </summary>
        /// <param name="channelList"></param>
        /// <param name="channelSweepState"></param>
        /// <param name="highPriorityChannelList"></param>
        public AdapterCaptureConfiguration(List<Channel> channelList, ChannelSweepState channelSweepState, List<Channel> highPriorityChannelList = null)
        {
            // Hopping needs at least two channels; a single channel locks instead.
            this.ItsChannelCount = channelList.Count; ItsChannelHoppingFlag = (ItsChannelCount > 1);
            ItsHighPriorityCycleCount = 0; ItsChannelSweepIndex = 0; ItsHighPriorityChannelSweepIndex = 0;
            ItsScanCycleCount = 0;
            // A zero count forces hopping and a count of one forces locking, whatever state the
            // caller asked for.
            ItsChannelSweepState = this.ItsChannelCount == 0 ?
                ChannelSweepState.Channel_Hopping:
                this.ItsChannelCount == 1 ? 
                ChannelSweepState.Channel_Locking: channelSweepState;
            // Must run after the count is taken, because Except can shrink the normal list below
            // the original count.
            ConfigureChannelListAndHighPriorityFlag(channelList, highPriorityChannelList);
        }

        /// <summary>
        /// Binds channel lists and sets state relative to proper channel sweeping values
        /// </summary>
        /// <param name="masterChannelList"></param>
        /// <param name="highPriorityChannelList"></param>
        void ConfigureChannelListAndHighPriorityFlag(List<Channel> masterChannelList, List<Channel> highPriorityChannelList)
        {
            // handle the channel lists
            if (highPriorityChannelList != null && highPriorityChannelList.Count > 0)
            {
                ItsHighPriorityChannelList = highPriorityChannelList;
                // Drops the high priority channels from the normal list, so none of them is
                // visited twice in one cycle.
                ItsChannelList = masterChannelList.Except(ItsHighPriorityChannelList).ToList();
            }
            else ItsChannelList = masterChannelList;   // normal mode (low priority)
            // Shuffles the normal list in place, which reorders the caller's list when there is no
            // high priority list.
            ChannelShuffler.Shuffle(ItsChannelList);
            // handle the channel hopping bools
            ItsHighPriorityFlag = ((ItsHighPriorityChannelList == null) ? false : ItsHighPriorityChannelList.Count > 0);
            ItsNormalPriorityFlag = ((ItsChannelList == null) ? false : ItsChannelList.Count > 0);
        }

        /// <summary>
        /// retrieves the next channel to search based on sweep mode and number of channels
        /// </summary>
        /// <returns></returns>
        public Channel GetNextChannel()
        {
            // With limit 2 and high list {A,B}: A B A B, then one normal channel, then the high
            // sweeps start again.
            if (ItsHighPriorityFlag && ItsHighPriorityCycleCount < HighPriorityCycleLimit)
            {
                // high priority mode
                ItsChannel = ItsHighPriorityChannelList[ItsHighPriorityChannelSweepIndex];
                ItsHighPriorityChannelSweepIndex++;
                // Wraps to zero after the last entry, and that wrap marks a completed high
                // priority sweep.
                ItsHighPriorityChannelSweepIndex %= ItsHighPriorityChannelList.Count;
                if (ItsHighPriorityChannelSweepIndex == 0)
                    ItsHighPriorityCycleCount++;   // we finished a high priority sweep
                // With no normal channels, each high sweep counts as a scan cycle, and the counter
                // is reset here because the normal branch is never reached.
                if (!ItsNormalPriorityFlag)
                {
                    if (ItsHighPriorityChannelSweepIndex == 0)
                        ItsScanCycleCount++;   // we did a cycle
                    if (ItsHighPriorityCycleCount == HighPriorityCycleLimit)
                        ItsHighPriorityCycleCount = 0;
                }
                return ItsChannel;
            }

            // normal mode
            if (ItsNormalPriorityFlag)
            {
                ItsChannel = ItsChannelList[ItsChannelSweepIndex];
                ItsChannelSweepIndex++;
                ItsChannelSweepIndex %= ItsChannelList.Count;
                // One normal channel taken: the high priority sweeps start again.
                ItsHighPriorityCycleCount = 0;
            }
            // When the normal list is empty, the index stays zero, so every call counts a cycle
            // and returns the last channel, null at first.
            if (ItsChannelSweepIndex == 0)
            {
                ItsScanCycleCount++;   // we did a cycle
            }
            return ItsChannel;
        }
    }
}
