/*
 * Supplies the rows for the WiFi table view. It keeps an ESSID row list and a radio row list,
 * which come from WifiDataAvailableEvent. Whichever list matches the group type selected in the
 * synchronizer is copied into an observable collection behind a CollectionViewSource. It also
 * handles events for group type, playback source, display mode and colour scheme changes, and
 * publishes requests for display mode, checked APs and starred networks. The sort order comes from
 * application settings.
 */
using RalnoVan.Chrome;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Interface;
using RalnoVan.Local.Wifi;
using RalnoVan.Local.Wifi.Event;
using RalnoVan.View;
using RalnoVan.Model;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Resources.Properties;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System;

namespace RalnoVan.Controller {
   using Settings = RalnoVan.Properties.Settings;
   public class WifiTableController : NotificationObject, IDisposable {
      private readonly IEventAggregator ItsEventAggregator;
      private readonly SelectedGroupTypeSynchronizer ItsGroupTypeSynchronizer;
      /// <summary>
      /// Each subscription token is kept so that TeardownEventHandlers can unsubscribe the matching
      /// handler on Dispose.
      /// </summary>
      private SubscriptionToken wifiDataAvailableToken;
      private bool _isAllowedApAliasEditingFlag;
      private bool isPlaybackDataSourceOldFile;
      /// <summary>
      /// After a data event these fields refer to the lists carried by the event itself, not to
      /// copies, so clearing them empties those same lists.
      /// </summary>
      protected IList<IWifiTableRow> _radioRows;
      protected IList<IWifiTableRow> _essidRows;
      private SubscriptionToken playbackDataSourceChangedToken;
      private SubscriptionToken selectedGroupTypeChangedToken;
      private SubscriptionToken wifiDisplayModeChangedToken;
      private WiFi.Enums.GroupType selectedGroupType;
      private CollectionDisplayModeEnum currentWifiDisplayMode;
      private readonly StyleProvider ItsStyleProvider;
      private AbstractColorScheme colorScheme;
      private SubscriptionToken colorSchemeChangedToken;
      /// <summary>
      /// The view source wraps ItsWifiTableRows and holds the sort description, so sorting applies
      /// to the bound view while the collection keeps insertion order.
      /// </summary>
      private CollectionViewSource _tableCollectionViewSource;
      private ObservableCollection<IWifiTableRow> _wifiTableRows;
      public CollectionViewSource ItsTableCollectionViewSource
      {
         get { return _tableCollectionViewSource; }
         private set { _tableCollectionViewSource = value; }
      }
      public ObservableCollection<IWifiTableRow> ItsWifiTableRows {
         get { return _wifiTableRows; }
         private set { _wifiTableRows = value; }
      }
      /// <summary>
      /// Bound by the view. The setter raises a change notification even when the value hasn't
      /// changed.
      /// </summary>
      public bool ItsAllowApAliasEditingFlag {
         get { return _isAllowedApAliasEditingFlag; }
         set {
            _isAllowedApAliasEditingFlag = value;
            RaisePropertyChanged(() => ItsAllowApAliasEditingFlag);
         }
      }
      public CollectionDisplayModeEnum ItsWifiDisplayMode {
         get { return currentWifiDisplayMode; }
         set {
            currentWifiDisplayMode = value;
            RaisePropertyChanged(() => ItsWifiDisplayMode);
         }
      }
      public AbstractColorScheme ItsColorScheme {
         get { return colorScheme; }
         set {
            colorScheme = value;
            RaisePropertyChanged(() => ItsColorScheme);
         }
      }
      public WiFi.Enums.GroupType ItsGroupType {
         get { return selectedGroupType; }
         set {
            selectedGroupType = value;
            RaisePropertyChanged(() => ItsGroupType);
         }
      }
      /// <summary>
      /// SetupVariables runs before SetupEventHandlers so that the lists, the collection and the
      /// view source exist before any handler can use them.
      /// </summary>
      public WifiTableController(IEventAggregator eventAggregator, SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, StyleProvider styleProvider) {
         ItsEventAggregator = eventAggregator;
         ItsGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
         ItsStyleProvider = styleProvider;

         SetupVariables();
         SetupEventHandlers();
      }

