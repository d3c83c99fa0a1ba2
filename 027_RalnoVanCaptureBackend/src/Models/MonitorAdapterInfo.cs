/*
 * Holds an adapter's device index, its name (passed to the base class), whether it supports 5 GHz,
 * and the channel numbers it can use in each band. Callers either pass the channel lists in, or
 * use the short constructor, which sets 5 GHz support and builds a fixed default list for each
 * band.
 */
using RalnoVan.WiFi.Core.Models;
using System.Collections.Generic;

namespace RalnoVan.Capture.Backend.Models
{
    public class MonitorAdapterInfo : BaseAdapterInfo
    {
        private int _ItsDeviceIndex;
        public int ItsDeviceIndex { get => _ItsDeviceIndex; set => _ItsDeviceIndex = value; }
        private bool _ItsSupportFiveGHzFlag;
        public bool ItsSupportFiveGHzFlag { get => _ItsSupportFiveGHzFlag; set => _ItsSupportFiveGHzFlag = value; }
        private List<uint> _ItsTwoFourGhzChannels;
        public List<uint> ItsTwoFourGhzChannels { get => _ItsTwoFourGhzChannels; set => _ItsTwoFourGhzChannels = value; }
        private List<uint> _ItsFiveGhzChannels;
        public List<uint> ItsFiveGhzChannels { get => _ItsFiveGhzChannels; set => _ItsFiveGhzChannels = value; }

        /// <summary>
        /// The lists are stored as passed, not copied, and fiveGHzChannels defaults to null, so
        /// ItsFiveGhzChannels stays null unless it is supplied.
        /// </summary>
        public MonitorAdapterInfo(int index, string name, bool supportsFiveGHzFlag, List<uint> twoFourGHzChannels, List<uint> fiveGHzChannels = null) : base(name)
        {
            ItsDeviceIndex = index;
            ItsSupportFiveGHzFlag = supportsFiveGHzFlag;
            ItsTwoFourGhzChannels = twoFourGHzChannels;
            ItsFiveGhzChannels = fiveGHzChannels;
        }

        public MonitorAdapterInfo(int index, string name) : base(name)
        {
            ItsDeviceIndex = index;
            this.ItsSupportFiveGHzFlag = true;
            ItsChannelListRefresh();
        }

        /// <summary>
        /// Builds 2.4 GHz channels 1 to 13 and 25 channels at 5 GHz: 36 to 64 and 100 to 144 in
        /// steps of 4, then 149, 153, 157, 161 and 165 from the (i - 1) % 4 test.
        /// </summary>
        private void ItsChannelListRefresh()
        {
            var its24Channels = new List<uint>();
            for (uint i = 1; i < 14; i++)
            {
                its24Channels.Add(i);
            }
            ItsTwoFourGhzChannels = its24Channels;
            var its50Channels = new List<uint>();
            for (uint i = 36; i < 65; i++)
            {
                if (i % 4 == 0) its50Channels.Add(i);
            }
            for (uint i = 100; i < 145; i++)
            {
                if (i % 4 == 0) its50Channels.Add(i);
            }
            for (uint i = 149; i < 166; i++)
            {
                if ((i - 1) % 4 == 0) its50Channels.Add(i);
            }
            ItsFiveGhzChannels = its50Channels;
        }
    }
}
