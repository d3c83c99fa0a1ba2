/*
 * Holds the state of a scanner service that MEF exports both as its own type and as
 * IScannerService: a TCP client with a fixed default server address, a worker thread, scan flags
 * and data-source details.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.CaptureAdapter;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Enums;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.WiFiScanner.WLANPi.Services
{
    [Export, Export(typeof(IScannerService))]
    public partial class WlanPiScanner : IScannerService, IDisposable
    {
        /// <summary>
        /// Readonly, so these two references can be set only in a constructor or field initializer.
        /// </summary>
        private readonly IEventAggregator _itsEventAggregator;
        private readonly IWiFiCollections _wifiCollections;
        private PacketMetaDataProcessor itsPacketMetaDataProcessor;
        private Thread itsScannerThread;
        /// <summary>
        /// Public get with a private set, so only this class can change the flag.
        /// </summary>
        public bool ItsInitializedFlag { get; private set; }
        private bool itsScanningFlag;
        private const string DefaultServerAddress = "192.168.1.212";
        private TcpClient itsClient;
        private string itsServer;
        private double[] itsCenterFrequencies;
        private DataSourceInfo itsSourceInfo;
        private bool itsSourceInfoInitializedFlag;
        /// <summary>
        /// Get-only auto-property, assignable only during construction.
        /// </summary>
        public ScannerTypes ItsScannerType { get; }

        /// <summary>
        /// Auto layout lets the runtime reorder fields, so this struct cannot be marshalled to
        /// unmanaged code.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        internal struct PayloadBuffer
        {
            public int Length;
            public byte[] Bytes;
        }
    }
}
