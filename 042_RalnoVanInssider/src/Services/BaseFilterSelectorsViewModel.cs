using System;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using ITabElement = RalnoVan.Inssider.Interfaces.ITabElement;
using IFilterTabHandler = RalnoVan.Inssider.Interfaces.IFilterTabHandler;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// Base of the view models behind the filter selector bars. Each typed filter becomes a tab in
    /// the shared filter tab list (its tag is the query); the same filter typed again re-selects its
    /// tab, and closing a tab takes it off the list. Each open tab's query filters the network
    /// groups through the group filter service the network data provider asks.
    /// </summary>
    public abstract class BaseFilterSelectorsViewModel : NotificationObject
    {
        [Import(AllowDefault = true)]
        private IFilterTabHandler _filterTabHandler;
        [Import(AllowDefault = true)]
        private NetworkDataGroupFilterService _networkDataGroupFilterService;

        public IFilterTabHandler ItsFilterTabHandler
        {
            get { return _filterTabHandler; }
            set { _filterTabHandler = value; }
        }

        protected virtual ITabElement CreateSsidTab(String title) { return NewTab(title); }
        protected virtual ITabElement CreateMacAddressTab(String title) { return NewTab(title); }
        protected virtual ITabElement CreateChannelTab(String title) { return NewTab(title); }
        protected virtual ITabElement CreateSignalTab(String title) { return NewTab(title); }
        protected virtual ITabElement CreateSecurityTab(String title) { return NewTab(title); }
        protected virtual ITabElement CreatePhyTypeTab(String title) { return NewTab(title); }

        protected void SsidFilterCommandHandler(FilterQuery filter) { AddFilterTab(filter, FilterElementType.Ssid, CreateSsidTab); }
        protected void MacAddressFilterCommandHandler(FilterQuery filter) { AddFilterTab(filter, FilterElementType.MacAddress, CreateMacAddressTab); }
        protected void ChannelFilterCommandHandler(FilterQuery filter) { AddFilterTab(filter, FilterElementType.Channel, CreateChannelTab); }
        protected void SignalFilterCommandHandler(FilterQuery filter) { AddFilterTab(filter, FilterElementType.Signal, CreateSignalTab); }
        protected void SecurityFilterCommandHandler(FilterQuery filter) { AddFilterTab(filter, FilterElementType.Security, CreateSecurityTab); }
        protected void PhyTypeFilterCommandHandler(FilterQuery filter) { AddFilterTab(filter, FilterElementType.PhyType, CreatePhyTypeTab); }

        protected void RemoveSsidCommandHandler(ITabElement tab) { RemoveFilterTab(tab); }
        protected void RemoveMacCommandHandler(ITabElement tab) { RemoveFilterTab(tab); }
        protected void RemoveChannelCommandHandler(ITabElement tab) { RemoveFilterTab(tab); }
        protected void RemoveSignalCommandHandler(ITabElement tab) { RemoveFilterTab(tab); }
        protected void RemoveSecurityCommandHandler(ITabElement tab) { RemoveFilterTab(tab); }
        protected void RemovePhyTypeFilter(ITabElement tab) { RemoveFilterTab(tab); }

        private ITabElement NewTab(String title)
        {
            return new BaseFilterTab(title) { ItsRemoveCallbackDelegate = RemoveFilterTab };
        }

        /// <summary>
        /// Empty text adds nothing. A query of the same field, direction and text (ignoring case)
        /// as an open tab re-selects that tab instead of adding another.
        /// </summary>
        private void AddFilterTab(FilterQuery filter, FilterElementType filterElementType, Func<String, ITabElement> createTab)
        {
            if (filter == null || string.IsNullOrWhiteSpace(filter.ItsQueryString) || _filterTabHandler == null)
            {
                return;
            }
            filter.ItsFilterElementType = filterElementType;
            var openTab = _filterTabHandler.SearchTabByTag(filter);
            if (openTab != null)
            {
                openTab.Reselect();
                return;
            }
            var tab = createTab(filter.ItsQueryString.Trim());
            tab.ItsTag = filter;
            _filterTabHandler.AddTab(tab);
            if (_networkDataGroupFilterService != null)
            {
                _networkDataGroupFilterService.AddQuery(filter);
            }
        }

        private void RemoveFilterTab(ITabElement tab)
        {
            if (_filterTabHandler != null && tab != null)
            {
                _filterTabHandler.RemoveTab(tab);
                if (_networkDataGroupFilterService != null)
                {
                    _networkDataGroupFilterService.RemoveQuery(tab.ItsTag as FilterQuery);
                }
            }
        }
    }
}
