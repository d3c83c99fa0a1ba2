using System;
using RalnoVan.Model.Wifi;

namespace RalnoVan.Wifi
{
    public sealed partial class UniqueWifiDataPart
    {
        // The oldest generation's names for the same values.
        public IWifiData MyHeaderDataPart { get { return ItsHeaderDataPart; } set { ItsHeaderDataPart = value; } }
        public int MyRssi { get { return ItsRssi; } set { ItsRssi = value; } }
        public uint MySignalQuality { get { return ItsSignalQuality; } set { ItsSignalQuality = value; } }
        public DateTime MyTimestamp { get { return ItsTimestamp; } set { ItsTimestamp = value; } }
    }
}
