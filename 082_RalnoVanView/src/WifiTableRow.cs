/*
 * Wraps one network's latest IWifiData as a table row and keeps every reading given to it as a
 * history. The constructor seeds that history, takes a sequence number from a shared counter, and
 * picks a line dash style from the privacy string. Setting ItsCurrentWifiData appends the reading
 * and flags the row as recently updated, and most display properties read through to that current
 * reading. Spark exposes the newest readings' RSSI values for a small chart. Equality and hashing
 * use only the current reading's MAC address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using RalnoVan.Wifi;
using RalnoVan.Wifi.IeParser;

namespace RalnoVan.View
{
    public class WifiTableRow
    {
        /// <summary>
        /// Cap on how many recent readings Spark returns; the history itself keeps every reading.
        /// </summary>
        public const int MaxDataPoints = 20;

        /// <summary>
        /// Shared by all rows and incremented once per construction. Each row copies the value it
        /// sees into Index, so the first row gets 0.
        /// </summary>
        private static int s_count;

        private readonly int _myCount;
        private IWifiData _myCurrentWifiData;
        private string _myName;
        private bool _myGraph;
        private int _myCenterFrequencyMhzStepIndex;
        private Color _myColor;
        private DashStyle _myDashStyle;
        private int _myMaxFrequencyMhzStepIndex;
        private int _myMinFrequencyMhzStepIndex;
        /// <summary>
        /// Every reading given to the row, oldest first. The constructor seeds it with the first
        /// reading, and each ItsCurrentWifiData set appends another.
        /// </summary>
        public readonly List<IWifiData> ItsNetworkDataList;
        private bool _myRecentlyUpdated;
        private bool _stale;
        private string _myVendor;

        public WifiTableRow( IWifiData itsCurrentWifiData )
        {
            _myCurrentWifiData = itsCurrentWifiData;
            _myCount = s_count++;

            ItsNetworkDataList = new List<IWifiData>{ _myCurrentWifiData };

            // The privacy string must be non-null. Only exact, case-sensitive "Open" and
            // "Encrypted" get dotted and dashed lines; anything else is solid.
            if ( _myCurrentWifiData.ItsPrivacyString.Equals("Open") )
            {
                ItsDashStyle = DashStyle.Dot;
            }
            else if ( _myCurrentWifiData.ItsPrivacyString.Equals(  "Encrypted") )
            {
                ItsDashStyle = DashStyle.Dash;
            }
            else
            {
                ItsDashStyle = DashStyle.Solid;
            }
        }

        [DisplayName("Age")]
        [Browsable( false )]
        public int Age
        {
            // Whole seconds since the current reading's timestamp, truncated, so 90.7 seconds
            // reports 90.
            get
            {
                var diff = DateTime.Now.Subtract( Timestamp );
                return (int) diff.TotalSeconds;
            }
        }

        [DisplayName("Alias")]
        [Browsable(false)]
        public String Alias
        {
            get { return _myName; }
            set { _myName = value; }
        }

        [Browsable(false)]
        [Bindable(false)]
        public uint Channel
        {
            get
            {
                return _myCurrentWifiData.ItsChannel;
            }
        }

        [DisplayName("ChannelString")]
        public string ChannelString
        {
            // A 40 MHz type N network lists the primary channel, then the secondary four channels
            // below or above it: channel 6 gives "6,2" or "6,10". Anything else, including type N
            // without settings, shows the single channel.
            get
            {
                var ret = new StringBuilder();
                if (IsTypeN && TypeNSettings != null && TypeNSettings.Is40Mhz)
                {
                    if (TypeNSettings.SecondaryChannelLower)
                    {
                        ret.Append(Channel + ",");
                        ret.Append(Channel - 4);

                    }
                    else
                    {
                        ret.Append(Channel + ",");
                        ret.Append(Channel + 4);
                    }
                }
                else
                {
                    ret.Append(Channel.ToString());
                }
                return ret.ToString();
            }
        }

        [DisplayName("Graph")]
        public bool Graph
        {
            get
            {
                return _myGraph;
            }
            set
            {
                _myGraph = value;
            }
        }

        [Browsable( false )]
        [DisplayName( "HackedSpark" )]
        public int HackedSpark
        {
            get
            {
                // Newest RSSI; -100 appears only if the list has been emptied, since the
                // constructor adds one entry.
                if (ItsNetworkDataList.Count > 0)
                {
                    return ItsNetworkDataList[ItsNetworkDataList.Count - 1].ItsRssi;
                }
                return -100;
            }
        }

        [Bindable(false)]
        [Browsable(false)]
        public int Index
        {
            get { return _myCount; }
        }

        [Browsable(false)]
        [Bindable(false)]
        public bool IsTypeN
        {
            get { return _myCurrentWifiData.IsTypeN; }
        }

        public int ItsCenterFrequencyMhzStepIndex
        {
            get
            {
                return _myCenterFrequencyMhzStepIndex;
            }
            set
            {
                _myCenterFrequencyMhzStepIndex = value;
            }
        }

        [Bindable(false)]
        [Browsable(false)]
        public Color ItsColor
        {
            get
            {
                return _myColor;
            }
            set
            {
                _myColor = value;
            }
        }

        [Bindable(false)]
        [Browsable(false)]
        public IWifiData ItsCurrentWifiData
        {
            get
            {
                return _myCurrentWifiData;
            }
            set
            {
                // Rejects null, then appends the reading to the history and flags the row. Setting
                // the same object twice adds it twice. A reading with a different MAC changes the
                // row's equality and hash.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                _myCurrentWifiData = value;

                AddAndUpdateDataList();
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public DashStyle ItsDashStyle
        {
            get
            {
                return _myDashStyle;
            }
            // Only the constructor sets this, from the privacy string.
            private set
            {
                _myDashStyle = value;
            }
        }

        public int ItsMaxFrequencyMhzStepIndex
        {
            get
            {
                return _myMaxFrequencyMhzStepIndex;
            }
            set
            {
                _myMaxFrequencyMhzStepIndex = value;
            }
        }

        public int ItsMinFrequencyMhzStepIndex
        {
            get
            {
                return _myMinFrequencyMhzStepIndex;
            }
            set
            {
                _myMinFrequencyMhzStepIndex = value;
            }
        }

        public string ItsSsid
        {
            get
            {
                return _myCurrentWifiData.ItsSsid;
            }
        }

        [DisplayName("MAC Address")]
        public MacAddress MacAddress
        {
            get
            {
                return _myCurrentWifiData.ItsMacAddress;
            }
        }

        [DisplayName("Max Rate")]
        public double MaxRate
        {
            get { return _myCurrentWifiData.ItsMaxRate; }
        }

        [DisplayName("Mode")]
        public string Mode
        {
            get
            {
                return _myCurrentWifiData.ItsMode;
            }
        }

        [DisplayName("NetworkType")]
        public string NetworkType
        {
            get
            {
                return _myCurrentWifiData.ItsNetworkType;
            }
        }

        [DisplayName("Privacy")]
        public string Privacy
        {
            get
            {
                return _myCurrentWifiData.ItsPrivacyString;
            }
        }

        [Bindable(false)]
        [Browsable(false)]
        public Boolean RecentlyUpdated
        {
            get { return _myRecentlyUpdated; }
            set { _myRecentlyUpdated = value; }
        }

        [Browsable(false)]
        [DisplayName("RSSI")]
        public int Rssi
        {
            get { return _myCurrentWifiData.ItsRssi; }
        }

        [Browsable(false)]
        [DisplayName("Signal Quality")]
        public uint SignalQuality
        {
            get { return _myCurrentWifiData.ItsSignalQuality; }
        }

        [DisplayName("Spark")]
        public int[] Spark
        {
            get
            {
                // Takes the newest min(20, count) readings, oldest first. Example: 25 readings
                // give list indexes 5 through 24.
                int size = MaxDataPoints < ItsNetworkDataList.Count ? MaxDataPoints : ItsNetworkDataList.Count;

                var intArray = new int[size];

                for (var i = 0; i < intArray.Length; i++)
                {
                    intArray[i] = ItsNetworkDataList[ItsNetworkDataList.Count - size + i].ItsRssi;
                }
                return intArray;
            }
        }

        [Bindable(false)]
        [Browsable(false)]
        public Boolean Stale
        {
            get { return _stale; }
            set { _stale = value; }
        }

        [DisplayName("Supported Rates")]
        public string SupportedRates
        {
            get { return _myCurrentWifiData.ItsSupportedRates; }
        }

        [DisplayName("Time")]
        public DateTime Timestamp
        {
            get
            {
                return _myCurrentWifiData.ItsTimestamp;
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public TypeNSettings TypeNSettings
        {
            get { return _myCurrentWifiData.ItsTypeNSettings; }
        }

        [DisplayName("Vendor")]
        public String Vendor
        {
            get { return _myVendor; }
            set { _myVendor = value; }
        }

        /// <summary>
        /// Rows match on the MAC address of their current readings only, whatever their other
        /// fields.
        /// </summary>
        public override bool Equals( object obj )
        {
            var wtr = obj as WifiTableRow;

            if (wtr == null)
                return false;

            return wtr.ItsCurrentWifiData.ItsMacAddress.Equals( ItsCurrentWifiData.ItsMacAddress );
        }

        /// <summary>
        /// Hashes the same MAC that Equals compares, so equal rows hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ItsCurrentWifiData.ItsMacAddress.GetHashCode();
        }

        private void AddAndUpdateDataList()
        {
            ItsNetworkDataList.Add(_myCurrentWifiData);
            // The flag stays set until something assigns RecentlyUpdated false.
            RecentlyUpdated = true;
        }
    }
}
