/*
 * Keeps a set of named predicates over Wi-Fi network groups and applies them when a caller asks
 * for filtering. Each filter control on the view raises a request event. Its handler adds or
 * removes a keyed predicate in FiltersByType, adds or removes a matching FilterTab on the view,
 * and then calls NotifyFiltersUpdated. Removing a tab from the view raises that tab's
 * FilterRemovedEventHandler, which routes back here to drop the predicate or reset the control.
 * ApplyFiltersToWorkingCollection chains every stored predicate with Where, so a group survives
 * only if all active filters accept it. The constructor fills the dictionary and control options
 * before hooking events, and Dispose detaches them again.
 */
namespace RalnoVan.Wifi.Filters.Controllers {
    using RalnoVan.Chrome;
    using RalnoVan.Filters;
    using RalnoVan.Filters.Views;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.WiFi.Enums;
    using RalnoVan.WiFi.Helpers;
    using RalnoVan.WiFi.Interfaces;
    using RalnoVan.Wifi.Filters.View;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    public class WifiFiltersController : INetworkDataGroupFilterService, IDisposable
    {
        /// <summary>
        /// The one tab for the active channel band filter. ApplyChannelBandFilter replaces it, and
        /// RemoveChannelBandFilterTab takes it off the view.
        /// </summary>
        private FilterTab channelBandTab;
        private string[] channelBandOptions;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// The outer key is the filter category. The inner key names one predicate: an option
        /// label, an upper-cased MAC prefix, SSID text with a counter suffix, or the empty string
        /// for the single RSSI filter. Every category the handlers index is created in
        /// InitializeFilters, so the indexer lookups here do not miss.
        /// </summary>
        internal Dictionary<NetworkFilterType, Dictionary<string, Func<INetworkDataGroup, bool>>> FiltersByType;
        /// <summary>
        /// Maps each PHY display label to the value tested against ItsPhyTypes. The position of a
        /// label among the keys is also used as the checkbox index in OnPhyTypeTabRemoved.
        /// </summary>
        private Dictionary<string, string> phyTypeLookup;
        /// <summary>
        /// Array positions match the checkbox indices of the security control, which
        /// OnSecurityTabRemoved relies on when it unchecks an option.
        /// </summary>
        private string[] securityOptions;
        /// <summary>
        /// The one tab for the active RSSI threshold filter.
        /// </summary>
        private FilterTab signalTab;
        /// <summary>
        /// A counter appended to SSID/vendor filter keys so that two filters never share a key.
        /// </summary>
        private int uniqueIdentifier;
        private readonly WifiFiltersView view;

        public WifiFiltersController(IEventAggregator eventAggregator, WifiFiltersView view)
        {
            this.eventAggregator = eventAggregator;
            this.view = view;
            // Filters are built before events are hooked, so no request handler can run before
            // FiltersByType exists.
            this.InitializeFilters();
            this.SubscribeEvents();
        }

        public event EventHandler FiltersUpdatedEvent;

        public void Dispose()
        {
            // Detaching also destroys the tabs on the view through RemoveFilterTabHandlers, called
            // from UnsubscribeEvents.
            this.UnsubscribeEvents();
        }

        private void SubscribeEvents()
        {
            this.HookViewEvents();
            this.eventAggregator.GetEvent<CurrentSsidVendorListUpdatedEvent>().Subscribe(this.OnSsidVendorListUpdated);
            this.eventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(this.OnColorSchemeChanged);
            this.eventAggregator.GetEvent<CurrentMacAddressListUpdatedEvent>().Subscribe(this.OnMacAddressListUpdated);
        }

        /// <summary>
        /// Connects each control's request event to its handler. The signal control is cast to
        /// TextFilterControl to reach its FilterRequestEventHandler.
        /// </summary>
        protected virtual void HookViewEvents()
        {
            this.view.SecurityControl.FilterRequestEventHandler.ItsEvent += this.OnSecurityFilterQuery;
            this.view.SsidVendorFilterControl.FilterRequestEventHandler.ItsEvent += this.OnSsidVendorFilterQuery;
            ((TextFilterControl)this.view.SignalStrengthControl).FilterRequestEventHandler.ItsEvent += this.OnSignalFilterQuery;
            this.view.MacAddressFilterControl.FilterRequestEventHandler.ItsEvent += this.OnMacAddressFilterQuery;
            this.view.HiddenSsidControl.FilterRequestEventHandler.ItsEvent += this.OnHiddenSsidFilterQuery;
            this.view.ChannelBandFilterControl.FilterRequestEventHandler.ItsEvent += this.OnChannelBandFilterQuery;
            this.view.PhyTypeFilterControl.FilterRequestEventHandler.ItsEvent += this.OnPhyTypeFilterQuery;
        }

        private void OnColorSchemeChanged(EventArgs e)
        {
            this.view.Refresh();
        }

        /// <summary>
        /// For each tab, detaches the removal handler that matches the tab's filter type and then
        /// destroys the tab. Tabs of other types match no case but are still destroyed. A
        /// non-FilterTab element makes the foreach cast throw InvalidCastException.
        /// </summary>
        private void RemoveFilterTabHandlers(IEnumerable tabs)
        {
            foreach (FilterTab tab in tabs)
            {
                NetworkFilterType filterType = (NetworkFilterType)tab.FilterType;
                switch (filterType)
                {
                    case NetworkFilterType.ChannelBand:
                        tab.FilterRemovedEventHandler.ItsEvent -= this.OnChannelBandTabRemoved;
                        break;
                    case NetworkFilterType.Security:
                        tab.FilterRemovedEventHandler.ItsEvent -= this.OnSecurityTabRemoved;
                        break;
                    case NetworkFilterType.SsidInclude:
                    case NetworkFilterType.SsidExclude:
                        tab.FilterRemovedEventHandler.ItsEvent -= this.OnSsidVendorTabRemoved;
                        break;
                }
                FilterTab.Destroy(tab);
            }
        }

        /// <summary>
        /// Returns the first tab whose text equals query by ordinal comparison, or null when none
        /// does. A null collection throws ArgumentNullException.
        /// </summary>
        protected virtual FilterTab GetOldFilterTab(string query, Control.ControlCollection controls)
        {
            if (controls == null)
            {
                throw new ArgumentNullException(StringResources.LookupString(16878));
            }
            return controls.Cast<FilterTab>().FirstOrDefault(tab => string.Equals(FilterTab.GetFilterTabText(tab), query));
        }

        private void InitializeFilters()
        {
            // One empty predicate table per category. ApplyFiltersToWorkingCollection walks them
            // all, so an empty table passes every group through.
            this.FiltersByType = new Dictionary<NetworkFilterType, Dictionary<string, Func<INetworkDataGroup, bool>>>
            {
                {NetworkFilterType.ChannelBand, new Dictionary<string, Func<INetworkDataGroup, bool>>()},
                {NetworkFilterType.MacAddress, new Dictionary<string, Func<INetworkDataGroup, bool>>()},
                {NetworkFilterType.SsidInclude, new Dictionary<string, Func<INetworkDataGroup, bool>>()},
                {NetworkFilterType.SsidExclude, new Dictionary<string, Func<INetworkDataGroup, bool>>()},
                {NetworkFilterType.Security, new Dictionary<string, Func<INetworkDataGroup, bool>>()},
                {NetworkFilterType.Rssi, new Dictionary<string, Func<INetworkDataGroup, bool>>()},
                {NetworkFilterType.NetworkType, new Dictionary<string, Func<INetworkDataGroup, bool>>()},
                {NetworkFilterType.HiddenSsid, new Dictionary<string, Func<INetworkDataGroup, bool>>()}
            };
            // Fills each view control with its labels and default text. The PHY and security calls
            // also store the label tables that the query and tab handlers use later.
            this.SetSSIDVendorFilterControlOptions();
            this.SetMacAddressControlOptions();
            this.SetPhyTypeFilterControlOptions();
            this.SetSecurityFilterControlOptions();
            this.SetSignalStrengthFilterControlOptions();
            this.SetHiddenSsidControlOption();
            this.SetChannelBandFilterControlOptions();
        }

        private void OnSsidVendorListUpdated(List<string> items)
        {
            this.view.SsidVendorFilterControl.UpdateAutoCompleteSource(items);
        }

        private void OnMacAddressListUpdated(List<string> items)
        {
            this.view.MacAddressFilterControl.UpdateAutoCompleteSource(items);
        }

        private void SetMacAddressControlOptions()
        {
            FilterOptions option = new FilterOptions(Resources.Strings.TextMacAddressLocal);
            option.DefaultText = Resources.Strings.TextMacAddressLocal;
            this.SetMacAddressControlOptions(option);
        }

        protected virtual void SetMacAddressControlOptions(FilterOptions option)
        {
            this.view.MacAddressFilterControl.UpdateFilterOption(option);
        }

        private void SetSSIDVendorFilterControlOptions()
        {
            FilterOptions option = new FilterOptions(Resources.Strings.TextFilterTypeAll);
            option.DefaultText = Resources.Strings.TextFilterTypeAll;
            this.SetSSIDVendorFilterControlOptions(option);
        }

        protected virtual void SetSSIDVendorFilterControlOptions(FilterOptions option)
        {
            this.view.SsidVendorFilterControl.UpdateFilterOption(option);
        }

        private void SetPhyTypeFilterControlOptions()
        {
            // These keys are the labels shown in the PHY control. The values are what
            // AddPhyTypeFilter looks for in a group's ItsPhyTypes.
            this.phyTypeLookup = new Dictionary<string, string>
            {
                { Resources.Strings.Text80211a, StringResources.LookupString(16709) },
                { Resources.Strings.Text80211b, StringResources.LookupString(16749) },
                { Resources.Strings.Text80211g, StringResources.LookupString(16533) },
                { Resources.Strings.Text80211n, StringResources.LookupString(16573) },
                { Resources.Strings.Text80211ac, StringResources.LookupString(16548) },
                { Resources.Strings.Text80211ax, StringResources.LookupString(16590) },
                { Resources.Strings.Text80211be, StringResources.LookupString(16624) }
            };

            string filterText = Resources.Strings.TextPhyAll;
            FilterOptions option = new FilterOptions(filterText);
            option.DefaultText = filterText;
            // Labels are added in the dictionary's key order. OnPhyTypeTabRemoved reads the same
            // order to turn a tab's text back into a checkbox index.
            option.Add(this.phyTypeLookup.Keys.ToArray());
            option.Size = new Size(0x11b, 0x0b);
            this.SetPhyTypeFilterControlOptions(option);
        }

        protected virtual void SetPhyTypeFilterControlOptions(FilterOptions option)
        {
            this.view.PhyTypeFilterControl.UpdateFilterOption(option);
        }

        private void SetSecurityFilterControlOptions()
        {
            // The labels offered by the security control, in checkbox order.
            this.securityOptions = new string[] {
                Resources.Strings.TextSecurityOpen, Resources.Strings.TextSecurityWep, Resources.Strings.TextSecurityWpaPersonal,
                Resources.Strings.TextSecurityWpaEnterprise, Resources.Strings.TextSecurityWpa2Personal, Resources.Strings.TextSecurityWpa2Enterprise,
                Resources.Strings.TextSecurityWpa3Personal, Resources.Strings.TextSecurityWpa3Enterprise
            };

            FilterOptions option = new FilterOptions(Resources.Strings.TextSecurityAll);
            option.Add(this.securityOptions);
            option.Size = new Size(0x11b, 0x0d);
            this.SetSecurityFilterControlOptions(option);
        }

        protected virtual void SetSecurityFilterControlOptions(FilterOptions option)
        {
            this.view.SecurityControl.UpdateFilterOption(option);
        }

        private void SetSignalStrengthFilterControlOptions()
        {
            string filterText = Resources.Strings.TextSignalAll;
            FilterOptions option = new FilterOptions(filterText);
            option.DefaultText = filterText;
            this.SetSignalStrengthFilterControlOptions(option);
        }

        protected virtual void SetSignalStrengthFilterControlOptions(FilterOptions option)
        {
            this.view.SignalStrengthControl.UpdateFilterOption(option);
        }

        private void SetHiddenSsidControlOption()
        {
            FilterOptions option = new FilterOptions(Resources.Strings.TextFilterSsidVendorHidden);
            option.DefaultText = Resources.Strings.TextFilterSsidVendorHidden;
            this.SetHiddenSsidControlOption(option);
        }

        protected virtual void SetHiddenSsidControlOption(FilterOptions option)
        {
            this.view.HiddenSsidControl.UpdateFilterOption(option);
        }

        /// <summary>
        /// Empty text is ignored. A request with IsInclusive false adds the hidden-SSID predicate
        /// under the given text, and one with IsInclusive true removes it. Because Dictionary.Add
        /// throws ArgumentException on a duplicate key, two adds in a row with the same text would
        /// throw.
        /// </summary>
        internal void OnHiddenSsidFilterQuery(object sender, FilterQueryEventArgs e)
        {
            if (string.IsNullOrEmpty(e.FilterInformation))
            {
                return;
            }

            if (!e.IsInclusive)
            {
                this.AddHiddenSsidFilter(e.FilterInformation);
            }
            else
            {
                this.RemoveFilter(e.FilterInformation, NetworkFilterType.HiddenSsid);
            }
            this.NotifyFiltersUpdated();
        }

        private void AddHiddenSsidFilter(string key)
        {
            // Keeps only groups whose ItsMembersSsids is neither null nor whitespace and is not
            // equal to the looked-up string.
            this.FiltersByType[NetworkFilterType.HiddenSsid].Add(key,
                group => !string.IsNullOrWhiteSpace(group.ItsMembersSsids) && !group.ItsMembersSsids.Equals(StringResources.LookupString(16894)));
        }

        private void SetChannelBandFilterControlOptions()
        {
            this.channelBandOptions = new string[] {
                Resources.Strings.TextChannelBandTwoDotFourGHz, Resources.Strings.TextChannelBandFiveGHz, Resources.Strings.TextChannelBandSixGHz
            };

            FilterOptions option = new FilterOptions(Resources.Strings.TextChannelBandAll);
            option.Add(this.channelBandOptions);
            option.DefaultText = Resources.Strings.TextChannelBandAll;
            this.SetChannelBandFilterControlOptions(option);
        }

        protected virtual void SetChannelBandFilterControlOptions(FilterOptions option)
        {
            this.view.ChannelBandFilterControl.UpdateFilterOption(option);
        }

        /// <summary>
        /// Picks the band by comparing the text with the 2.4 GHz and 5 GHz labels. Any other
        /// non-empty text falls through to the 6 GHz band.
        /// </summary>
        internal void OnChannelBandFilterQuery(object sender, FilterQueryEventArgs e)
        {
            if (string.IsNullOrEmpty(e.FilterInformation))
            {
                return;
            }

            if (string.Equals(e.FilterInformation, Resources.Strings.TextChannelBandTwoDotFourGHz))
            {
                this.ApplyChannelBandFilter(ChannelBand.TwoPointFourGhz, e.FilterInformation);
                return;
            }

            if (string.Equals(e.FilterInformation, Resources.Strings.TextChannelBandFiveGHz))
            {
                this.ApplyChannelBandFilter(ChannelBand.FiveGhz, e.FilterInformation);
                return;
            }

            this.ApplyChannelBandFilter(ChannelBand.SixGhz, e.FilterInformation);
        }

        /// <summary>
        /// Dictionary.Remove returns false and changes nothing when the key is absent.
        /// </summary>
        private void RemoveFilter(string key, NetworkFilterType filterType)
        {
            this.FiltersByType[filterType].Remove(key);
        }

        /// <summary>
        /// The text box is cleared before validation, so rejected input is also cleared. A tab is
        /// added and listeners are notified only when AddMacAddressFilter accepted the text. The
        /// tab shows the text upper-cased with the invariant culture.
        /// </summary>
        internal void OnMacAddressFilterQuery(object sender, FilterQueryEventArgs e)
        {
            this.ClearMacAddressFilterControlText();
            if (!this.AddMacAddressFilter(e.FilterInformation))
            {
                return;
            }
            this.AddFilterTab(e.FilterInformation.ToUpperInvariant(), true, (int)NetworkFilterType.MacAddress, this.OnMacAddressTabRemoved);
            this.NotifyFiltersUpdated();
        }

        protected virtual void ClearMacAddressFilterControlText()
        {
            this.view.MacAddressFilterControl.ClearText();
        }

        /// <summary>
        /// Returns false for empty text or for a prefix already present. On success, stores a
        /// predicate and returns true.
        /// </summary>
        private bool AddMacAddressFilter(string macAddress)
        {
            if (string.IsNullOrEmpty(macAddress))
            {
                return false;
            }

            Dictionary<string, Func<INetworkDataGroup, bool>> source = this.FiltersByType[NetworkFilterType.MacAddress];
            // The duplicate check ignores case under the current culture, so "aa:bb" is rejected
            // when "AA:BB" is already stored.
            if (source.Any(keyValuePair => string.Equals(keyValuePair.Key, macAddress, StringComparison.CurrentCultureIgnoreCase)))
            {
                return false;
            }

            // The key is upper-cased so that OnSsidFilterAdded, which also upper-cases, finds it
            // again. The predicate keeps a group if any member's BSSID string starts with the
            // typed text, ignoring case. For example, "00:1a" matches a BSSID string starting with
            // "00:1A".
            source.Add(macAddress.ToUpper(CultureInfo.CurrentCulture),
                group => group.ItsMembers.Any(accessPoint => accessPoint.ItsBssid.ToString().StartsWith(macAddress, StringComparison.CurrentCultureIgnoreCase)));
            return true;
        }

        private void OnMacAddressTabRemoved(object sender, EventArgs e)
        {
            // The tab text is the upper-cased MAC prefix that OnMacAddressFilterQuery gave the
            // tab.
            string filterText = FilterTab.GetFilterTabText((FilterTab)sender);
            this.OnSsidFilterAdded(filterText);
        }

        /// <summary>
        /// Removes the MAC predicate keyed by the upper-cased text, then finds the tab with that
        /// exact text, detaches its handler and removes it from the view. This expects such a tab
        /// to be present. The tab is not destroyed here.
        /// </summary>
        internal void OnSsidFilterAdded(string filterText)
        {
            this.RemoveFilter(filterText.ToUpper(), NetworkFilterType.MacAddress);
            FilterTab tab = this.GetOldFilterTab(filterText, this.GetWifiFilterTabs());
            this.RemoveFilterTab(tab, this.OnMacAddressTabRemoved);
            this.NotifyFiltersUpdated();
        }

        /// <summary>
        /// An inclusive request, meaning a checked option, adds the predicate and a tab. Otherwise
        /// the predicate is dropped and the tab with the same text is detached, removed and
        /// destroyed. Checking the same label twice without unchecking would make Dictionary.Add
        /// throw.
        /// </summary>
        private void OnPhyTypeFilterQuery(object sender, FilterQueryEventArgs e)
        {
            if (string.IsNullOrEmpty(e.FilterInformation))
            {
                return;
            }

            if (e.IsInclusive)
            {
                this.AddPhyTypeFilter(e.FilterInformation);
                FilterTab tab = FilterTab.Create(e.FilterInformation, true, (int)NetworkFilterType.NetworkType);
                tab.FilterRemovedEventHandler.ItsEvent += this.OnPhyTypeTabRemoved;
                this.view.AddTab(tab);
            }
            else
            {
                this.RemoveFilter(e.FilterInformation, NetworkFilterType.NetworkType);
                // This expects a tab with exactly this text, created when the option was checked.
                FilterTab tab = this.GetOldFilterTab(e.FilterInformation, this.view.WifiFilterTabs);
                tab.FilterRemovedEventHandler.ItsEvent -= this.OnPhyTypeTabRemoved;
                this.view.RemoveTab(tab);
                FilterTab.Destroy(tab);
            }
            this.NotifyFiltersUpdated();
        }

        /// <summary>
        /// Only OnSsidFilterAdded goes through this accessor. The other handlers read
        /// view.WifiFilterTabs directly.
        /// </summary>
        protected virtual Control.ControlCollection GetWifiFilterTabs()
        {
            return this.view.WifiFilterTabs;
        }

        private void AddPhyTypeFilter(string phyType)
        {
            // The label is looked up in phyTypeLookup each time the predicate runs. A label
            // missing from the table would make the indexer throw KeyNotFoundException during
            // filtering.
            this.FiltersByType[NetworkFilterType.NetworkType].Add(phyType,
                group => group.ItsPhyTypes.Contains(this.phyTypeLookup[phyType]));
        }

        private void OnPhyTypeTabRemoved(object sender, EventArgs e)
        {
            // Turns the removed tab's text back into a checkbox position. Text that is not a known
            // label gives -1, and then nothing is unchecked.
            int index = Array.IndexOf<string>(this.phyTypeLookup.Keys.ToArray<string>(), FilterTab.GetFilterTabText((FilterTab)sender));
            if (index != -1)
            {
                this.view.PhyTypeFilterControl.UncheckTypeFilter(index);
            }
        }

        private void OnSecurityFilterQuery(object sender, FilterQueryEventArgs e)
        {
            if (string.IsNullOrEmpty(e.FilterInformation))
            {
                return;
            }

            // Mirrors the PHY handler: checking adds a predicate and tab, and unchecking removes
            // both and destroys the tab.
            if (e.IsInclusive)
            {
                this.AddSecurityFilter(e.FilterInformation);
                FilterTab tab = FilterTab.Create(e.FilterInformation, true, (int)NetworkFilterType.Security);
                tab.FilterRemovedEventHandler.ItsEvent += this.OnSecurityTabRemoved;
                this.view.AddTab(tab);
            }
            else
            {
                this.RemoveFilter(e.FilterInformation, NetworkFilterType.Security);
                FilterTab tab = this.GetOldFilterTab(e.FilterInformation, this.view.WifiFilterTabs);
                tab.FilterRemovedEventHandler.ItsEvent -= this.OnSecurityTabRemoved;
                this.view.RemoveTab(tab);
                FilterTab.Destroy(tab);
            }
            this.NotifyFiltersUpdated();
        }

        private void AddSecurityFilter(string security)
        {
            // The indexer assignment replaces an existing predicate for the same label instead of
            // throwing.
            this.FiltersByType[NetworkFilterType.Security][security] =
                group => group.ItsMembers.Any(accessPoint => accessPoint.ItsSecurityString.Contains(security));
        }

        private void OnSignalFilterQuery(object sender, FilterQueryEventArgs e)
        {
            if (string.IsNullOrEmpty(e.FilterInformation))
            {
                return;
            }

            // The text is cleared before parsing, so input that fails to parse is also cleared.
            ToggleTextFilterControl signalControl = this.view.SignalStrengthControl;
            signalControl.ClearText();

            double threshold;
            // Parsing uses the current culture. Text that does not parse leaves every filter
            // unchanged.
            if (!double.TryParse(e.FilterInformation, out threshold))
            {
                return;
            }

            // Positive input is read as a dBm magnitude, so 70 becomes -70. Zero and negative
            // values are used as given.
            if (threshold > 0)
            {
                threshold = -threshold;
            }

            // Only one RSSI filter exists at a time. The old tab and predicate go first so the
            // empty-string key can be added again.
            this.RemoveSignalFilterTab();
            this.RemoveSignalFilter();
            // With a threshold of -70, the inclusive filter keeps groups with ItsSignal above -70
            // and the other keeps groups below it. A group at exactly -70 fails both.
            this.FiltersByType[NetworkFilterType.Rssi].Add(string.Empty, e.IsInclusive
                ? new Func<INetworkDataGroup, bool>(group => group.ItsSignal > threshold)
                : new Func<INetworkDataGroup, bool>(group => group.ItsSignal < threshold));

            // Tab text is built from a looked-up format with the signal label, a direction word
            // chosen by IsInclusive, the negated threshold and the unit label.
            string filterText = string.Format(StringResources.LookupString(16995),
                Resources.Strings.TextSignal,
                e.IsInclusive ? StringResources.LookupString(17836) : StringResources.LookupString(17798),
                threshold,
                Resources.Strings.TextDbm);

            this.signalTab = FilterTab.Create(filterText, e.IsInclusive, (int)NetworkFilterType.Rssi);
            this.signalTab.FilterRemovedEventHandler.ItsEvent += this.OnSignalTabRemoved;
            this.view.AddTab(this.signalTab);
            this.NotifyFiltersUpdated();
        }

        /// <summary>
        /// Removing the signal tab clears both the tab and its predicate, then notifies listeners.
        /// </summary>
        private void OnSignalTabRemoved(object sender, EventArgs e)
        {
            this.RemoveSignalFilterTab();
            this.RemoveSignalFilter();
            this.NotifyFiltersUpdated();
        }

        public void RemoveSignalFilter()
        {
            this.FiltersByType[NetworkFilterType.Rssi].Clear();
        }

        public void RemoveSignalFilterTab()
        {
            // Detaches the removal handler, removes the tab from the view and destroys it. The
            // RSSI predicate is left untouched and must be cleared separately with
            // RemoveSignalFilter.
            if (this.signalTab != null)
            {
                this.signalTab.FilterRemovedEventHandler.ItsEvent -= this.OnSignalTabRemoved;
                this.view.RemoveTab(this.signalTab);
                FilterTab.Destroy(this.signalTab);
            }
        }

        internal void OnSsidVendorFilterQuery(object sender, FilterQueryEventArgs e)
        {
            if (string.IsNullOrEmpty(e.FilterInformation))
            {
                return;
            }

            this.ClearSSIDVendorFilterControlText();
            string filterText = e.FilterInformation;
            // Inclusive requests go to the SsidInclude table and the others to SsidExclude. The
            // two tables never mix.
            NetworkFilterType filterType = e.IsInclusive ? NetworkFilterType.SsidInclude : NetworkFilterType.SsidExclude;
            Dictionary<string, Func<INetworkDataGroup, bool>> source = this.FiltersByType[filterType];

            // Removes any earlier entries whose key starts with the same text plus the looked-up
            // separator, so entering the same text again replaces the old predicate.
            foreach (var item in source.Where(keyValuePair => keyValuePair.Key.StartsWith(string.Concat(filterText, StringResources.LookupString(16876)), StringComparison.CurrentCulture)).ToList())
            {
                source.Remove(item.Key);
            }

            // The key combines the text with the counter, and the counter increases after each
            // use, so every key is distinct.
            string key = string.Format(StringResources.LookupString(17877), filterText, this.uniqueIdentifier++);
            if (e.IsInclusive)
            {
                // Include keeps a group if any member's SSID or vendor contains the text. Exclude
                // keeps a group only if no member's SSID or vendor contains it.
                source.Add(key, group => group.ItsMembers.Any(accessPoint => ContainsText(accessPoint, filterText)));
            }
            else
            {
                source.Add(key, group => group.ItsMembers.All(accessPoint => ExcludesText(accessPoint, filterText)));
            }

            this.AddFilterTab(e.FilterInformation, e.IsInclusive, (int)filterType, this.OnSsidVendorTabRemoved);
            this.NotifyFiltersUpdated();
        }

        /// <summary>
        /// Searches the SSID first and then the vendor name, using culture-aware, case-insensitive
        /// IndexOf. A null or empty field counts as no match. For example, "cafe" matches an SSID
        /// of "CafeNet".
        /// </summary>
        private static bool ContainsText(IAccessPoint accessPoint, string text)
        {
            CompareInfo compareInfo = CultureInfo.CurrentCulture.CompareInfo;
            if (!string.IsNullOrEmpty(accessPoint.ItsSsid) && compareInfo.IndexOf(accessPoint.ItsSsid, text, CompareOptions.IgnoreCase) >= 0)
            {
                return true;
            }
            if (string.IsNullOrEmpty(accessPoint.ItsVendorName))
            {
                return false;
            }
            return compareInfo.IndexOf(accessPoint.ItsVendorName, text, CompareOptions.IgnoreCase) >= 0;
        }

        /// <summary>
        /// For the non-empty text that OnSsidVendorFilterQuery passes, this returns the opposite of
        /// ContainsText. A null field counts as not containing the text, and an empty field cannot
        /// contain it either.
        /// </summary>
        private static bool ExcludesText(IAccessPoint accessPoint, string text)
        {
            CompareInfo compareInfo = CultureInfo.CurrentCulture.CompareInfo;
            if (accessPoint.ItsSsid != null && compareInfo.IndexOf(accessPoint.ItsSsid, text, CompareOptions.IgnoreCase) >= 0)
            {
                return false;
            }
            if (accessPoint.ItsVendorName == null)
            {
                return true;
            }
            return compareInfo.IndexOf(accessPoint.ItsVendorName, text, CompareOptions.IgnoreCase) < 0;
        }

        protected virtual void ClearSSIDVendorFilterControlText()
        {
            this.view.SsidVendorFilterControl.ClearText();
        }

        /// <summary>
        /// Every handler that changes filters ends here. It publishes the shared
        /// FiltersUpdatedEvent and then repaints the view.
        /// </summary>
        private void NotifyFiltersUpdated()
        {
            this.eventAggregator.GetEvent<RalnoVan.Filters.FiltersUpdatedEvent>().Publish(EventArgs.Empty);
            this.InvalidateFiltersView();
        }

        protected virtual void InvalidateFiltersView()
        {
            // Passing true invalidates the child controls too.
            this.view.Invalidate(true);
        }

        private void RemoveChannelBandFilterTab()
        {
            if (this.channelBandTab != null)
            {
                this.channelBandTab.FilterRemovedEventHandler.ItsEvent -= this.OnChannelBandTabRemoved;
                this.view.RemoveTab(this.channelBandTab);
                FilterTab.Destroy(this.channelBandTab);
            }
        }

        private void ClearChannelBandFilter()
        {
            this.FiltersByType[NetworkFilterType.ChannelBand].Clear();
        }

        /// <summary>
        /// Only one band filter is active at a time. The steps run in order: clear the text, drop
        /// the old tab and predicates, add a new inclusive tab and the predicate, show the chosen
        /// label, and notify.
        /// </summary>
        private void ApplyChannelBandFilter(ChannelBand band, string filterText)
        {
            this.ClearChannelBandFilterControlText();
            this.RemoveChannelBandFilterTab();
            this.ClearChannelBandFilter();
            this.channelBandTab = this.AddFilterTab(filterText, true, (int)NetworkFilterType.ChannelBand, this.OnChannelBandTabRemoved);
            this.FiltersByType[NetworkFilterType.ChannelBand].Add(filterText, group => group.IsInChannelBand(band));
            this.SetChannelBandFilterControlText(filterText);
            this.NotifyFiltersUpdated();
        }

        /// <summary>
        /// Creates the tab, attaches the given removal handler, adds it to the view and returns it
        /// so callers can keep a reference.
        /// </summary>
        protected virtual FilterTab AddFilterTab(string filterText, bool isInclusive, int filterType, EventHandler<EventArgs> tabRemovedEventHandler)
        {
            FilterTab tab = FilterTab.Create(filterText, isInclusive, filterType);
            tab.FilterRemovedEventHandler.ItsEvent += tabRemovedEventHandler;
            this.view.AddTab(tab);
            return tab;
        }

        /// <summary>
        /// Detaches the handler and takes the tab off the view but does not destroy it. Callers
        /// that need it destroyed call FilterTab.Destroy themselves.
        /// </summary>
        protected virtual void RemoveFilterTab(FilterTab tab, EventHandler<EventArgs> tabRemovedEventHandler)
        {
            tab.FilterRemovedEventHandler.ItsEvent -= tabRemovedEventHandler;
            this.view.RemoveTab(tab);
        }

        protected virtual void ClearChannelBandFilterControlText()
        {
            this.view.ChannelBandFilterControl.ClearText();
        }

        protected virtual void SetChannelBandFilterControlText(string filterText)
        {
            this.view.ChannelBandFilterControl.SetText(filterText);
        }

        /// <summary>
        /// Only unchecks the security option whose label matches the tab text by ordinal
        /// comparison. The predicate and the tab are not touched here.
        /// </summary>
        private void OnSecurityTabRemoved(object sender, EventArgs e)
        {
            FilterTab tab = (FilterTab)sender;
            for (int i = 0; i < securityOptions.Length; i++)
            {
                if (string.Compare(securityOptions[i], FilterTab.GetFilterTabText(tab), StringComparison.Ordinal) != 0)
                {
                    continue;
                }

                view.SecurityControl.UncheckTypeFilter(i);
                break;
            }
        }

        /// <summary>
        /// Removes every key in the given table that starts with the query formatted by the
        /// looked-up pattern. StartsWith here uses the current culture.
        /// </summary>
        public void RemoveSsidVendorFilter(string query, NetworkFilterType networkTypeEnum)
        {
            var source = this.FiltersByType[networkTypeEnum];
            foreach (var item in source.Where(keyValuePair => keyValuePair.Key.StartsWith(string.Format(StringResources.LookupString(16881), query))).ToList())
            {
                source.Remove(item.Key);
            }
        }

        /// <summary>
        /// Detaches and removes the tab, drops its predicates from the table chosen by the tab's
        /// FilterType (SsidInclude or SsidExclude), destroys the tab, then notifies listeners.
        /// </summary>
        private void OnSsidVendorTabRemoved(object sender, EventArgs e)
        {
            FilterTab tab = (FilterTab)sender;
            this.RemoveFilterTab(tab, this.OnSsidVendorTabRemoved);
            this.RemoveSsidVendorFilter(FilterTab.GetFilterTabText(tab), (NetworkFilterType)tab.FilterType);
            FilterTab.Destroy(tab);
            this.NotifyFiltersUpdated();
        }

        /// <summary>
        /// Removes the band tab, resets the control's selection, clears the band predicates and
        /// notifies listeners.
        /// </summary>
        private void OnChannelBandTabRemoved(object sender, EventArgs e)
        {
            this.RemoveChannelBandFilterTab();
            this.view.ChannelBandFilterControl.ResetSelection();
            this.ClearChannelBandFilter();
            this.NotifyFiltersUpdated();
        }

        /// <summary>
        /// Detaches the view and aggregator handlers. RemoveFilterTabHandlers also destroys every
        /// tab currently on the view.
        /// </summary>
        private void UnsubscribeEvents()
        {
            this.view.SecurityControl.FilterRequestEventHandler.ItsEvent -= this.OnSecurityFilterQuery;
            this.view.ChannelBandFilterControl.FilterRequestEventHandler.ItsEvent -= this.OnChannelBandFilterQuery;
            this.eventAggregator.GetEvent<CurrentSsidVendorListUpdatedEvent>().Unsubscribe(this.OnSsidVendorListUpdated);
            this.RemoveFilterTabHandlers(this.view.WifiFilterTabs);
            this.eventAggregator.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(this.OnColorSchemeChanged);
            this.view.SsidVendorFilterControl.FilterRequestEventHandler.ItsEvent -= this.OnSsidVendorFilterQuery;
            ((TextFilterControl)this.view.SignalStrengthControl).FilterRequestEventHandler.ItsEvent -= this.OnSignalFilterQuery;
            this.view.HiddenSsidControl.FilterRequestEventHandler.ItsEvent -= this.OnHiddenSsidFilterQuery;
        }

        /// <summary>
        /// Applies filters to the working dataset
        /// </summary>
        public IEnumerable<INetworkDataGroup> ApplyFiltersToWorkingCollection(IEnumerable<INetworkDataGroup> wifiDataElements)
        {
            // The Where chain is lazy, so the predicates run only when the result is enumerated,
            // and any exception they throw surfaces then. With every table empty, the input comes
            // back unchanged.
            IEnumerable<INetworkDataGroup> filteredElements = wifiDataElements;

            foreach (var networkFilter in FiltersByType.Values)
            {
                foreach (var filter in networkFilter.Values)
                {
                    filteredElements = filteredElements.Where(filter);
                }
            }

            return filteredElements;
        }

        public IEnumerable<INetworkDataGroup> Filter(IEnumerable<INetworkDataGroup> groups)
        {
            // Entry point for INetworkDataGroupFilterService. It returns the same result as
            // ApplyFiltersToWorkingCollection.
            return this.ApplyFiltersToWorkingCollection(groups);
        }
    }
}
