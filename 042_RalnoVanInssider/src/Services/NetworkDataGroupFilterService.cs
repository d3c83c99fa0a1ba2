namespace RalnoVan.Inssider.Services
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using RalnoVan.WiFi.Enums;
    using RalnoVan.WiFi.Interfaces;

    #endregion

    /// <summary>
    /// The filter service the band menus hold on to: a band filter hides the access points of that
    /// band (the band the scan gave each one), so a group stays shown while it has a member on a
    /// band that is not filtered.
    /// </summary>
    [Export]
    [Export(typeof(INetworkDataGroupFilterService))]
    public class NetworkDataGroupFilterService : INetworkDataGroupFilterService
    {
        private readonly HashSet<ChannelBand> _hiddenBands = new HashSet<ChannelBand>();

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

        public IEnumerable<INetworkDataGroup> Filter(IEnumerable<INetworkDataGroup> groups)
        {
            ChannelBand[] hidden;
            lock (_hiddenBands)
            {
                hidden = _hiddenBands.ToArray();
            }
            if (hidden.Length == 0)
            {
                return groups;
            }
            return groups.Where(group => group.ItsMembers.Any(member => !hidden.Contains(member.ItsPhyTypeSettings.ChannelBand)));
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
