/*
 * Forwards data queries, scans and thread-start wrapping to an optional WirelessNetworkDevice.
 * When no device is assigned, scanning and wrapping do nothing and GetNetworkData returns null
 * rather than an empty sequence.
 */
using System;
using System.Collections.Generic;
using RalnoVan.inSSIDer.Common.Network;

namespace RalnoVan.inSSIDer.NetworkManager.Model
{

    public class NetworkDataFactory
    {
        public WirelessNetworkDevice MyWirelessDevice
        {
            get;
            set;
        }

        /// <summary>
        /// List wireless networks available in the area.
        /// </summary>
        /// <remarks>This does not scan. Just returns networks found already.</remarks>
        /// <returns>List of NetworkData</returns>
        public IEnumerable<NetworkData> GetNetworkData()
        {
            // The device is passed to its own GetNetworks as the argument.
            if (MyWirelessDevice != null)
                return MyWirelessDevice.GetNetworks(MyWirelessDevice);
            else return null;
        }

        public void Scan()
        {
            if (MyWirelessDevice != null)
                MyWirelessDevice.Scan();
        }

        public void WrapThreadStart(Action scan)
        {
            // With no device the action is never invoked.
            if (MyWirelessDevice == null)
                return;

            // Devices that require it get the action run through their auto-release wrapper;
            // otherwise it runs directly on the calling thread.
            if (MyWirelessDevice.RequiresAutoReleaseWrap)
                MyWirelessDevice.WrapAutoRelease(scan);
            else
                scan();
        }
    }
}