      private void SetupVariables() {
         _essidRows = new List<IWifiTableRow>();
         _radioRows = new List<IWifiTableRow>();
         ItsWifiTableRows = new ObservableCollection<IWifiTableRow>();

         var tableCollectionViewSource = new CollectionViewSource {
            Source = ItsWifiTableRows
         };
         ItsTableCollectionViewSource = tableCollectionViewSource;
         ItsColorScheme = ItsStyleProvider.ItsDisplayColorScheme;
         // This is only an initial copy of the group type. UpdateWifiTableRows and
         // SetPlaybackDataSourceBasedFlags read the synchronizer directly instead.
         ItsGroupType = ItsGroupTypeSynchronizer.ItsSelectedGroupType;
         SortDescriptionInit();
      }

      private void SetupEventHandlers() {
         wifiDataAvailableToken = ItsEventAggregator.GetEvent<WifiDataAvailableEvent>().Subscribe(WifiDataAvailableEventHandler, true);
         selectedGroupTypeChangedToken = ItsEventAggregator.GetEvent<GroupTypeChangedEvent>().Subscribe(GroupTypeChanged);
         playbackDataSourceChangedToken = ItsEventAggregator.GetEvent<PlaybackDataSourceChangedEvent>().Subscribe(PlaybackDataSourceChangedEventHandler);
         wifiDisplayModeChangedToken = ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Subscribe(ModeChanged);
         colorSchemeChangedToken = ItsEventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(ColorSchemeChanged);
      }

      private void TeardownEventHandlers() {
         ItsEventAggregator.GetEvent<WifiDataAvailableEvent>().Unsubscribe(wifiDataAvailableToken);
         ItsEventAggregator.GetEvent<GroupTypeChangedEvent>().Unsubscribe(selectedGroupTypeChangedToken);
         ItsEventAggregator.GetEvent<PlaybackDataSourceChangedEvent>().Unsubscribe(playbackDataSourceChangedToken);
         ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Unsubscribe(wifiDisplayModeChangedToken);
         ItsEventAggregator.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(colorSchemeChangedToken);
      }

      private void SortDescriptionInit() {
         // If the saved sort property name isn't a property of WifiTableRow, for example a stale
         // name, no sort is applied and the table keeps insertion order.
         if (typeof(WifiTableRow).GetProperty(Settings.Default._wifiTableSortProperty) == null) {
            return;
         }
         var sortDescription = new SortDescription(Settings.Default._wifiTableSortProperty, Settings.Default._wifiTableSortDirection);
         ItsTableCollectionViewSource.SortDescriptions.Add(sortDescription);
      }

      /// <summary>
      /// Sets the header checkbox to match the mode: None is Unchecked, Selected is Indeterminate,
      /// All is Checked. Any other value leaves the setting unchanged.
      /// </summary>
      private void ModeChanged(CollectionDisplayModeEnum mode) {
         ItsWifiDisplayMode = mode;
         switch (mode) {
            case CollectionDisplayModeEnum.None:
               Settings.Default.HeaderCheckboxCheckState = CheckBoxTristateCheckState.Unchecked;
               break;
            case CollectionDisplayModeEnum.Selected:
               Settings.Default.HeaderCheckboxCheckState = CheckBoxTristateCheckState.Indeterminate;
               break;
            case CollectionDisplayModeEnum.All:
               Settings.Default.HeaderCheckboxCheckState = CheckBoxTristateCheckState.Checked;
               break;
         }
      }

      /// <summary>
      /// This only saves the sort to settings; the live SortDescriptions are untouched. The saved
      /// sort is applied only when SortDescriptionInit runs in a new controller.
      /// </summary>
      public void SortDescriptionsChanged(string property, ListSortDirection direction) {
         Settings.Default._wifiTableSortProperty = property;
         Settings.Default._wifiTableSortDirection = direction;
      }

      private void GroupTypeChanged(SingleEventArgs<WiFi.Enums.GroupType> aGroupTypeEventArgs) {
         WiFi.Enums.GroupType changedGroupType = aGroupTypeEventArgs.ItsValue;
         ItsGroupType = changedGroupType;
         // The rows are rebuilt first and the flags recomputed after, since alias editing depends
         // on the newly selected group type.
         UpdateWifiTableRows();
         SetPlaybackDataSourceBasedFlags();
      }

