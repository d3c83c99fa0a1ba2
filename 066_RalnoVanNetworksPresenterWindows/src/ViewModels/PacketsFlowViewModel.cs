/*
 * Holds the packets shown for one selected client Wi-Fi event and lets the user save them or open
 * them in an external analyzer. Event aggregator subscriptions drive loading. A flow request, or
 * an update to the currently selected event, clears the list and refills it from the packet list
 * service. Scanning state changes clear either the list or the visibility flag. The export command
 * toggles a popup whose items are built once at construction. Picking an item goes through the
 * selected-item setter, which leads either to a save dialog or to an auto-named file opened in a
 * tool. The constructor's call order matters because the view sources and popup items wrap
 * collections and services set up first.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Enums;
using RalnoVan.NetworksPresenter.Windows.Helpers.Converters;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class PacketsFlowViewModel : NotificationObject
    {
        /// <summary>
        /// Event hub used both to receive flow-request, scanning and event-update notifications and
        /// to publish the save banner.
        /// </summary>
        private readonly IEventAggregator ItsEventAggregator;
        private readonly IPacketListService ItsPacketListService;
        /// <summary>
        /// Writes the current packet array to disk; its DirectoryPath also decides where auto-named
        /// exports go.
        /// </summary>
        private readonly IPcapWriterService ItsPcapWriter;
        private readonly ILaunchEyePaService ItsLaunchEyePaService;
        private readonly ILaunchWiresharkService ItsLaunchWiresharkService;
        private readonly ILaunchOmnipeekService ItsLaunchOmnipeekService;

        /// <summary>
        /// Backing list exposed through ItsPacketsCollectionViewSource; every load clears it before
        /// refilling, so it holds packets for one event at a time.
        /// </summary>
        private ObservableCollection<PacketMetaData> ItsPacketsCollection;
        private bool _itsHasPacketsFlag;
        private ObservableCollection<PcapSavePopupDataModel> ItsPcapSavePopupMenuItems;
        private PcapSavePopupDataModel _itsSelectedPopupMenuItem;
        private bool _itsShowPcapSavePopupFlag;
        /// <summary>
        /// The event whose packets are listed; used to match incoming updates and to build export
        /// file names.
        /// </summary>
        private ClientWiFiEventMetaData _itsSelectedWifiEvent;

        /// <summary>
        /// Set from outside and invoked after a non-empty load to scroll the packet table to its
        /// top.
        /// </summary>
        private Action<bool> _packetFlowTableScrollToTopCommand;

        public Action<bool> PacketFlowTableScrollToTopCommand
        {
            get { return _packetFlowTableScrollToTopCommand; }
            set { _packetFlowTableScrollToTopCommand = value; }
        }

        public ClientWiFiEventMetaData ItsSelectedWifiEvent
        {
            get { return _itsSelectedWifiEvent; }
            set
            {
                // Stores the new selection without raising PropertyChanged.
                if (_itsSelectedWifiEvent == value) return;
                _itsSelectedWifiEvent = value;
            }
        }

        public bool ItsHasPacketsFlag
        {
            get { return _itsHasPacketsFlag; }
            set
            {
                // The equality guard keeps redundant notifications from reaching bindings.
                if (_itsHasPacketsFlag == value) return;
                _itsHasPacketsFlag = value;
                RaisePropertyChanged(() => ItsHasPacketsFlag);
            }
        }

        public bool ItsShowPcapSavePopupFlag
        {
            get { return _itsShowPcapSavePopupFlag; }
            set
            {
                if (_itsShowPcapSavePopupFlag == value) return;
                _itsShowPcapSavePopupFlag = value;
                RaisePropertyChanged(() => ItsShowPcapSavePopupFlag);
            }
        }

        public CollectionViewSource ItsPopupMenuItemsSource { get; private set; }
        public PcapSavePopupDataModel ItsSelectedPopupMenuItem
        {
            get { return _itsSelectedPopupMenuItem; }
            set
            {
                // Because of this guard, choosing the item that is already selected does nothing;
                // the export command resets the selection to null so the same option can be picked
                // again.
                if (value == _itsSelectedPopupMenuItem) return;
                _itsSelectedPopupMenuItem = value;
                RaisePropertyChanged(() => ItsSelectedPopupMenuItem);
                // A selection change is what triggers an export; the handler ignores a null value.
                HandlePopupMenuSelectionChanged(_itsSelectedPopupMenuItem);
            }
        }

        public CollectionViewSource ItsPacketsCollectionViewSource { get; private set; }

        public DelegateCommand ItsExportPacketFlowCommand { get; private set; }
        public DelegateCommand ItsClosePacketFlowCommand { get; private set; }
        #region Constructors

        [ImportingConstructor]
        public PacketsFlowViewModel(IEventAggregator eventAggregator,
            IPacketListService packetListService, IPcapWriterService pcapWriterService,
            ILaunchEyePaService launchEyePaService, ILaunchWiresharkService launchWiresharkService,
            ILaunchOmnipeekService launchOmnipeekService)
        {
            ItsEventAggregator = eventAggregator;
            ItsLaunchEyePaService = launchEyePaService;
            ItsLaunchWiresharkService = launchWiresharkService;
            ItsPcapWriter = pcapWriterService;
            ItsPacketListService = packetListService;
            ItsLaunchOmnipeekService = launchOmnipeekService;
            // Collections must exist before InitializePacketsCollection wraps them in view
            // sources, and the popup items read the launch services assigned just above.
            InitializeCollections();
            InitializePacketsCollection();
            InitializeCommands();
            RegisterToEvents();
       }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes the collections.
        /// </summary>
        private void InitializeCollections()
        {
            ItsPacketsCollection = new ObservableCollection<PacketMetaData>();
            ItsPcapSavePopupMenuItems = new ObservableCollection<PcapSavePopupDataModel>();
            // Availability is captured once from each launch service when the items are built.
            ItsPcapSavePopupMenuItems.Add(new PcapSavePopupDataModel{ItsName = "Send to Wireshark...", ItsVisibility = true, ItsAvailability = ItsLaunchWiresharkService.IsWiresharkFoundOnPath, ItsOptionType = PcapSaveOptionsEnum.Wireshark});
            ItsPcapSavePopupMenuItems.Add(new PcapSavePopupDataModel{ItsName = "Send to Eye P.A. 🍺...", ItsVisibility = true, ItsAvailability = ItsLaunchEyePaService.IsEyePaFoundOnPath, ItsOptionType = PcapSaveOptionsEnum.EyePA});
            ItsPcapSavePopupMenuItems.Add(new PcapSavePopupDataModel{ItsName = "Send to Omnipeek...", ItsVisibility = true, ItsAvailability = ItsLaunchOmnipeekService.IsOmnipeekFoundOnPath, ItsOptionType = PcapSaveOptionsEnum.Omnipeek});
            // The plain save option is always available because it needs only a file path, not an
            // external tool.
            ItsPcapSavePopupMenuItems.Add(new PcapSavePopupDataModel{ItsName = "Save as PCAP...", ItsVisibility = true, ItsAvailability = true, ItsOptionType = PcapSaveOptionsEnum.PCAP});
        }
        /// <summary>
        /// Initializes the commands.
        /// </summary>
        private void InitializeCommands()
        {
            ItsClosePacketFlowCommand = new DelegateCommand(PacketFlowCloseCommandExecute);
            ItsExportPacketFlowCommand = new DelegateCommand(PacketFlowExportCommandExecute);
            // Starts with the popup closed and nothing selected; the null selection passes through
            // the setter, and the handler ignores it.
            ItsShowPcapSavePopupFlag = false;
            ItsSelectedPopupMenuItem = null;
        }
        /// <summary>
        /// Initializes the packets collection.
        /// </summary>
        private void InitializePacketsCollection()
        {
            ItsPacketsCollectionViewSource = new CollectionViewSource();
            ItsPacketsCollectionViewSource.Source = ItsPacketsCollection;

            ItsPopupMenuItemsSource = new CollectionViewSource();
            ItsPopupMenuItemsSource.Source = ItsPcapSavePopupMenuItems;
        }
        /// <summary>
        /// Registers to events.
        /// </summary>
        private void RegisterToEvents()
        {
            // Flow requests always reload the list, while update events reload it only when they
            // match the current selection (see HandleWiFiEventUpdatedEvent).
            ItsEventAggregator.GetEvent<PacketFlowRequestEvent>().Subscribe(HandlePacketFlowWiFiEventSelection, false);
            ItsEventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(HandleScanningStateChanged, false);
            ItsEventAggregator.GetEvent<WiFiEventUpdatedEvent>().Subscribe(HandleWiFiEventUpdatedEvent, false);
        }
        /// <summary>
        /// Packets the flow close command want executed.
        /// </summary>
        private void PacketFlowCloseCommandExecute()
        {//Close Packet Flow
            // Closing only empties the list and clears the flag; the selected event is kept.
            ItsPacketsCollection.Clear();
            ItsHasPacketsFlag = false;
        }

        private void PacketFlowExportCommandExecute()
        {
            // Each execution flips the popup, so the same command both opens and closes it.
            ItsShowPcapSavePopupFlag = !ItsShowPcapSavePopupFlag;
            // Resetting the selection lets the user choose the same option as last time, since the
            // setter ignores an unchanged value.
            ItsSelectedPopupMenuItem = null;
        }

        private void HandlePopupMenuSelectionChanged(PcapSavePopupDataModel selectedItem)
        {
            if (selectedItem == null)
                return;
            // The popup is closed before any dialog or export runs.
            ItsShowPcapSavePopupFlag = false;
            if (selectedItem.ItsOptionType == PcapSaveOptionsEnum.PCAP)
            {
                var dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.FileName = "";
                dlg.Filter = "Pcap Files (*.pcapng)|*.pcapng";

                bool? result = dlg.ShowDialog();

                // ShowDialog returns a nullable bool, and only a true result goes on. For true,
                // !result is false and the code continues. For false, !result is true and it
                // returns. For null, !result stays null, ?? true gives true, and it returns.
                if (!result ?? true)
                    return;

                // The observable list is copied into an array, so the writer gets a fixed set of
                // packets.
                var packetArray = ItsPacketsCollection.ToArray();
                string filePath = dlg.FileName;
                ItsPcapWriter.AddPacketsToPcap(packetArray, filePath, false, true);

                // Confirms the save by publishing a banner request that contains the chosen path.
                ItsEventAggregator.GetEvent<RalnoVan.Inssider.Events.ShowBannerRequestEvent>().Publish(new BannerDetails("\uE927", string.Format("Event saved as {0}", filePath), new BannerPriority(3), true, false));
            }
            else
            {
                // The other options write an auto-named file and then launch the matching tool.
                ExportPcap(selectedItem);
            }
        }

        /// <summary>
        /// Exports the pcap.
        /// </summary>
        /// <param name="selectedItem">The selected item.</param>
        private void ExportPcap(PcapSavePopupDataModel selectedItem)
        {
            // The export directory is created only when a path is set; CreateDirectory does
            // nothing if the directory already exists.
            if (ItsPcapWriter.DirectoryPath.HasValue())
            {
                DirectoryInfo directory = Directory.CreateDirectory(ItsPcapWriter.DirectoryPath);
            }

            // Slashes in the event source text would be read as path separators, so they become
            // dashes.
            string source = WiFiEventsToStringConverter.ConvertToString(ItsSelectedWifiEvent.EventSource).Replace('/', '-');
            string clientId = ItsSelectedWifiEvent.ClientDetails.First().MacAddress.ToString();
            string filename = ItsSelectedWifiEvent.Timestamp.ToString("yyyy-dd-MTHH-mm-ss");
            string fullFileName = source + "-" + clientId + "-" + filename + ".pcap";
            // Replacing colons turns a MAC such as 00:11:22:33:44:55 into 00-11-22-33-44-55,
            // because colons are not valid in Windows file names.
            string path = System.IO.Path.Combine(ItsPcapWriter.DirectoryPath, fullFileName.Replace(':', '-'));

            var packetArray = ItsPacketsCollection.ToArray();
            // The file is written before the switch, so it exists by the time a tool is launched
            // with its path.
            ItsPcapWriter.AddPacketsToPcap(packetArray, path, false, false);
            var selectedExportOption = selectedItem.ItsOptionType;
            // The PCAP option is handled by the caller and never reaches here, so the switch has
            // no case for it and no default.
            switch (selectedExportOption)
            {
                case PcapSaveOptionsEnum.Wireshark:
                    ItsLaunchWiresharkService.LaunchWireshark(path);
                    return;
                case PcapSaveOptionsEnum.EyePA:
                    ItsLaunchEyePaService.LaunchEyePa(path);
                    return;
                case PcapSaveOptionsEnum.Omnipeek:
                    ItsLaunchOmnipeekService.LaunchOmnipeek(path);
                    return;
            }
        }

        /// <summary>
        /// Handles the scanning state changed.
        /// </summary>
        /// <param name="arg">The arg.</param>
        private void HandleScanningStateChanged(ScanningState arg)
        {
            // Starting a scan empties the list but leaves ItsHasPacketsFlag unchanged; any other
            // state only clears the flag and keeps the packets.
            if (arg == ScanningState.Scanning)
                ItsPacketsCollection.Clear();
            else
               ItsHasPacketsFlag = false;
        }
        /// <summary>
        /// Determines whether [is current selected ap] [the specified arg].
        /// </summary>
        /// <param name="arg">The arg.</param>
        /// <returns>
        /// 	<c>true</c> if [is current selected ap] [the specified arg]; otherwise, <c>false</c>.
        /// </returns>
        bool IsCurrentSelectedAp(ClientWiFiEventMetaData arg)
        {
            // With no selection the null-conditional gives null instead of throwing, so the
            // comparison is made against null.
            if (ItsSelectedWifiEvent?.UniqueId == arg.UniqueId)
                return true;
            return false;
        }

        /// <summary>
        /// Handles the packet flow wi fi event selection.
        /// </summary>
        /// <param name="arg">The arg.</param>
        private void HandlePacketFlowWiFiEventSelection(ClientWiFiEventMetaData arg)
        {
            HandleWiFiEvent(arg);
        }
        /// <summary>
        /// Handles the wi fi event updated event.
        /// </summary>
        /// <param name="arg">The arg.</param>
        void HandleWiFiEventUpdatedEvent(ClientWiFiEventMetaData arg)
        {
            // Updates for other events are ignored, so the list keeps showing the selected one.
            if (IsCurrentSelectedAp(arg))
                HandleWiFiEvent(arg);
        }

        /// <summary>
        /// Handles the wi fi event.
        /// </summary>
        /// <param name="arg">The arg.</param>
        private void HandleWiFiEvent(ClientWiFiEventMetaData arg)
        {
            var eventsCollection = ItsPacketsCollection;
            // The list is cleared before the null check, so a null event, or one without a
            // ClosestPacket, leaves an empty list and clears the flag.
            eventsCollection.Clear();
            // Stored even when null, which also clears the selection used for matching later
            // updates.
            ItsSelectedWifiEvent = arg;
            if (arg == null || arg.ClosestPacket == null)
            {
                ItsHasPacketsFlag = false;
                return;
            }
            // Packets for this event are fetched from the service; the value 60 is passed through
            // unchanged.
            var packets = ItsPacketListService.GetPacketListAroundGivenEventTimestamp(arg, 60);
            // DeferRefresh holds back view refreshes until the using block ends, so the view
            // refreshes once instead of once per added packet.
            using (ItsPacketsCollectionViewSource.DeferRefresh())
            {
                foreach (var packet in packets)
                {
                    ItsPacketsCollection.Add(packet);
                }
            }
            if (ItsPacketsCollection.Count > 0)
            {
                // Scrolling happens only when at least one packet was loaded.
                PacketFlowTableScrollToTopCommand(true);
            }
            // The flag is set to true even when the service returned no packets, because the guard
            // above checked only ClosestPacket.
            ItsHasPacketsFlag = true;
        }

        #endregion
    }
}
