/*
 * Keeps a group of related wireless networks as one set of BSSIDs, and works out the group's
 * ESSIDs, radios and access points from that set on each read rather than storing them. The
 * constructors and AddEssid pull in every BSSID of an ESSID and register the group with it.
 * AddBssid adds a single BSSID and, when that BSSID's ESSID is not the primary, reruns
 * FindPrimaryEssid to pick the best-ranked ESSID as the display source. RemoveEssid and
 * RemoveBssid only shrink the set, and RemoveEssid reports when the group has become empty.
 * ItsAccessPoints clusters the derived radios into access points by comparing MAC addresses.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class NetworkGroup
    {
        /// <summary>
        /// Assigned once in the constructor from a new Guid, so identity does not depend on the
        /// group's content.
        /// </summary>
        private readonly Guid _ItsId;
        public Guid ItsId
        {
            get
            {
                return _ItsId;
            }
        }

        /// <summary>
        /// Copied from the primary ESSID's starred flag at construction; later changes on either
        /// side are not mirrored here.
        /// </summary>
        private bool _WiFispotterStarredFlag = false;
        public bool ItsStarredFlag
        {
            get
            {
                return _WiFispotterStarredFlag;
            }
            set
            {
                _WiFispotterStarredFlag = value;
            }
        }

        //This is being explicitly set and maintained.
        private IEssidDetails _ItsPrimaryEssid;
        /// <summary>
        /// Set by the constructor, by AddEssid only while still null, and by FindPrimaryEssid when
        /// the ranking picks a different ESSID.
        /// </summary>
        public IEssidDetails ItsPrimaryEssid
        {
            get
            {
                return _ItsPrimaryEssid;
            }
            private set
            {
                _ItsPrimaryEssid = value;
            }
        }

        public string ItsDisplayName
        {
            get
            {
                // Falls back to a fixed label when there is no primary or its backing value is
                // null.
                return this.ItsPrimaryEssid?.ItsBackingValue ?? "Unknown Network";
            }
        }

        /// <summary>
        /// Being a HashSet, adding a BSSID that is already present is ignored, so repeated adds
        /// from overlapping ESSIDs are harmless.
        /// </summary>
        private readonly HashSet<IBssidDetails> ItsBssidBackingDictionary = new HashSet<IBssidDetails>();
        //Due to a bizarre architecture around NetworkView and the AP/Bssid/Essid data,
        //BSSIDs within a NetworkGroup need to match the actual radio the internets
        //think they are a part of. This is needed so that the network does not end up
        //both partially below the same network (known, unknown, both) _and_ the network
        //itself. So don't set this directly, use the Add and Remove methods
        public IReadOnlyCollection<IBssidDetails> ItsBssids
        {
            get
            {
                return ItsBssidBackingDictionary;
            }
        }

        //This isn't set directly. If you add an Essid, all of the BSSID for that Essid
        //are also added, assuming there are any in the scan.
        //It's read-only and only set through add/remove essid.
        public IReadOnlyCollection<IEssidDetails> ItsEssids
        {
            get
            {
                // Rebuilt on every read from the BSSIDs' parent ESSIDs. An ESSID drops out of this
                // view once all its BSSIDs are removed, and BSSIDs without a parent ESSID
                // contribute nothing.
                HashSet<IEssidDetails> items = new HashSet<IEssidDetails>();
                foreach (var bssid in ItsBssidBackingDictionary)
                {
                    if (bssid.ParentEssid != null)
                    {
                        items.Add(bssid.ParentEssid);
                    }
                }
                return items;
            }
        }

        public IReadOnlyCollection<IApRadioDetails> ItsRadios
        {
            get
            {
                // Distinct parent radios of the member BSSIDs, rebuilt per read; BSSIDs with no
                // radio are skipped.
                var radios = new HashSet<IApRadioDetails>();
                foreach (IBssidDetails bssid in this.ItsBssidBackingDictionary)
                {
                    if (bssid.ParentRadio != null)
                    {
                        radios.Add(bssid.ParentRadio);
                    }
                }
                return radios;
            }
        }

        public IReadOnlyCollection<IAccessPointDetails> ItsAccessPoints
        {
            get
            {
                // Snapshot of the radios taken once, so both loops below walk the same order.
                var bands = this.ItsRadios.ToList();

                if (!bands.Any())
                {
                    return Array.Empty<IAccessPointDetails>();
                }

                var returnVal = new List<IAccessPointDetails>();

                // Holds radios already assigned to an access point, so each radio is grouped at
                // most once and skipped as a later seed.
                var unknownRadios = new HashSet<IApRadioDetails>();
                int index = 0;

                foreach (var radio in bands)
                {
                    if (unknownRadios.Contains(radio))
                    {
                        continue;
                    }

                    IBssidDetails maxBssid = null;
                    AccessPointDetails accessPoint = new AccessPointDetails();
                    accessPoint.ItsIndex = index++;
                    accessPoint.AddApRadio(radio);
                    unknownRadios.Add(radio);

                    // The radio's first BSSID entry stands in for the whole radio when MAC
                    // addresses are compared.
                    maxBssid = radio.ItsBssidBackingDictionary.Values.FirstOrDefault();

                    if (maxBssid is null)
                    {
                        continue;
                    }

                    ulong mac = maxBssid.ItsMacAddress.ItsValue;

                    // Each remaining radio is compared only against the seed radio's MAC, not
                    // against radios added since. For example, with radios R1, R2 and R3 where
                    // only R1 and R3 match, the result is {R1, R3} at index 0 and {R2} at index 1.
                    foreach (var nextRadio in bands)
                    {
                        if (unknownRadios.Contains(nextRadio))
                        {
                            continue;
                        }

                        IBssidDetails nextMaxBssid = nextRadio.ItsBssidBackingDictionary.Values.FirstOrDefault();

                        if (nextMaxBssid is null)
                        {
                            continue;
                        }

                        ulong nextMac = nextMaxBssid.ItsMacAddress.ItsValue;

                        if (MacAddressUtilities.IsSameAccessPoint(mac, nextMac))
                        {
                            accessPoint.AddApRadio(nextRadio);
                            unknownRadios.Add(nextRadio);
                        }
                    }
                    returnVal.Add(accessPoint);
                }
                return returnVal;
            }
        }

        private static void AddApRadioToApType(IAccessPointDetails a, IApRadioDetails b)
        {
            switch (b.ChannelBand)
            {
                case ChannelBand.BG:
                    a.AddG(b);
                    break;
                case ChannelBand.Band_3_65:
                case ChannelBand.Band_4:
                case ChannelBand.U_Band1:
                case ChannelBand.U_Band2:
                case ChannelBand.Unknown:
                    a.AddA(b);
                    break;
                case ChannelBand.A:
                case ChannelBand.U_Band2c:
                case ChannelBand.U_Band3:
                    a.AddN(b);
                    break;
            }
        }

        public NetworkGroup(IEssidDetails primaryEssid)
        {
            _ItsId = Guid.NewGuid();
            if (primaryEssid is null)
            {
                throw new ArgumentNullException("primaryEssid");
            }

            ItsPrimaryEssid = primaryEssid;
            // Registers this group with the ESSID before its BSSIDs are copied in.
            primaryEssid.AddToNetworkGroup(this);
            ItsStarredFlag = primaryEssid.ItsStarredFlag;

            //BSSIDs
            foreach (IBssidDetails bssidDetail in primaryEssid.ItsBssidDictionary.Values)
            {
                // Every BSSID of the primary ESSID joins the set, whatever radio it sits on.
                ItsBssidBackingDictionary.Add(bssidDetail);
            }
        }

        public NetworkGroup(IEssidDetails primaryEssid, IEnumerable<IEssidDetails> relatedEssids)
            : this(primaryEssid)
        {
            // A null list leaves the group holding just the primary ESSID's BSSIDs.
            if (relatedEssids is null)
            {
                return;
            }
            foreach (IEssidDetails essid in relatedEssids)
            {
                AddEssid(essid);
            }
        }

        public bool ContainsEssid(IEssidDetails essid)
        {
            if (essid is null)
            {
                return false;
            }
            // Membership is judged through the BSSIDs, so an ESSID that was added but has no
            // BSSIDs reports false.
            return ItsBssidBackingDictionary.Any(bssid => bssid.ParentEssid == essid);
        }

        public void AddEssid(IEssidDetails essid)
        {
            if (essid is null)
            {
                return;
            }

            // Registration happens even when the ESSID's BSSIDs are already present; the HashSet
            // ignores the repeats.
            essid.AddToNetworkGroup(this);

            // Networks were not being closed on correctly
            // Add the Bssids of the essid even if the essid has already been added to the group
            foreach (IBssidDetails bssid in essid.ItsBssidDictionary.Values)
            {
                ItsBssidBackingDictionary.Add(bssid);
            }

            // The primary is filled here only when none exists; adding an ESSID does not rerun the
            // ranking in FindPrimaryEssid.
            if (ItsPrimaryEssid is null)
            {
                ItsPrimaryEssid = essid;
            }
        }

        public bool RemoveEssid(IEssidDetails essid)
        {
            if (essid is null)
            {
                // A null ESSID removes nothing but still reports whether the group is empty.
                return ItsBssidBackingDictionary.Count == 0;
            }

            // Removal matches on parent ESSID, so BSSIDs without a parent are kept;
            // ItsPrimaryEssid is left unchanged here.
            ItsBssidBackingDictionary.RemoveWhere(bssid => bssid.ParentEssid == essid);

            // True tells the caller the group has no BSSIDs left.
            return ItsBssidBackingDictionary.Count == 0;
        }

        public void AddBssid(IBssidDetails bssid)
        {
            if (bssid is null)
            {
                return;
            }

            ItsBssidBackingDictionary.Add(bssid);


            // Registers the BSSID's ESSID with this group when its ParentGroup is another group or
            // null.
            if (bssid.ParentEssid != null && bssid.ParentEssid.ParentGroup != this)
            {
                bssid.ParentEssid.AddToNetworkGroup(this);
            }
            if (bssid.ParentEssid != null)
            {
                // The ranking reruns only when the new BSSID belongs to an ESSID other than the
                // current primary.
                if (bssid.ParentEssid != ItsPrimaryEssid)
                {
                    FindPrimaryEssid();
                }
            }
        }


        private void FindPrimaryEssid()
        {
            IReadOnlyCollection<IEssidDetails> possibleEssids = ItsEssids; //this variable exists to cache the getter method, which recreates a hashset of likely Essids each and every time
            if (!possibleEssids.Any())
            {
                return;
            }
            IEssidDetails primaryEssid = null;
            bool bestEssidHasBssid = default;
            int greatestSourceLength = 0;
            // Ranking rules: a non-null backing value beats a null one, then a larger radio count
            // wins, and ties keep the earlier candidate in set order. For example, A (null value,
            // 3 radios) comes first; B (named, 1 radio) replaces it by the first rule; C (named, 2
            // radios) replaces B since 2 > 1; D (null value, 5 radios) cannot displace a named
            // best.
            foreach (IEssidDetails possibleEssid in possibleEssids)
            {
                int thisSourcesLength = GetMaxRadioCount(possibleEssid);
                // The flag comes from a non-null backing value, the same value ItsDisplayName
                // shows.
                bool thisEssidHasBssid = possibleEssid.ItsBackingValue != null;

                if (primaryEssid is null)
                {
                    greatestSourceLength = thisSourcesLength;
                    bestEssidHasBssid = thisEssidHasBssid;
                    primaryEssid = possibleEssid;
                    continue;
                }


                //A known Essid with a BSSID is the best, no contest.
                if ((thisEssidHasBssid && !bestEssidHasBssid))
                {
                    bestEssidHasBssid = thisEssidHasBssid;
                    greatestSourceLength = thisSourcesLength;
                    primaryEssid = possibleEssid;
                    continue;
                }

                //Unless this one lacks a BSSID while the best has one,
                //it just has to have a larger radio count to be primary
                if ((thisEssidHasBssid || !bestEssidHasBssid) && thisSourcesLength > greatestSourceLength)
                {
                    greatestSourceLength = thisSourcesLength;
                    primaryEssid = possibleEssid;
                    bestEssidHasBssid = thisEssidHasBssid;
                }
            }

            if (primaryEssid is null)
            {
                primaryEssid = ItsPrimaryEssid;
            }

            // Only an actual change of primary marks every candidate ESSID as placed; when the
            // winner is already the primary, nothing is touched.
            if (primaryEssid != this.ItsPrimaryEssid)
            {
                ItsPrimaryEssid = primaryEssid;

                foreach (var essid in possibleEssids)
                {
                    essid.ItsHasBeenPlaced = true;
                }
            }
        }

        private int GetMaxRadioCount(IEssidDetails essid)
        {
            if (essid is null)
            {
                return 0;
            }
            // Counts over the ESSID's own BSSID dictionary, which can include BSSIDs not in this
            // group.
            ConcurrentDictionary<ulong, IBssidDetails> bssids = essid.ItsBssidDictionary;
            if (bssids is null || bssids.Count == 0)
            {
                return 0;
            }
            HashSet<IApRadioDetails> essidRadios = new HashSet<IApRadioDetails>();

            foreach (IBssidDetails bssid in bssids.Values)
            {
                if (bssid.ParentRadio != null)
                {
                    essidRadios.Add(bssid.ParentRadio);
                }
            }

            // When no BSSID carries a radio, the BSSID count is used instead. For example, 4
            // BSSIDs on 2 radios give 2, while 3 radio-less BSSIDs give 3.
            if (essidRadios.Count <= 0)
            {
                return bssids.Count;
            }
            else
            {
                return essidRadios.Count;
            }
        }


        /// <summary>
        /// Only the BSSID is dropped; the primary ESSID is not reassessed and no empty-group result
        /// is returned.
        /// </summary>
        public void RemoveBssid(IBssidDetails bssid)
        {
            if (bssid != null)
            {
                ItsBssidBackingDictionary.Remove(bssid);
            }
        }

        public bool ContainsBssid(IBssidDetails bssid)
        {
            if (bssid != null)
            {
                // Uses the HashSet's default equality for IBssidDetails, the same as AddBssid and
                // RemoveBssid.
                return ItsBssidBackingDictionary.Contains(bssid);
            }
            return false;
        }
    }
}
