using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Tests.Capture
{
    internal static class CaptureFrames
    {
        /// <summary>
        /// An 802.11 beacon from 00:11:22:33:44:<paramref name="last"/> carrying one SSID element.
        /// </summary>
        internal static byte[] Beacon(byte last, string ssid)
        {
            var frame = new List<byte> { 0x80, 0, 0, 0, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            byte[] bssid = { 0x00, 0x11, 0x22, 0x33, 0x44, last };
            frame.AddRange(bssid);
            frame.AddRange(bssid);
            frame.AddRange(new byte[2 + 8 + 2 + 2]);
            frame.Add(0);
            frame.Add((byte)ssid.Length);
            frame.AddRange(ssid.Select(c => (byte)c));
            return frame.ToArray();
        }
    }
}
