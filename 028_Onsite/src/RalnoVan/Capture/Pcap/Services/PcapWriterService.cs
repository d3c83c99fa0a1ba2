/*
 * Exported through MEF as IPcapWriterService and disposable. It holds the event aggregator, packet
 * list service, binary writer provider and metadata processor as readonly dependencies, plus the
 * current binary writer, output file name and run flag.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.Capture.Pcap.Interfaces;
using System.Net.NetworkInformation;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Utility;
using RalnoVan.Capture.Backend.Services;

namespace RalnoVan.Capture.Pcap.Services
{
    [Export(typeof(IPcapWriterService))]
    public class PcapWriterService : IPcapWriterService, IDisposable
    {
        private DateTime itsLastEventSendTime;
        #region Imports
        private readonly IEventAggregator ItsEventAggregator;
        private readonly IPacketListService ItsPacketListService;
        private readonly IPcapBinaryWriterProvider ItsPcapBinaryWriterProvider;
        private readonly PacketMetaDataProcessor ItsMetaDataProcessor;
        #endregion
        private IBinaryWriter ItsBinaryWriter;
        private bool ItsRunProcessDataFlag;
        /// <summary>
        /// Two adapter lists, each kept sorted by its int key.
        /// </summary>
        private SortedList<int, AdapterInfo> ItsFloatingAdapterList;
        private SortedList<int, AdapterInfo> ItsUsedAdapterList;
        private bool ItsIsFloatingAdapterList;

        private string ItsPcapFileName;

        #region Properties
        /// <summary>
        /// Folder path that callers can set, with no validation in the property.
        /// </summary>
        public string ItsPacketCaptureFolder { get; set; }
        #endregion Properties
    }
}