      protected void PlaybackDataSourceChangedEventHandler(DataModelType dataModelType) {
         // Only files of the OldRalnoVanFile type turn off alias editing; every other source leaves
         // it on.
         isPlaybackDataSourceOldFile = dataModelType == DataModelType.OldRalnoVanFile;
         // Both lists are emptied before the rebuild, so the table shows no rows until the new
         // source sends data.
         ClearAndUpdateWifiTableRows();
         SetPlaybackDataSourceBasedFlags();
      }

      private void SetPlaybackDataSourceBasedFlags() {
         // Editing is allowed only when the synchronizer selects Radio and the source isn't an old
         // file. Radio with a new source gives true; Essid gives false whatever the source.
         ItsAllowApAliasEditingFlag = (ItsGroupTypeSynchronizer.ItsSelectedGroupType == WiFi.Enums.GroupType.Radio && (!this.isPlaybackDataSourceOldFile));
      }

      public void Dispose() {
         TeardownEventHandlers();
      }

      protected void ClearAndUpdateWifiTableRows() {
         _essidRows.Clear();
         _radioRows.Clear();
         UpdateWifiTableRows();
      }

      /// <summary>
      /// The event arguments are ignored; the scheme is always read again from the style provider.
      /// </summary>
      private void ColorSchemeChanged(EventArgs e) {
         ItsColorScheme = ItsStyleProvider.ItsDisplayColorScheme;
      }

      private void WifiDataAvailableEventHandler(WifiTableRowListEventArgs eventArgs) {
         // Both lists are replaced together, so switching group type later shows data from the
         // same event.
         _essidRows = eventArgs.ItsWifiTableData.ItsEssidRows;
         _radioRows = eventArgs.ItsWifiTableData.ItsRadioRows;
         UpdateWifiTableRows();
      }

      protected virtual void UpdateWifiTableRows() {
         // The rebuild is queued asynchronously on the UI dispatcher because the bound
         // ObservableCollection must be changed on the UI thread. The lists and the group type are
         // read when the queued work runs, not when this method is called.
         Application.Current.Dispatcher.BeginInvoke(new Action(() => {
            // The current row is saved so the selection can be restored after the rebuild. This
            // works only if the same row object is in the new data; otherwise the view ends with
            // no current item.
            var currentRow = ItsTableCollectionViewSource.View.CurrentItem;
            // DeferRefresh batches the Clear and every Add into one view refresh, so sorting runs
            // once and not once per row.
            using (ItsTableCollectionViewSource.DeferRefresh()) {
               ItsWifiTableRows.Clear();
               // Any group type other than Essid falls through to the radio rows.
               if (ItsGroupTypeSynchronizer.ItsSelectedGroupType == WiFi.Enums.GroupType.Essid) {
                  foreach (IWifiTableRow row in _essidRows) {
                     // Null entries in the incoming lists are skipped, as they are for radio rows.
                     if (row == null) { continue; }
                     ItsWifiTableRows.Add(row);
                  }
               }
               else {
                  foreach (IWifiTableRow row in _radioRows) {
                     {
                        if (row != null) { ItsWifiTableRows.Add(row); }
                     }
                  }
               }
            }
            ItsTableCollectionViewSource.View.MoveCurrentTo(currentRow);
         }));
      }

      public void SetWifiDisplayMode(CollectionDisplayModeEnum mode) {
         // Only publishes the event; ItsWifiDisplayMode changes when ModeChanged receives it, as
         // it does for changes made elsewhere.
         ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Publish(mode);
      }

      public void UpdateApDisplayMode(WifiTableRow row) {
         ItsEventAggregator.GetEvent<ApCheckedEvent>().Publish(new ApCheckedEventArgs(row));
      }

      public void UpdateStarredNetworkState(WifiTableRow tableRow, bool isStarred) {
         // Unstarring publishes null in place of the row's network group.
         INetworkDataGroup networkToBeStarred = isStarred ? tableRow.ItsNetworkDataGroup : null;
         ItsEventAggregator.GetEvent<StarredNetworkChangeRequestEvent>().Publish(networkToBeStarred);
      }
   }
}
