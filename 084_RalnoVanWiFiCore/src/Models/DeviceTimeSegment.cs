using System;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// One time step of an ESSID's history: its strongest signal and how many clients and
    /// devices it had.
    /// </summary>
    public class DeviceTimeSegment : TimeSegment
    {
        public DateTime ItsLastTimeSegment { get; set; }

        public int? ItsMaxRssi { get; set; }

        public int ItsClientCount { get; set; }

        public int ItsDeviceCount { get; set; }
    }
}
