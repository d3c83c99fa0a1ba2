using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Interface;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.View
{
    /// <summary>
    /// One row of the wireless network table, built from a single INetworkDataGroup; the display
    /// values are copied from the group when Initialize runs and are not refreshed if the group
    /// changes afterwards.
    /// </summary>
    public partial class WifiTableRow : NotificationObject, IWifiTableRow
    {
        /// <summary>
        /// Not referenced anywhere in this class.
        /// </summary>
        public const int MAX_DATA_POINTS = 20;
        private bool itsGraphFlag;
        private int itsBssidCount;
        private string itsChannelString;
        private string itsEssid;
        private uint itsLowestChannel;
        private Color itsColor;
        private double itsMaxRate;
        private string itsPhyTypeString;
        private string itsRadioMacString;
        private string itsApAliasString;
        private ulong itsRadioMacUlong;
        private string itsSecurityString;
        private string itsSsidString;
        private string itsVendorString;
        private int itsSignal;
        private bool itsConnectedFlag;
        private bool itsStarredNetworkFlag;

        /// <summary>
        /// Set only through Initialize, so a row always has a group once it has been constructed.
        /// </summary>
        private INetworkDataGroup itsNetworkDataGroup;
        /// <summary>
        /// The three step-index fields and the dash style raise no PropertyChanged, so a bound view
        /// does not see changes to them.
        /// </summary>
        private int centerFrequencyMhzStepIndex;
        private DashStyle itsDashStyle;
        private int maxFrequencyMhzStepIndex;
        private int minFrequencyMhzStepIndex;

        /// <summary>
        /// The INetworkDataGroup encapsulated by this WifiTableRow.
        /// </summary>
        public INetworkDataGroup ItsNetworkDataGroup
        {
            get { return itsNetworkDataGroup; }
            private set { itsNetworkDataGroup = value; }
        }

        /// <summary>
        /// is true if we want to graph this element.
        /// </summary>
        public bool ItsGraphFlag
        {
            get { return itsGraphFlag; }
            set
            {
                itsGraphFlag = value;
                RaisePropertyChanged(() => ItsGraphFlag);
            }
        }

        /// <summary>
        /// the number of BSSIDs represented by our underlying NetworkDataSet.
        /// </summary>
        public int ItsBssidCount
        {
            get { return itsBssidCount; }
            set
            {
                itsBssidCount = value;
                RaisePropertyChanged(() => ItsBssidCount);
            }
        }

        /// <summary>
        /// CenterFrequencyMhz StepIndex for this wavelet
        /// </summary>
        public int ItsCenterFrequencyMhzStepIndex
        {
            get { return centerFrequencyMhzStepIndex; }
            set { centerFrequencyMhzStepIndex = value; }
        }

        /// <summary>
        /// the channel string of our group.
        /// </summary>
        public string ItsChannelString
        {
            get { return itsChannelString; }
            set
            {
                itsChannelString = value;
                RaisePropertyChanged(() => ItsChannelString);
            }
        }

        /// <summary>
        /// color of this <see cref="INetworkDataGroup"/>'s wavelet.
        /// </summary>
        public Color ItsColor
        {
            get { return itsColor; }
            set
            {
                itsColor = value;
                RaisePropertyChanged(() => ItsColor);
            }
        }

        /// <summary>
        /// dash style of this row's wavelet.
        /// </summary>
        [System.ComponentModel.Bindable(false)]
        [System.ComponentModel.Browsable(false)]
        public DashStyle ItsDashStyle
        {
            get { return itsDashStyle; }
            set { itsDashStyle = value; }
        }

        /// <summary>
        /// The SSID of the AP.
        /// </summary>
        public string ItsEssid
        {
            get { return itsEssid; }
            set
            {
                itsEssid = value;
                RaisePropertyChanged(() => ItsEssid);
            }
        }

        /// <summary>
        /// List of APs that make up this JNetWifi instane.
        /// </summary>
        public IEnumerable<IAccessPoint> ItsGroupApList
        {
            get
            {
                // Gives the group's live member collection, not a snapshot, so it can differ from
                // ItsBssidCount and the other values copied in Initialize.
                return this.ItsNetworkDataGroup.ItsMembers;
            }
        }

        /// <summary>
        /// channel of our lowest freq AP.
        /// </summary>
        public uint ItsLowestChannel
        {
            get { return itsLowestChannel; }
            set
            {
                itsLowestChannel = value;
                RaisePropertyChanged(() => ItsLowestChannel);
            }
        }

        /// <summary>
        /// MaxFrequencyMhz StepIndex for this wavelet
        /// </summary>
        public int ItsMaxFrequencyMhzStepIndex
        {
            get { return maxFrequencyMhzStepIndex; }
            set { maxFrequencyMhzStepIndex = value; }
        }

        /// <summary>
        /// the maximum rate of our APs.
        /// </summary>
        public double ItsMaxRate
        {
            get { return itsMaxRate; }
            set
            {
                itsMaxRate = value;
                RaisePropertyChanged(() => ItsMaxRate);
            }
        }

        /// <summary>
        /// MinFrequencyMhz StepIndex for this wavelet
        /// </summary>
        public int ItsMinFrequencyMhzStepIndex
        {
            get { return minFrequencyMhzStepIndex; }
            set { minFrequencyMhzStepIndex = value; }
        }

        /// <summary>
        /// String representation of the combined (often different) PHY Types of the 
        /// various Access Points that make up this JNetWifi instance.
        /// </summary>
        public string ItsPhyTypeString
        {
            get { return itsPhyTypeString; }
            set
            {
                itsPhyTypeString = value;
                RaisePropertyChanged(() => ItsPhyTypeString);
            }
        }

        /// <summary>
        /// string representation of the mac address of our AP.
        /// </summary>
        public string ItsRadioMacString
        {
            get { return itsRadioMacString; }
            set
            {
                itsRadioMacString = value;
                RaisePropertyChanged(() => ItsRadioMacString);
            }
        }

        /// <summary>
        /// string representation of the Alias of our radio mac address.
        /// </summary>
        public string ItsApAliasString
        {
            get { return itsApAliasString; }
            set
            {
                itsApAliasString = value;
                RaisePropertyChanged(() => ItsApAliasString);
            }
        }

        /// <summary>
        /// the mac address of our AP.
        /// </summary>
        public ulong ItsRadioMacUlong
        {
            get { return itsRadioMacUlong; }
            set
            {
                itsRadioMacUlong = value;
                RaisePropertyChanged(() => ItsRadioMacUlong);
            }
        }

        /// <summary>
        /// string representation of the security modes of this element's access points.
        /// </summary>
        public string ItsSecurityString
        {
            get { return itsSecurityString; }
            set
            {
                itsSecurityString = value;
                RaisePropertyChanged(() => ItsSecurityString);
            }
        }

        /// <summary>
        /// The string representation of the SSIDs of this group's APs.
        /// </summary>
        public string ItsSsidString
        {
            get { return itsSsidString; }
            set
            {
                itsSsidString = value;
                RaisePropertyChanged(() => ItsSsidString);
            }
        }

        public string ItsVendorString
        {
            get { return itsVendorString; }
            set
            {
                itsVendorString = value;
                RaisePropertyChanged(() => ItsVendorString);
            }
        }

        /// <summary>
        /// integer representation of signal.
        /// </summary>
        public int ItsSignal
        {
            get { return itsSignal; }
            set
            {
                itsSignal = value;
                RaisePropertyChanged(() => ItsSignal);
            }
        }

        /// <summary>
        /// is true if we're connected to our network.
        /// </summary>
        public bool ItsConnectedFlag
        {
            get { return itsConnectedFlag; }
            set
            {
                itsConnectedFlag = value;
                RaisePropertyChanged(() => ItsConnectedFlag);
            }
        }

        /// <summary>
        /// is true if our network is starred.
        /// </summary>
        public bool ItsStarredNetworkFlag
        {
            get { return itsStarredNetworkFlag; }
            set
            {
                itsStarredNetworkFlag = value;
                RaisePropertyChanged(() => ItsStarredNetworkFlag);
            }
        }

        /// <summary>
        /// WifiTableRow constructor. 
        /// </summary>
        public WifiTableRow(INetworkDataGroup grp)
        {
            Initialize(grp);
        }

        /// <summary>
        /// Fills this row from the given group.
        /// </summary>
        public void Initialize(INetworkDataGroup grp)
        {
            // The group has to be stored first, because MaxRate, RadioMacString, ApAliasString,
            // RadioMacLong and PhyTypeString all read it through ItsNetworkDataGroup rather than
            // through grp.
            ItsNetworkDataGroup = grp;
            ItsBssidCount = grp.ItsMembers.Count;
            ItsChannelString = grp.ItsChannelString;
            // A group with no members gets an empty ESSID instead of an exception from First().
            ItsEssid = grp.ItsMembers.Count >= 1 ? grp.ItsMembers.First().ItsSsid : string.Empty;

            // When the group is empty the loop never runs and ItsLowestChannel stays at
            // uint.MaxValue, so that value means "no members" and does not stand for a channel.
            // For example, members on channels 11, 1 and 6 give 1.
            uint lowestChannel = uint.MaxValue;
            for (int i = 0; i < grp.ItsMembers.Count; i++)
            {
                // ElementAt on a collection that has no index can walk from the start on every
                // pass, so this loop may cost O(n²) for large groups.
                lowestChannel = Math.Min(lowestChannel, grp.ItsMembers.ElementAt(i).ItsChannelNumber);
            }
            ItsLowestChannel = lowestChannel;

            // Each of these assignments raises PropertyChanged, so a re-Initialize sends one
            // notification for every property.
            ItsMaxRate = MaxRate();
            ItsPhyTypeString = PhyTypeString();
            ItsRadioMacString = RadioMacString();
            ItsApAliasString = ApAliasString();
            ItsRadioMacUlong = RadioMacLong();
            // A null security list gives an empty string instead of throwing. Entries are joined
            // in list order, for example "WPA2 WPA3".
            ItsSecurityString = string.Join(Strings.SPACE_STRING,
                                        grp.ItsSecurityList == null
                                            ? new List<string>()
                                            : grp.ItsSecurityList.ToList());
            ItsSsidString = grp.ItsMembersSsids;
            ItsVendorString = grp.ItsVendorString;
            // The cast drops any fractional part; a signal of -67.8 becomes -67.
            ItsSignal = (int)grp.ItsSignal;
        }

        /// <summary>
        /// gets the max rate of this ap.
        /// </summary>
        private double MaxRate()
        {
            // Starting at 0 means an empty group, or one whose rates are all negative, reports 0.
            double theMaxGroupRate = 0;
            // Hunt for the highest rate.
            for (int i = 0; i < this.ItsNetworkDataGroup.ItsMembers.Count; i++)
            {
                theMaxGroupRate = Math.Max(theMaxGroupRate, this.ItsNetworkDataGroup.ItsMembers.ElementAt(i).ItsMaxDataRate);
            }
            return theMaxGroupRate;
        }

        /// <summary>
        /// Returns the MAC string of the first AP: the plain one for a single AP, the radio one for multiple APs.
        /// </summary>
        private string RadioMacString()
        {
            string macAddress = String.Empty;
            int itsMembersCount = this.ItsNetworkDataGroup.ItsMembers.Count;
            // The loop runs at most once. It either breaks on the first member or, if that member
            // is null, checks the same First() again, so it never moves on to later members. An
            // empty group returns an empty string.
            for (int index = 0; index < itsMembersCount; index++)
            {
                IAccessPoint firstAp = this.ItsNetworkDataGroup.ItsMembers.First();
                if (firstAp != null)
                {
                    // A single AP shows its own BSSID, while a group of several shows the first
                    // member's radio value, so the group appears under one hardware address.
                    macAddress = this.ItsNetworkDataGroup.ItsMembers.Count == 1
                        ? firstAp.ItsBssid.ItsStringValue
                        : firstAp.ItsBssid.ItsRadioStringValue;

                    break;
                }
            }
            return macAddress;
        }



        private string ApAliasString()
        {
            var members = this.ItsNetworkDataGroup.ItsMembers;
            // Duplicates are removed before blank aliases are filtered out, and a null alias is
            // dropped by IsNullOrWhiteSpace. The sorting is culture-sensitive.
            var names = members.Select(a => a.FetchAlias()).Distinct().Where(a => !String.IsNullOrWhiteSpace(a)).ToList();
            names.Sort(string.Compare);
            // Gives an empty string when no member has a non-blank alias.
            return String.Join(Strings.COMMA_SEPARATOR_STRING, names);
        }

        /// <summary>
        /// Same first-member rule as RadioMacString, but it always uses the radio value even for a
        /// single AP. An empty group returns 0.
        /// </summary>
        private ulong RadioMacLong()
        {
            ulong returnULong = 0;
            int itsMembersCount = this.ItsNetworkDataGroup.ItsMembers.Count;
            for (int index = 0; index < itsMembersCount; index++)
            {
                IAccessPoint firstAp = this.ItsNetworkDataGroup.ItsMembers.First();
                if (firstAp != null)
                {
                    returnULong = firstAp.ItsBssid.ItsUlongRadioValue;
                    break;
                }
            }
            return returnULong;
        }

        /// <summary>
        /// Two rows are equal when every member of this row's group is also in the other row's group.
        /// </summary>
        public bool Equals(WifiTableRow obj)
        {
            // if the group has the same items then it's equal
            return this.ItsNetworkDataGroup.ItsMembers.All(a => obj.ItsNetworkDataGroup.ItsMembers.Contains(a));
        }

        /// <summary>
        /// Same as Equals
        /// </summary>
        public override bool Equals(object obj)
        {
            // Rows are compared by group membership, not by reference, and only against objects
            // whose runtime type is exactly WifiTableRow.
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != this.GetType())
                return false;
            // The typed Equals checks only that this row's members are a subset of the other
            // row's, so a.Equals(b) can be true while b.Equals(a) is false. A row with an empty
            // group equals any other row.
            return this.Equals((WifiTableRow)obj);
        }

        public override int GetHashCode()
        {
            // The constant hash keeps equal rows in the same bucket, which the subset-based Equals
            // needs, but it makes every hashed lookup linear.
            return 0;
        }

        /// <summary>
        /// Returns the PHY types string of our group.
        /// </summary>
        private string PhyTypeString()
        {
            return ItsNetworkDataGroup.ItsPhyTypesString;
        }
    }

}
