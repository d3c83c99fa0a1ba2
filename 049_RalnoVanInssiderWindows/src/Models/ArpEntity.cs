/*
 * Mutable holder for one address-resolution row: an IP address string, a MAC address object and a
 * type string, each freely settable.
 */
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;
using System;

namespace RalnoVan.Inssider.Windows.Models
{
    public class ArpEntity
    {
        private string _IpAddress;
        private IMacAddress _macAddress;
        private string _type;

        public string IpAddress { get { return _IpAddress; } set { _IpAddress = value; } }
        public IMacAddress MacAddress { get { return _macAddress; } set { _macAddress = value; } }
        public string Type { get { return _type; } set { _type = value; } }

        public override string ToString()
        {
            // Joins the three values with single spaces in IP, MAC, type order; a null value
            // formats as empty text, which leaves a doubled space.
            return string.Format("{0} {1} {2}", IpAddress, MacAddress, Type);
        }
    }
}
