/*
 * Wraps one ManagedWifi WlanInterface as a WifiInterfaceTarget and keeps it in a readonly field
 * that MyWlanInterface returns. On every read, MyNetworkInterface searches the system's
 * non-loopback adapters for one whose Id parses to the same Guid as MyGuid, and returns null if
 * none matches. Both constructors set the interface before calling Init.
 */
using System;
using ManagedWifi;
using RalnoVan.Model.Wifi;
using System.Net.NetworkInformation;

namespace App.Wifi
{
    internal sealed partial class NativeWifiInterfaceTarget : WifiInterfaceTarget
    {
        /// <summary>
        /// This client is static, so it is shared by all instances. Only the parameterless
        /// constructor assigns it.
        /// </summary>
        private static ManagedWifi.WlanClient _client;

        //WlanInterface for "get" (cached) property:
        private readonly ManagedWifi.WlanInterface _interface;

        //Guid for Unique Identification purposes.
        private Guid _guid;
        //Name for Friendly-Name purposes. Cached.
        private string _description;



        /// <summary>
        /// Each call replaces the shared WlanClient and then takes that client's first interface.
        /// </summary>
        public NativeWifiInterfaceTarget()
        {
            _client = new WlanClient();
            _interface = _client.Interfaces[0];
            Init();
        }

        public NativeWifiInterfaceTarget(ManagedWifi.WlanInterface ifc)
        {
            _interface = ifc;
            Init();
        }

        public override Guid MyGuid
        {
            get { return _guid; }
        }

        public override string MyInterfaceDescription
        {
            get
            {
                return this._description;
            }
        }

        public override NetworkInterface MyNetworkInterface
        {
            get
            {
                var iFaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (var face in iFaces)
                {
                    if (face.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                    Guid faceGuid = new Guid(face.Id);

                    if (faceGuid.Equals(MyGuid)) return face;
                }
                return null;
            }
        }

        public override ManagedWifi.WlanInterface MyWlanInterface
        {
            get { return _interface; }
        }
    }
}
