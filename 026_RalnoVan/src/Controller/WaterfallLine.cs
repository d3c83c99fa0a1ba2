/*
 * Pairs one sweep's RSSI readings with its timestamp; the array is stored as given, not copied.
 */
using System;

namespace RalnoVan.Controller
{
    public class WaterfallLine
    {
        private readonly Int32[] _rssi;
        private readonly DateTime _timestamp;
        public Int32[] Rssi { get { return _rssi; } }
        public DateTime Timestamp { get { return _timestamp; } }
        public WaterfallLine(DateTime time, Int32[] rssi)
        {
            _timestamp = time;
            _rssi = rssi;
        }
    }
}
