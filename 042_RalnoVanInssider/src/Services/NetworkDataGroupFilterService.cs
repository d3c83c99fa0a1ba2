namespace RalnoVan.Inssider.Services
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using RalnoVan.Inssider.Enums;
    using RalnoVan.Inssider.Models;
    using RalnoVan.WiFi.Enums;
    using RalnoVan.WiFi.Interfaces;

    #endregion

    /// <summary>
    /// The filter service the band menus and the filter selectors hold on to: a band filter hides
    /// the access points of that band (the band the scan gave each one), so a group stays shown
    /// while it has a member on a band that is not filtered; each open filter tab's query keeps the
    /// groups it matches (or, not inclusive, those it does not).
    /// </summary>
    [Export]
    [Export(typeof(INetworkDataGroupFilterService))]
    public class NetworkDataGroupFilterService : INetworkDataGroupFilterService
    {
        private readonly HashSet<ChannelBand> _hiddenBands = new HashSet<ChannelBand>();
        private readonly List<FilterQuery> _queries = new List<FilterQuery>();

        public event EventHandler FiltersUpdatedEvent;

        /// <summary>
        /// Hides the band named <paramref name="band"/> (a <see cref="ChannelBand"/> name). Refused,
        /// with a reason in <paramref name="error"/>, for an unknown name or a band already hidden.
        /// </summary>
        public bool TryAddingBandFilter(string band, out string error)
        {
            ChannelBand channelBand;
            if (!Enum.TryParse(band, out channelBand))
            {
                error = "Unknown band: " + band;
                return false;
            }
            lock (_hiddenBands)
            {
                if (!_hiddenBands.Add(channelBand))
                {
                    error = "Band already filtered: " + band;
                    return false;
                }
            }
            error = null;
            OnFiltersUpdated();
            return true;
        }

        public void RemoveBandFilter(string band)
        {
            ChannelBand channelBand;
            bool removed;
            lock (_hiddenBands)
            {
                removed = Enum.TryParse(band, out channelBand) && _hiddenBands.Remove(channelBand);
            }
            if (removed)
            {
                OnFiltersUpdated();
            }
        }

        /// <summary>
        /// Applies a filter tab's query; the same filter again adds nothing.
        /// </summary>
        public void AddQuery(FilterQuery query)
        {
            lock (_queries)
            {
                if (_queries.Contains(query))
                {
                    return;
                }
                _queries.Add(query);
            }
            OnFiltersUpdated();
        }

        public void RemoveQuery(FilterQuery query)
        {
            bool removed;
            lock (_queries)
            {
                removed = _queries.Remove(query);
            }
            if (removed)
            {
                OnFiltersUpdated();
            }
        }

        public IEnumerable<INetworkDataGroup> Filter(IEnumerable<INetworkDataGroup> groups)
        {
            ChannelBand[] hidden;
            lock (_hiddenBands)
            {
                hidden = _hiddenBands.ToArray();
            }
            FilterQuery[] queries;
            lock (_queries)
            {
                queries = _queries.ToArray();
            }
            if (hidden.Length == 0 && queries.Length == 0)
            {
                return groups;
            }
            return groups.Where(group => (hidden.Length == 0 || group.ItsMembers.Any(member => !hidden.Contains(member.ItsPhyTypeSettings.ChannelBand)))
                && queries.All(query => Matches(group, query) == query.ItsInclusiveFilterFlag));
        }

        /// <summary>
        /// Whether the group matches a typed filter, by the rules of the Wi-Fi filter panel's
        /// predicates (085 WifiFiltersController), text compared ignoring case: an SSID filter a
        /// member whose SSID or vendor holds the text, a MAC address filter a member whose BSSID
        /// starts with it, a security filter a member whose security holds it, a radio type filter
        /// one of the group's types; a channel filter a channel of the group, a signal filter a
        /// group signal above the level (a positive number read as negative dBm).
        /// </summary>
        private static bool Matches(INetworkDataGroup group, FilterQuery query)
        {
            string text = query.ItsQueryString.Trim();
            uint channel;
            double level;
            switch (query.ItsFilterElementType)
            {
                case FilterElementType.Ssid:
                    return group.ItsMembers.Any(member => Holds(member.ItsSsid, text) || Holds(member.ItsVendorName, text));
                case FilterElementType.MacAddress:
                    return group.ItsMembers.Any(member => member.ItsBssid != null && member.ItsBssid.ToString().StartsWith(text, StringComparison.OrdinalIgnoreCase));
                case FilterElementType.Security:
                    return group.ItsMembers.Any(member => Holds(member.ItsSecurityString, text));
                case FilterElementType.PhyType:
                    return group.ItsPhyTypes.Any(phyType => string.Equals(phyType, text, StringComparison.OrdinalIgnoreCase));
                case FilterElementType.Channel:
                    return uint.TryParse(text, out channel) && group.ItsChannelList.Contains(channel);
                case FilterElementType.Signal:
                    return double.TryParse(text, out level) && group.ItsSignal > -Math.Abs(level);
                default:
                    return true;
            }
        }

        private static bool Holds(string value, string text)
        {
            return value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void OnFiltersUpdated()
        {
            EventHandler handler = FiltersUpdatedEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
