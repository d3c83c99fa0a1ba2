using System;

namespace RalnoVan.WiFi.Core.Enums
{
    [Flags]
    public enum ScannerTypes
    {
        /// <summary>
        /// Unknown is implicitly 0, so it means no scanner bit is set.
        /// </summary>
        Unknown,
        Pcap = 1 << 0,
        WlanPi = 1 << 1,
        Scanner = 1 << 2,
        MonitorMode = 1 << 3,

        // The adapter status view's (066) names: a packet capture, and one by adapters in
        // monitor mode (live)
        Open = Pcap,
        OpenLive = MonitorMode,

        // The scanner controller's (087) names: the packet scanner whose ready events it follows,
        // and the capture devices' adapter list (published as Pcap)
        PacketScanner = Scanner,
        CaptureDevice = Pcap,

        // The packet scanner service's (027) name for itself in its ready events
        ScannerService = Scanner,
    }
}
