using System;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Serializable so preset lists can be persisted; renaming fields breaks data already stored.
    /// </summary>
    [Serializable]
    public class PresetConfig
    {
        private string _name;
        private float _startFreqMhz;
        private float _stopFreqMhz;
        private float _bwResKhz;
        private float _channelSpaceKhz;
        private int _numReads;

        /// <summary>
        /// Note the order: channel spacing comes before filter bandwidth, unlike the field order.
        /// </summary>
        public PresetConfig(string name, float minFreqMhz, float maxFreqMhz,
            float channelSpaceKhz, float filterBandwidthKhz, int numReads)
        {
            _name = name;
            _startFreqMhz = minFreqMhz;
            _stopFreqMhz = maxFreqMhz;
            _bwResKhz = filterBandwidthKhz;
            _channelSpaceKhz = channelSpaceKhz;
            _numReads = numReads;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public float StartFrequencyMhz
        {
            get { return _startFreqMhz; }
            set { _startFreqMhz = value; }
        }

        public float StopFrequencyMhz
        {
            get { return _stopFreqMhz; }
            set { _stopFreqMhz = value; }
        }

        public float FilterBandwidthKhz
        {
            get { return _bwResKhz; }
            set { _bwResKhz = value; }
        }

        public float ChannelSpaceKhz
        {
            get { return _channelSpaceKhz; }
            set { _channelSpaceKhz = value; }
        }

        public int NumReads
        {
            get { return _numReads; }
            set { _numReads = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
