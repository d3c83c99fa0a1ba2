using System.Drawing;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// One access point of NetworkManager's list: its latest sighting, the vendor, alias and colour
    /// given to it, and the flags of the stale check. Two access points are the same when their
    /// MAC addresses are.
    /// </summary>
    public sealed class AccessPoint
    {
        private INetworkData data;

        public AccessPoint(INetworkData data)
        {
            Data = data;
        }

        /// <summary>The latest sighting; setting it marks the access point as updated.</summary>
        public INetworkData Data
        {
            get { return data; }
            set
            {
                data = value;
                RecentlyUpdated = true;
                Stale = false;
            }
        }

        public MacAddress MacAddress { get { return data.MyMacAddress; } }

        public string Ssid { get { return data.Ssid; } }

        public uint Channel { get { return data.Channel; } }

        public int Rssi { get { return data.Rssi; } }

        public string Privacy { get { return data.Privacy; } }

        public string Vendor { get; set; }

        public string Alias { get; set; }

        public Color MyColor { get; set; }

        public bool RecentlyUpdated { get; set; }

        public bool Stale { get; set; }

        public override bool Equals(object obj)
        {
            AccessPoint other = obj as AccessPoint;
            return other != null && other.MacAddress.Value == MacAddress.Value;
        }

        public override int GetHashCode()
        {
            return MacAddress.Value.GetHashCode();
        }
    }
}
