/*
 * Groups BSSIDs judged to come from one physical radio, keyed by MAC value in a concurrent
 * dictionary. The constructor seeds the group from one BSSID, copying its PHY type, channel, MCS
 * index and stream count as fixed traits. TryAddBssid admits later BSSIDs only if IsSameRadio
 * accepts them, using a MAC mask that isRadioCandidate records when the second BSSID is tested.
 * Max RSSI and airtime are recomputed only by UpdateRadio, not by adding or removing members.
 */
using RalnoVan.WiFi;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class ApRadioDetails : IApRadioDetails
    {
        private string _broadcastName;
        private string _alias;
        private readonly ConcurrentDictionary<ulong, IBssidDetails> _bssidCollection = null;
        private readonly PhyTypeInfo _phyTypeInfo;
        private readonly ChannelInfo _channelInfo = null;
        private string _taxonomySignature = null;
        /// <summary>
        /// Mask of the MAC groups shared by the first two BSSIDs tested. It stays zero until
        /// isRadioCandidate sees a candidate while the collection holds one entry.
        /// </summary>
        private ulong _uniqueIdentifier = 0;
        private int _hash = 0;
        private DateTime _firstSeenDateTime;
        private readonly uint? _maxMcsIndex = null;
        private readonly uint? _spacialStreamCount = null;
        private int? _maxRssi = null;
        private double _airTimePercentage = 0.0;

        public DateTime ItsFirstSeenDateTime { get => _firstSeenDateTime; }
        public ConcurrentDictionary<ulong, IBssidDetails> ItsBssidCollection { get => _bssidCollection; }
        public PhyTypeInfo ItsPhyTypeInfo { get => _phyTypeInfo; }
        public ChannelInfo ItsChannelInfo { get => _channelInfo; }
        public uint? ItsMaxMcsIndex { get => _maxMcsIndex; }
        public uint? ItsSpacialStreamCount { get => _spacialStreamCount; }

        public int? ItsMaxRssi { get => _maxRssi; private set => _maxRssi = value; }
        public double ItsAirTimePercentage { get => _airTimePercentage; private set => _airTimePercentage = value; }

        public string ItsBroadcastName { get => _broadcastName; private set => _broadcastName = value; }
        public string ItsAlias { get => _alias; private set => _alias = value; }
        /// <summary>
        /// Prefers a non-empty alias, then the broadcast name, else an empty string, so it never
        /// returns null.
        /// </summary>
        public string ItsName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.ItsAlias))
                {
                    return this.ItsAlias;
                }
                else if (!string.IsNullOrEmpty(this._broadcastName))
                {
                    return this._broadcastName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string ItsTaxonomySignature { get => _taxonomySignature; set => _taxonomySignature = value; }

        public ApRadioDetails(IBssidDetails bssid)
        {
            this._bssidCollection = new ConcurrentDictionary<ulong, IBssidDetails>();
            // The dictionary is new, so this add succeeds and the readonly traits below come from
            // the seed BSSID. The seed's RSSI becomes the starting max.
            if (this._bssidCollection.TryAdd(bssid.ItsMacAddress.ItsValue, bssid) == true)
            {
                bssid.SetParentRadio(this);
                this._phyTypeInfo = bssid.ItsPhyType;
                this._channelInfo = bssid.ItsChannel;
                this._firstSeenDateTime = bssid.ItsMessageTimeStamp;
                this.ItsMaxRssi = bssid.ItsRssi;
                this._maxMcsIndex = bssid.ItsMaxMcsIndex;
                this._spacialStreamCount = bssid.ItsSpatialStreamCount;
                this.ItsTaxonomySignature = bssid.ItsTaxonomySignature;
                this.ItsAlias = bssid.ItsAlias;
                this.ItsBroadcastName = bssid.ItsBroadcastName;
            }
        } // ApRadioDetails

        /// <summary>
        /// A BSSID matches when both RSSIs are present, band and channel number agree, the MAC
        /// passes isRadioCandidate, the RSSIs differ by at most ConstantDecoder.bxl(8), and MCS
        /// index and stream count are equal (two nulls count as equal). Taxonomy signatures reject
        /// only when both are non-empty and differ.
        /// </summary>
        public bool IsSameRadio(IBssidDetails bssid)
        {
            if (!this.ItsMaxRssi.HasValue)
            {
                return false;
            }
            else if (!bssid.ItsRssi.HasValue)
            {
                return false;
            }
            else if (this.ItsChannelInfo.ItsOperatingFrequencyBand != bssid.ItsChannel.ItsOperatingFrequencyBand)
            {
                return false;
            }
            else if (this.ItsChannelInfo.ItsNumber != bssid.ItsChannel.ItsNumber)
            {
                return false;
            }
            else if (!isRadioCandidate(bssid))
            {
                return false;
            }
            else if (Math.Abs(this.ItsMaxRssi.Value - bssid.ItsRssi.Value) > ConstantDecoder.bxl(8))
            {
                return false;
            }
            else if (this.ItsMaxMcsIndex != bssid.ItsMaxMcsIndex)
            {
                return false;
            }
            else if (this.ItsSpacialStreamCount != bssid.ItsSpatialStreamCount)
            {
                return false;
            }
            else
            {
                if (string.IsNullOrEmpty(this.ItsTaxonomySignature))
                {
                    return true;
                }
                else if (string.IsNullOrEmpty(bssid.ItsTaxonomySignature))
                {
                    return true;
                }
                else if (this.ItsTaxonomySignature != bssid.ItsTaxonomySignature)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// With exactly one stored BSSID, a candidate needs at least ConstantDecoder.bxl(13)
        /// agreeing MAC groups, and its test fixes the mask. With more stored BSSIDs, it must equal
        /// the first enumerated entry on every masked bit. ConcurrentDictionary enumeration order
        /// is not insertion order.
        /// </summary>
        private bool isRadioCandidate(IBssidDetails bssid)
        {
            int count = _bssidCollection.Count;
            var first = _bssidCollection.FirstOrDefault();
            IBssidDetails firstRadio = first.Value;
            if (count == 1)
            {
                if (MatchingBitCount(firstRadio.ItsMacAddress, bssid.ItsMacAddress) < ConstantDecoder.bxl(13))
                {
                    return false;
                }
                _uniqueIdentifier = BandApMask(firstRadio.ItsMacAddress, bssid.ItsMacAddress);
                return true;
            }
            return (firstRadio.ItsMacAddress.ItsValue & _uniqueIdentifier) == (bssid.ItsMacAddress.ItsValue & _uniqueIdentifier);

        }

        /// <summary>
        /// A BSSID already present still goes through IsSameRadio first, which may write the mask.
        /// The earliest timestamp, and the alias when the radio has none, are taken before TryAdd,
        /// whose result decides the return. Only a successful add sets the parent.
        /// </summary>
        public bool TryAddBssid(IBssidDetails bssid)
        {
            if (!IsSameRadio(bssid))
            {
                return false;
            }

            if (_bssidCollection.ContainsKey(bssid.ItsMacAddress.ItsValue))
            {
                return false;
            }

            if (this._firstSeenDateTime == DateTime.MinValue ||
                bssid.ItsMessageTimeStamp < this._firstSeenDateTime)
            {
                this._firstSeenDateTime = bssid.ItsMessageTimeStamp;
            }
            if (string.IsNullOrEmpty(this.ItsAlias))
            {
                this.ItsAlias = bssid.ItsAlias;
            }

            bool added = this._bssidCollection.TryAdd(bssid.ItsMacAddress.ItsValue, bssid);
            if (added)
            {
                bssid.SetParentRadio(this);
            }
            return added;

        }

        /// <summary>
        /// The parent is cleared on the passed object, not the stored entry. First-seen time,
        /// alias, mask, max RSSI and airtime are left unchanged.
        /// </summary>
        public bool TryRemoveBssid(IBssidDetails bssid)
        {
            if (!_bssidCollection.ContainsKey(bssid.ItsMacAddress.ItsValue))
            {
                return false;
            }
            bool result = false;
            if (_bssidCollection.TryRemove(bssid.ItsMacAddress.ItsValue, out IBssidDetails removedBssid))
            {
                bssid.SetParentRadio(null);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Pushes the alias to every current member. Members added later do not receive it.
        /// </summary>
        public void UpdateAlias(string bssidAlias)
        {
            this.ItsAlias = bssidAlias;
            foreach (IBssidDetails bssid in ItsBssidCollection.Values)
            {
                bssid.ItsAlias = bssidAlias;
            }
        }

        /// <summary>
        /// Recomputes airtime as ConstantDecoder.fpt(4) plus each member's channel utilization. Max
        /// RSSI becomes the largest non-null RSSI.
        /// </summary>
        public void UpdateRadio()
        {
            int? maxRssi = null;
            double band = ConstantDecoder.fpt(4);
            foreach (IBssidDetails bssid in ItsBssidCollection.Values)
            {
                band += bssid.ItsNetStumblerChannelUtilization;

                // A null RSSI compares false, so it is skipped once a value is held, while a null
                // max is always replaced. Example: -70, null, -60 gives -70, keeps -70, then -60.
                // With no RSSI at all the result stays null, and IsSameRadio then rejects every
                // BSSID.
                if (maxRssi.HasValue && !(bssid.ItsRssi > maxRssi))
                {
                    continue;
                }
                maxRssi = bssid.ItsRssi;
            }
            ItsAirTimePercentage = band;
            ItsMaxRssi = maxRssi;
        }


        /// <summary>
        /// Walks both MAC values ConstantDecoder.bxl(15) times, comparing the bits under mask
        /// bxl(18) and shifting each value by bxl(7). It counts the steps where the two agree.
        /// </summary>
        private int MatchingBitCount(IMacAddress bssidOne, IMacAddress bssidTwo)
        {
            int matches = 0;
            ulong b = bssidOne.ItsValue;
            ulong m = bssidTwo.ItsValue;
            for (int x = 0; x < ConstantDecoder.bxl(15); x++)
            {
                if (((long)b & ConstantDecoder.bxl(18)) == ((long)m & ConstantDecoder.bxl(18)))
                {
                    matches += 1;
                }
                b >>= ConstantDecoder.bxl(7);
                m >>= ConstantDecoder.bxl(7);
            }
            return matches;
        }

        /// <summary>
        /// Same walk as MatchingBitCount, but for each agreeing step it sets the mask shifted to
        /// that step's position. The result selects the agreeing groups in the original MAC layout.
        /// </summary>
        private ulong BandApMask(IMacAddress b, IMacAddress m)
        {
            ulong ap = b.ItsValue;
            ulong band = m.ItsValue;
            ulong bit = (ulong)ConstantDecoder.bxl(18);
            ulong eq = 0;
            for (int i = 0; i < ConstantDecoder.bxl(15); i++)
            {
                if (((long)ap & ConstantDecoder.bxl(18)) == ((long)band & ConstantDecoder.bxl(18)))
                {
                    eq |= bit;
                }
                bit = bit << ConstantDecoder.bxl(7);
                ap = ap >> ConstantDecoder.bxl(7);
                band = band >> ConstantDecoder.bxl(7);
            }
            return eq;
        }
    } // ApRadioDetails
} // namespace
