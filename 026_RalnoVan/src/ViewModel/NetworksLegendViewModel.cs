/*
 * Maintains the legend list for a data-over-time view. On each WiFi data event it rebuilds the
 * legend items from the rows marked for graphing, names and colors them, and keeps the user's
 * selected access point selected across rebuilds. Selection changes in the collection view are
 * published as NetworkSelectedEvent. The group type from SelectedGroupTypeSynchronizer decides
 * both which rows are read and how many access points each row contributes. Color scheme changes
 * only refresh ItsColorScheme from the StyleProvider, and Dispose removes the WiFi subscription
 * and the selection handler.
 */
using RalnoVan.Chrome;
using RalnoVan.Controller;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Interface;
using RalnoVan.Local.Wifi;
using RalnoVan.View;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Helpers;
using RalnoVan.WiFi.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.ViewModel
{
    public class NetworksLegendViewModel : NotificationObject, IDisposable
    {
        private ObservableCollection<WifiTableRow> wifiTableRows;

        public ObservableCollection<WifiTableRow> ItsWifiTableRows
        {
            get { return wifiTableRows; }
            set { wifiTableRows = value;  RaisePropertyChanged(() => ItsWifiTableRows); }
        }

        /// <summary>
        /// Backing list of the collection view; it is cleared and refilled in place on every data
        /// update, so the view keeps the same source object.
        /// </summary>
        internal ObservableCollection<DataOverTimeLegendItem> legendItems;
        private CollectionViewSource legendItemsCollectionViewSource;

        public CollectionViewSource ItsLegendItemsCollectionViewSource
        {
            get { return legendItemsCollectionViewSource; }
            set { legendItemsCollectionViewSource = value;  RaisePropertyChanged(() => ItsLegendItemsCollectionViewSource); }
        }

        private readonly SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer;
        private readonly IEventAggregator eventAggregator;
        private AbstractColorScheme colorScheme;
        private readonly StyleProvider styleProvider;
        private readonly IDecoratedWiFiDataProvider _decoratedDataProvider;
        private SubscriptionToken wifiDataUpdatedSubscriber;
        /// <summary>
        /// Remembered across rebuilds so that the matching new legend item can be made current
        /// again after the list is cleared.
        /// </summary>
        internal IAccessPoint lastSelectedAccessPoint;

        public AbstractColorScheme ItsColorScheme
        {
            get { return colorScheme; }
            set { colorScheme = value;  RaisePropertyChanged(() => ItsColorScheme); }
        }

        public NetworksLegendViewModel(IEventAggregator eventAggregator,
            SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer,
            StyleProvider styleProvider,
            IDecoratedWiFiDataProvider decoratedWiFiDataProvider)
        {
            this.selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            this.styleProvider = styleProvider;
            this.eventAggregator = eventAggregator;
            this._decoratedDataProvider = decoratedWiFiDataProvider;
            InitializeLegendItems();
            SetupSubscriptions();
        }

        private void InitializeLegendItems()
        {
            ItsColorScheme = styleProvider.ItsDisplayColorScheme;

            legendItems = new ObservableCollection<DataOverTimeLegendItem>();

            ItsLegendItemsCollectionViewSource = new CollectionViewSource
            {
                Source = legendItems
            };
        }
        
        private void SetupSubscriptions()
        {
            var token = eventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(HandleColorSchemeChanged);
            // The last two arguments deliver events on the UI thread and keep a strong reference
            // to this subscriber; the token is stored so Dispose can unsubscribe.
            this.wifiDataUpdatedSubscriber = eventAggregator
                .GetEvent<WifiDataAvailableEvent>()
                .Subscribe(HandleWiFiDataUpdated, ThreadOption.UIThread, true);

            // The view comes from the CollectionViewSource created in InitializeLegendItems, so
            // that method must run before this line.
            this.ItsLegendItemsCollectionViewSource.View.CurrentChanged += HandleItsLegendItemsCollectionViewSourceStateChanged;
        }

        internal void HandleItsLegendItemsCollectionViewSourceStateChanged(object sender, EventArgs e)
        {
            DataOverTimeLegendItem selectedItem = this.ItsLegendItemsCollectionViewSource.View.CurrentItem as DataOverTimeLegendItem;
            // A null current item, or one that is not a DataOverTimeLegendItem, publishes a null
            // access point.
            this.lastSelectedAccessPoint = selectedItem?.ItsAccessPoint;
            eventAggregator.GetEvent<NetworkSelectedEvent>().Publish(this.lastSelectedAccessPoint);
        }

        internal void HandleWiFiDataUpdated(WifiTableRowListEventArgs args)
        {
            // Detaching the handler stops Clear and MoveCurrentTo from publishing selection events
            // and from overwriting lastSelectedAccessPoint while the list is rebuilt; it is
            // reattached after the using block.
            ItsLegendItemsCollectionViewSource.View.CurrentChanged -= HandleItsLegendItemsCollectionViewSourceStateChanged;
            // DeferRefresh holds back the view's refresh until the using block ends, so the
            // cleared and refilled list is refreshed once rather than per change.
            using (ItsLegendItemsCollectionViewSource.DeferRefresh())
            {
                DataOverTimeLegendItem lastSelectedItem = null;
                this.legendItems.Clear();
                foreach (var row in GetWifiTableEntriesToLog(args))
                {
                    foreach (var accessPoint in GetWifiTableEntriesAccessPoints(row))
                    {
                        DataOverTimeLegendItem item = GetDataOverTimeLegendItemFromWifiTableEntry(row, accessPoint);
                        // The match uses the access point's own Equals; when nothing matches,
                        // lastSelectedItem stays null.
                        if(accessPoint.Equals(this.lastSelectedAccessPoint))
                        {
                            lastSelectedItem = item;
                        }
                        legendItems.Add(item);
                    }
                }
                // With no match this moves the current position to null, clearing the view's
                // selection without publishing an event because the handler is detached.
                ItsLegendItemsCollectionViewSource.View.MoveCurrentTo(lastSelectedItem);
            }
            ItsLegendItemsCollectionViewSource.View.CurrentChanged += HandleItsLegendItemsCollectionViewSourceStateChanged;
        }

        private IEnumerable<IAccessPoint> GetWifiTableEntriesAccessPoints(IWifiTableRow row)
        {
            // A row with an empty access point list contributes no legend items in either mode.
            if (!row.ItsGroupApList.Any())
            {
                return new List<IAccessPoint>();
            }

            // For example, a row with three access points gives three items under None and one
            // item, its first, under Group; any other group type gives none.
            switch (this.selectedGroupTypeSynchronizer.ItsSelectedGroupType)
            {
                case GroupType.None: //Show All Case when one access point one row is displayed
                    return row.ItsGroupApList;
                case GroupType.Group:
                    return new List<IAccessPoint> { row.ItsGroupApList.First() };
                default:
                    return new List<IAccessPoint>();
            }
        }

        private IEnumerable<IWifiTableRow> GetWifiTableEntriesToLog(WifiTableRowListEventArgs args)
        {
            // Starts empty so group types other than None and Group yield no rows; in both handled
            // cases null rows and rows whose ItsGraphFlag is false are filtered out lazily.
            IEnumerable<IWifiTableRow> entries = new List<IWifiTableRow>();

            switch (this.selectedGroupTypeSynchronizer.ItsSelectedGroupType)
            {
                case GroupType.None: //Show All Case when one access point one row is displayed
                    entries = args.ItsWifiTableData.ItsEssidRows.Where(a => a != null && a.ItsGraphFlag);
                    break;
                case GroupType.Group:
                    entries = args.ItsWifiTableData.ItsRadioRows.Where(a => a != null && a.ItsGraphFlag);
                    break;
            }
            return entries;
        }

        private DataOverTimeLegendItem GetDataOverTimeLegendItemFromWifiTableEntry(IWifiTableRow row, IAccessPoint accessPoint)
        {
            string legendItemName = string.Empty;
            switch (this.selectedGroupTypeSynchronizer.ItsSelectedGroupType)
            {
                case GroupType.None:
                    string accessPointAlias = accessPoint.GetAlias();
                    // A null, empty or whitespace alias falls back to the access point's SSID.
                    legendItemName = !string.IsNullOrWhiteSpace(accessPointAlias) ? accessPointAlias : accessPoint.ItsSsid;
                    break;
                case GroupType.Group:
                    // Grouped rows take their name from the row's network data group rather than
                    // from the access point.
                    legendItemName = row.ItsNetworkDataGroup.ItsAlias;
                    break;
            }
            
            // When the provider has no decoration for this access point, the method returns null
            // instead of a legend item.
            var dataDecoration = _decoratedDataProvider.TryGetDecoratedRadioForAp(accessPoint);
            if(dataDecoration == null)
            {
                return null;
            }
            Color color = dataDecoration.ItsColor.ToColor();
            return new DataOverTimeLegendItem(
                legendItemName,
                color,
                accessPoint);
        }

        private void HandleColorSchemeChanged(EventArgs args)
        {
            ItsColorScheme = styleProvider.ItsDisplayColorScheme;
        }

        /// <summary>
        /// The WiFi subscription holds a strong reference, so without this call the view model
        /// keeps receiving data updates and the selection handler stays attached.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        private void UnsubscribeFromEvents()
        {
            this.eventAggregator.GetEvent<WifiDataAvailableEvent>().Unsubscribe(this.wifiDataUpdatedSubscriber);
            this.ItsLegendItemsCollectionViewSource.View.CurrentChanged -= HandleItsLegendItemsCollectionViewSourceStateChanged;
        }
    }
}
