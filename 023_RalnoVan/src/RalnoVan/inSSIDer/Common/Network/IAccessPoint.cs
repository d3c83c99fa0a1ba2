using System;

namespace RalnoVan.inSSIDer.Common.Network
{
    /// <summary>
    /// One access point as the network table, the filters and the network controller see it.
    /// </summary>
    public interface IAccessPoint
    {
        bool IsDead { get; }
        bool IsGraph { get; set; }
        bool IsHighlight { get; set; }
        string MyAlias { get; set; }
        int MyChannel { get; }
        AccessPointColor MyColor { get; set; }
        DateTime MyFirstSeenTimeStamp { get; set; }
        DateTime MyLastSeenTimeStamp { get; set; }
        string MyMacAddress { get; }
        double MyMaxRate { get; }
        NetworkType MyNetworkType { get; }
        NetworkSecurity MyRsnSecurity { get; }
        int MyRssi { get; }
        string MySsid { get; }
        string MyVendor { get; }
        NetworkSecurity MyWpaSecurity { get; }
        int[] Sparks { get; }

        void AddNetworkToHistory(NetworkData item);
    }

    /// <summary>
    /// The colour an access point is drawn in.
    /// </summary>
    public class AccessPointColor
    {
        public AccessPointColor(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; private set; }

        public byte Green { get; private set; }

        public byte Blue { get; private set; }
    }
}
