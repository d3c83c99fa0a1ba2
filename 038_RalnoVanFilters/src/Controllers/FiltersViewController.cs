/*
 * Keeps four groups of filters over items of type T (channel, security, free text and network
 * type) in step with a filter view and its removable filter tabs, and rebuilds a shared
 * FilterHandler<T> whenever a group changes. The view's four option controls raise query events,
 * which are routed by filter type to a handler. That handler builds a query string such as
 * "ItsSecurity = WEP", stores or drops the built filter in that group's dictionary, and inserts or
 * removes a tab. Each change ends in ReconfigureFilters, which copies the dictionaries, rebuilds
 * the handler on a BackgroundWorker and then raises FiltersUpdatedEvent. The view must be set
 * before Initialize runs, because the option setters push options into it, and Dispose unhooks the
 * events and disposes the remaining tabs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FilterFramework;
using RalnoVan.Diagnostics;
using RalnoVan.Filters.Utilities;
using RalnoVan.Filters.Views;

namespace RalnoVan.Filters.Controllers
{
    /// <summary>
    /// T is the item type the built filters apply to; the query strings name its properties through
    /// the Its...PropertyString values.
    /// </summary>
    public class FiltersViewController<T> : IDisposable
    {

        /// <summary>
        /// The single tab shown for the current channel selection. SetupChannelFilter replaces it
        /// and RemoveChannelFilters disposes it, but the field keeps the disposed reference until
        /// the next setup, so RemoveChannelFilters checks the channel dictionary count before using
        /// it.
        /// </summary>
        private FilterTab _channelFilterTab;
        private string[] _channelOptions;

        private string[] _networkTypeOptions;
        private string[] _securityOptions;

        /// <summary>
        /// Setting the channel options also pushes them to the view's channel control as a
        /// "Channel" FilterOptions, so ItsFiltersView must already be assigned.
        /// </summary>
        private string[] ItsChannelOptions
        {
            get
            {
                return _channelOptions;
            }

            set
            {
                _channelOptions = value;
                var channelFilterOptions = new FilterOptions("Channel", FilterTypeEnum.Channel)
                    {
                        ItsOptionList = _channelOptions
                    };
                ItsFiltersView.ItsChannelFilterControl.SetOptions(channelFilterOptions);
            }
        }
        public string ItsChannelPropertyString { get; set; }
        /// <summary>
        /// Channel filters are keyed by channel number. The other three groups are keyed by the
        /// hash code of their query string, so a later removal can rebuild the same string to find
        /// its entry.
        /// </summary>
        private Dictionary<int, IFilter<T>> ItsCurrentChannelFilters { get; set; }
        private Dictionary<int, IFilter<T>> ItsCurrentNetworkTypeFilters { get; set; }

        private Dictionary<int, IFilter<T>> ItsCurrentSecurityFilters { get; set; }

        private Dictionary<int, IFilter<T>> ItsCurrentTextFilters { get; set; }

        /// <summary>
        /// Cleared and rebuilt by ReconfigureFilters on every change; when it is passed to the
        /// second constructor, the caller holds the same instance.
        /// </summary>
        public FilterHandler<T> ItsFilterHandler { get; private set; }

        private FiltersView ItsFiltersView { get; set; }

        /// <summary>
        /// Like the channel options, assigning this pushes the list to the view, here with a fixed
        /// control size of 110 by 40.
        /// </summary>
        public string[] ItsNetworkTypeOptions
        {
            get
            {
                return _networkTypeOptions;
            }

            set
            {
                _networkTypeOptions = value;
                var networkTypeOptions = new FilterOptions(
                    "Network Type", FilterTypeEnum.NetworkType)
                    {
                        ItsOptionList = _networkTypeOptions
                    };
                networkTypeOptions.ItsControlSize = new System.Drawing.Size(110, 40);
                ItsFiltersView.ItsNetworkTypeFilterControl.SetOption(networkTypeOptions);
            }
        }
        public string ItsNetworkTypePropertyString { get; set; }
        public string ItsNonePrivacyString { get; set; }

        /// <summary>
        /// The setter reads the list back through the getter after storing it, and sends it to the
        /// view with a fixed size of 121 by 112.
        /// </summary>
        public string[] ItsSecurityOptions
        {
            get { return _securityOptions; }
            set
            {
                _securityOptions = value;
                var securityOptions = new FilterOptions("Security",
                                                        FilterTypeEnum.Security)
                    {
                        ItsOptionList = ItsSecurityOptions
                    };
                securityOptions.ItsControlSize = new System.Drawing.Size(121, 112);
                ItsFiltersView.ItsSecurityFilterControl.SetOption(securityOptions);
            }
        }
        public string ItsSecurityPropertyString { get; set; }

        public string ItsSsidPropertyString { get; set; }

        public string ItsVendorPropertyString { get; set; }

        /// <summary>
        /// Uses a new, empty FilterHandler&lt;T&gt; of its own.
        /// </summary>
        public FiltersViewController(FiltersView view) : this(view, new FilterHandler<T>())
        {
        }

        /// <summary>
        /// Raised when a rebuild finishes with no further rebuild queued, so a burst of changes
        /// raises it once, after the last completed rebuild.
        /// </summary>
        public RegisteredEventHandler<EventArgs>
            FiltersUpdatedEvent = new RegisteredEventHandler<EventArgs>();

        public FiltersViewController(FiltersView view, FilterHandler<T> handler)
        {
            // The view is assigned before Initialize because the option setters call into it.
            // HookEvents comes last, so no query is handled before the dictionaries exist.
            ItsFiltersView = view;
            ItsFilterHandler = handler;
            Initialize();
            HookEvents();
        }

        public void Dispose()
        {
            UnHookEvents();
        }

        /// <summary>
        /// Repeating a query whose hash key is already present does nothing, so the same filter is
        /// never built twice; doAnd is passed unchanged to CreateBinaryFilter.
        /// </summary>
        private void AddFilterToCollection(string filterQuery, IDictionary<int, IFilter<T>> coll, bool doAnd)
        {
            int key = filterQuery.GetHashCode();
            if (coll.ContainsKey(key))
            {
                return;
            }
            IFilter<T> filter = ItsFilterHandler.CreateBinaryFilter(filterQuery, doAnd);
            coll.Add(key, filter);
        }

        /// <summary>
        /// Runs on a worker thread with the snapshot array from ReconfigureFilters, whose order is
        /// channel, security, text, network type, and that order sets the merge order.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var snapshots = (Dictionary<int, IFilter<T>>[])e.Argument;
            ConfigureFilter(snapshots[0]);
            ConfigureFilter(snapshots[1]);
            ConfigureFilter(snapshots[2]);
            ConfigureFilter(snapshots[3]);
        }

        /// <summary>
        /// _rebuildRunning is true while a worker is active. _rebuildPending records that another
        /// change arrived meanwhile, so only one worker runs at a time and the latest state still
        /// gets one more rebuild.
        /// </summary>
        private bool _rebuildRunning;
        private bool _rebuildPending;

        /// <summary>
        /// Detaches from the finished worker, then either starts the queued rebuild from the
        /// dictionaries as they are now or raises FiltersUpdatedEvent. When ReconfigureFilters was
        /// called on the UI thread, BackgroundWorker raises this back on that thread.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            worker.DoWork -= BackgroundWorker_DoWork;
            worker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
            _rebuildRunning = false;
            if (_rebuildPending)
            {
                _rebuildPending = false;
                ReconfigureFilters();
                return;
            }
            FiltersUpdatedEvent.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gathers one group into a temporary handler first so the group is merged as a whole.
        /// Example: the channel group is empty and security has two filters, so Count is 0 and
        /// security's collection is assigned directly; a text group with one filter is then passed
        /// to AndFiltersWith. Empty groups are skipped.
        /// </summary>
        private void ConfigureFilter(Dictionary<int, IFilter<T>> filters)
        {
            var tmpHandler = new FilterHandler<T>();
            foreach (var filter in filters.Values)
            {
                tmpHandler.MyFilterCollection.Add(filter);
            }

            if (ItsFilterHandler.MyFilterCollection.Count < 1)
            {
                ItsFilterHandler.MyFilterCollection = tmpHandler.MyFilterCollection;
            }
            else if (tmpHandler.MyFilterCollection.Count > 0)
            {
                ItsFilterHandler.AndFiltersWith(tmpHandler.MyFilterCollection);
            }
        }

        /// <summary>
        /// Every control in the collection is cast to FilterTab, so it must hold only tabs. Each
        /// tab loses the removal handler for its filter type before it is disposed.
        /// </summary>
        private void DisposeFilterPanels(Control.ControlCollection controls, EventHandler<EventArgs> eventHandler)
        {
            foreach (FilterTab control in controls)
            {
                switch (control.ItsFilterType)
                {
                    case (FilterTypeEnum.Channel):
                        control.FilterRemovedEventEventHandler.ItsEvent -= ChannelFilterControl_FilterTabRemoved;
                        break;
                    case (FilterTypeEnum.NetworkType):
                        control.FilterRemovedEventEventHandler.ItsEvent -= NetworkTypeFilterControl_FilterTabRemoved;
                        break;
                    case (FilterTypeEnum.Security):
                        control.FilterRemovedEventEventHandler.ItsEvent -= SecurityFilterControl_FilterTabRemoved;
                        break;
                    case (FilterTypeEnum.Text):
                        control.FilterRemovedEventEventHandler.ItsEvent -= TextFilterControl_FilterTabRemoved;
                        break;
                }
                control.Dispose();
            }
        }

        /// <summary>
        /// Returns the first tab of any filter type whose text equals the query, or null when none
        /// does.
        /// </summary>
        private FilterTab GetOldFilterTab(string query, Control.ControlCollection controls)
        {
            foreach (FilterTab filterTab in controls)
            {
                if (filterTab.ItsText.Equals(query))
                {
                    return filterTab;
                }
            }
            return null;
        }

        /// <summary>
        /// All four option controls share one handler, which dispatches on the event's filter type.
        /// </summary>
        private void HookEvents()
        {
            ItsFiltersView.ItsTextFilterControl.FilterQueryAvailableEventHandler.ItsEvent +=
                FiltersView_FilterQueryAvailableEvent;
            ItsFiltersView.ItsNetworkTypeFilterControl.FilterQueryAvailableEventHandler.ItsEvent +=
                FiltersView_FilterQueryAvailableEvent;
            ItsFiltersView.ItsSecurityFilterControl.FilterQueryAvailableEventHandler.ItsEvent +=
                FiltersView_FilterQueryAvailableEvent;
            ItsFiltersView.ItsChannelFilterControl.FilterQueryAvailableEventHandler.ItsEvent +=
                FiltersView_FilterQueryAvailableEvent;
        }

        private void FiltersView_FilterQueryAvailableEvent(object sender,
                                                           FilterQueryEventArgs e)
        {
            switch (e.ItsFilterType)
            {
                case (FilterTypeEnum.Text):
                    HandleTextFilterQuery(e);
                    break;
                case (FilterTypeEnum.Channel):
                    HandleChannelFilterQuery(e);
                    break;
                case (FilterTypeEnum.NetworkType):
                    HandleNetworkTypeFilterQuery(e);
                    break;
                case (FilterTypeEnum.Security):
                    HandleSecurityFilterQuery(e);
                    break;
            }
        }

        private void Initialize()
        {
            ItsCurrentTextFilters = new Dictionary<int, IFilter<T>>();
            ItsCurrentChannelFilters = new Dictionary<int, IFilter<T>>();
            ItsCurrentSecurityFilters = new Dictionary<int, IFilter<T>>();
            ItsCurrentNetworkTypeFilters = new Dictionary<int, IFilter<T>>();
            ItsSecurityOptions = new[]
                                     {
                                         "WPA-Personal",
                                         "WPA-Enterprise", "WPA2-Personal",
                                         "WPA2-Enterprise", "WEP", "Open",
                                     };

            ItsNetworkTypeOptions = new[]
                                        {
                                            "Infrastructure", "Adhoc"
                                        };

            ItsChannelOptions = new[]
                                    {
                                       "2.4 GHz Band",
                                       "5 GHz Band"
                                    };

            ItsSsidPropertyString = "ItsSsid";
            ItsVendorPropertyString = "ItsVendor";
            ItsSecurityPropertyString = "ItsSecurity";
            ItsChannelPropertyString = "ItsChannel";
            ItsNetworkTypePropertyString = "ItsNetworkType";
            ItsNonePrivacyString = "None";   
        }

        private void HandleChannelFilterQuery(FilterQueryEventArgs e)
        {
            // A blank or whitespace-only query is ignored, leaving the current channel filter in
            // place; ItsQueryString must not be null, because Trim is called on it.
            if (String.IsNullOrEmpty(e.ItsQueryString.Trim()))
            {
                return;
            }
            // The two band options become ranges: "1-14" keeps table channels 1 to 14 and "36-165"
            // keeps every 5 GHz entry. Any other text, such as "1, 6, 11", is parsed as typed.
            switch (e.ItsQueryString)
            {
                case "2.4 GHz Band":
                    SetupChannelFilter("1-14");
                    break;
                case "5 GHz Band":
                    SetupChannelFilter("36-165");
                    break;
                default:
                    SetupChannelFilter(e.ItsQueryString);
                    break;
            }
        }

        private void HandleNetworkTypeFilterQuery(FilterQueryEventArgs e)
        {
            // Builds for example "ItsNetworkType = Adhoc". Disabling rebuilds the identical text,
            // so its hash key matches the one added on enable.
            string filterQuery = string.Format("{0} = {1}", ItsNetworkTypePropertyString, e.ItsQueryString);
            if (e.ItsFilterEnableFlag)
            {
                AddFilterToCollection(filterQuery, ItsCurrentNetworkTypeFilters, false);
            }
            else
            {
                RemoveFilterFromCollection(filterQuery, ItsCurrentNetworkTypeFilters);
            }

            // Enabling creates a new tab; disabling looks up the existing tab by its text, which
            // is the option name.
            FilterTab filterTab = e.ItsFilterEnableFlag
                                      ? new FilterTab(e.ItsQueryString, true, FilterTypeEnum.NetworkType)
                                      : GetOldFilterTab(e.ItsQueryString, ItsFiltersView.FilterTabs);
            // The removal handler is attached on enable and detached before disposal on disable,
            // so a disposed tab keeps no handler pointing at this controller.
            if (e.ItsFilterEnableFlag)
            {
                filterTab.FilterRemovedEventEventHandler.ItsEvent += NetworkTypeFilterControl_FilterTabRemoved;
                ItsFiltersView.InsertFilterTab(filterTab);
            }
            else
            {
                filterTab.FilterRemovedEventEventHandler.ItsEvent -= NetworkTypeFilterControl_FilterTabRemoved;
                ItsFiltersView.RemoveFilterTab(filterTab);
                filterTab.Dispose();
            }

            ReconfigureFilters();
        }

        private void HandleSecurityFilterQuery(FilterQueryEventArgs e)
        {
            // Same add-or-remove flow as the network type handler, with queries such as
            // "ItsSecurity = WEP" and security option names as the tab text.
            string filterQuery = string.Format("{0} = {1}",
                                               ItsSecurityPropertyString, e.ItsQueryString);
            if (e.ItsFilterEnableFlag)
            {
                AddFilterToCollection(filterQuery, ItsCurrentSecurityFilters, false);
            }
            else
            {
                RemoveFilterFromCollection(filterQuery, ItsCurrentSecurityFilters);
            }

            FilterTab filterTab = e.ItsFilterEnableFlag
                                      ? new FilterTab(e.ItsQueryString, true, FilterTypeEnum.Security)
                                      : GetOldFilterTab(e.ItsQueryString, ItsFiltersView.FilterTabs);
            if (e.ItsFilterEnableFlag)
            {
                filterTab.FilterRemovedEventEventHandler.ItsEvent += SecurityFilterControl_FilterTabRemoved;
                ItsFiltersView.InsertFilterTab(filterTab);
            }
            else
            {
                filterTab.FilterRemovedEventEventHandler.ItsEvent -= SecurityFilterControl_FilterTabRemoved;
                ItsFiltersView.RemoveFilterTab(filterTab);
                filterTab.Dispose();
            }

            ReconfigureFilters();
        }

        private void HandleTextFilterQuery(FilterQueryEventArgs e)
        {
            ItsFiltersView.ItsTextFilterControl.ClearText();
            // An enabled query gives "contains X" and a disabled one "!contains X", and the flag
            // also sets doAnd. Example: a disabled "GUEST" gives "ItsSsid !contains GUEST" and
            // "ItsVendor !contains GUEST", both built with doAnd true.
            string textQuery = String.Format("{0}contains {1}",
                                             e.ItsFilterEnableFlag ? "" : "!",
                                             e.ItsQueryString);

            string filterQuery = String.Format(
                "{0} {1}", ItsSsidPropertyString, textQuery);

            AddFilterToCollection(filterQuery, ItsCurrentTextFilters, !e.ItsFilterEnableFlag);

            filterQuery = String.Format(
                "{0} {1}", ItsVendorPropertyString, textQuery);
            AddFilterToCollection(filterQuery, ItsCurrentTextFilters, !e.ItsFilterEnableFlag);

            // The tab keeps textQuery in Tag so that RemoveTextFilters can rebuild both query
            // strings and their hash keys when the tab is removed.
            FilterTab filterTab = new FilterTab(e.ItsQueryString,
                                                e.ItsFilterEnableFlag,
                                                FilterTypeEnum.Text) {Tag = textQuery};

            filterTab.FilterRemovedEventEventHandler.ItsEvent += TextFilterControl_FilterTabRemoved;
            ItsFiltersView.InsertFilterTab(filterTab);

            ReconfigureFilters();
        }

        private void ReconfigureFilters()
        {
            // While a worker runs, a change is only marked as pending; the completion handler then
            // starts one rebuild that covers every change made meanwhile.
            if (_rebuildRunning)
            {
                _rebuildPending = true;
                return;
            }
            _rebuildRunning = true;
            // Cleared here on the calling thread so that ConfigureFilter's first non-empty group
            // replaces the old collection instead of being merged into it.
            ItsFilterHandler.ClearFilters();
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            // The worker gets copies of the dictionaries, so UI handlers can add or remove filters
            // while it runs without changing the collections it enumerates.
            backgroundWorker.RunWorkerAsync(new[]
                {
                    new Dictionary<int, IFilter<T>>(ItsCurrentChannelFilters),
                    new Dictionary<int, IFilter<T>>(ItsCurrentSecurityFilters),
                    new Dictionary<int, IFilter<T>>(ItsCurrentTextFilters),
                    new Dictionary<int, IFilter<T>>(ItsCurrentNetworkTypeFilters)
                });
        }

        private void RemoveChannelFilters()
        {
            // Returns early when there are no channel filters or no tab, which also stops a second
            // call from disposing the same tab again.
            if (ItsCurrentChannelFilters.Count == 0 || _channelFilterTab == null)
            {
                return;
            }
            ItsCurrentChannelFilters.Clear();
            ItsFiltersView.RemoveFilterTab(_channelFilterTab);
            _channelFilterTab.FilterRemovedEventEventHandler.ItsEvent -= ChannelFilterControl_FilterTabRemoved;
            _channelFilterTab.Dispose();
        }

        /// <summary>
        /// Removing a query that was never added does nothing.
        /// </summary>
        private void RemoveFilterFromCollection(string filterQuery, IDictionary<int, IFilter<T>> coll)
        {
            IFilter<T> filter;
            int key = filterQuery.GetHashCode();
            if (!coll.TryGetValue(key, out filter))
            {
                return;
            }
            coll.Remove(key);
        }

        /// <summary>
        /// sender must be a text tab whose Tag holds the "contains" or "!contains" text set in
        /// HandleTextFilterQuery. Both entries are removed, then the tab is removed and a rebuild
        /// starts. The tab is returned so the caller can detach its handler and dispose it.
        /// </summary>
        private FilterTab RemoveTextFilters(object sender, Dictionary<int, IFilter<T>> filters)
        {
            var filterTab = (FilterTab)sender;
            string tag = filterTab.Tag.ToString();
            string filterQuery = String.Format(
                "{0} {1}", ItsSsidPropertyString, tag);

            RemoveFilterFromCollection(filterQuery, filters);
            filterQuery = String.Format(
                "{0} {1}", ItsVendorPropertyString, tag);
            RemoveFilterFromCollection(filterQuery, filters);

            ItsFiltersView.RemoveFilterTab(filterTab);
            ReconfigureFilters();
            return filterTab;
        }

        private void SetupChannelFilter(string channelQuery)
        {
            // An unparseable query yields an empty set. The old channel filter is still removed
            // below, so the channel group ends up empty.
            HashSet<int> channels = ChannelParser.ParseChannelString(channelQuery);

            ItsFiltersView.ItsChannelFilterControl.ClearText();
            // Old channel filters and their tab are dropped first, so each query replaces the
            // whole channel selection instead of adding to it.
            RemoveChannelFilters();

            if (channels.Count > 0)
            {
                foreach (var channel in channels)
                {
                    string queryString = String.Format(
                        "{0} = {1}", ItsChannelPropertyString, channel);
                    IFilter<T> filter = ItsFilterHandler.CreateBinaryFilter(queryString, false);
                    // The dictionary is empty at this point and the HashSet holds distinct
                    // channels, so each channel number is added once as its key.
                    ItsCurrentChannelFilters.Add(channel, filter);
                }
                // The tab and the control show the normalized form; for example, input "1,2,3,6"
                // is shown as "1-3, 6".
                var channelString = ChannelParser.CreateChannelString(channels);
                _channelFilterTab = new FilterTab(channelString,
                                                  true,
                                                  FilterTypeEnum.Channel);
                _channelFilterTab.FilterRemovedEventEventHandler.ItsEvent += ChannelFilterControl_FilterTabRemoved;
                ItsFiltersView.InsertFilterTab(_channelFilterTab);
                ItsFiltersView.ItsChannelFilterControl.SetText(channelString);
            }
            ReconfigureFilters();
        }

        /// <summary>
        /// Only unchecks the option whose name matches the removed tab's text; the filter
        /// dictionaries are not changed here.
        /// </summary>
        private void SecurityFilterControl_FilterTabRemoved(object sender,
                                                            EventArgs e)
        {
            var filterTab = (FilterTab)sender;
            for (int i = 0; i < ItsSecurityOptions.Length; i++)
            {
                if (ItsSecurityOptions[i].Equals(filterTab.ItsText))
                {
                    ItsFiltersView.ItsSecurityFilterControl.UncheckOptionAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Removes both text filters and the tab, then detaches the handler and disposes the tab
        /// returned by RemoveTextFilters.
        /// </summary>
        private void TextFilterControl_FilterTabRemoved(object sender, EventArgs e)
        {
            var filterTab = RemoveTextFilters(sender, ItsCurrentTextFilters);
            filterTab.FilterRemovedEventEventHandler.ItsEvent -= TextFilterControl_FilterTabRemoved;
            filterTab.Dispose();
        }

        private void NetworkTypeFilterControl_FilterTabRemoved(object sender, EventArgs e)
        {
            var filterTab = (FilterTab)sender;
            for (int i = 0; i < ItsNetworkTypeOptions.Length; i++)
            {
                if (ItsNetworkTypeOptions[i].Equals(filterTab.ItsText))
                {
                    ItsFiltersView.ItsNetworkTypeFilterControl.UncheckOptionAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Drops the channel filters and their tab, resets the channel control, then rebuilds.
        /// </summary>
        private void ChannelFilterControl_FilterTabRemoved(object sender, EventArgs e)
        {
            RemoveChannelFilters();
            ItsFiltersView.ItsChannelFilterControl.ClearAll();
            ReconfigureFilters();
        }

        /// <summary>
        /// Detaches the same four handlers that HookEvents attached, then disposes every tab still
        /// in the view.
        /// </summary>
        private void UnHookEvents()
        {
            ItsFiltersView.ItsTextFilterControl.FilterQueryAvailableEventHandler.ItsEvent -=
                FiltersView_FilterQueryAvailableEvent;
            ItsFiltersView.ItsNetworkTypeFilterControl.FilterQueryAvailableEventHandler.ItsEvent -=
                FiltersView_FilterQueryAvailableEvent;
            ItsFiltersView.ItsSecurityFilterControl.FilterQueryAvailableEventHandler.ItsEvent -=
                FiltersView_FilterQueryAvailableEvent;
            ItsFiltersView.ItsChannelFilterControl.FilterQueryAvailableEventHandler.ItsEvent -=
                FiltersView_FilterQueryAvailableEvent;
            DisposeFilterPanels(ItsFiltersView.FilterTabs, null);
        }
    }
}
