/*
 * Represents an adapter reached through RalnoVan IoctlNdis as a WifiInterfaceTarget. The IoctlNdis
 * object lives in a static field, so every target shares it. Each construction from a
 * NetworkInterface overwrites its InterfaceGuid and InterfaceDecription with that adapter's values
 * before calling Init. MyNetworkInterface finds the adapter again on every read by matching MyGuid
 * against each non-loopback interface. MyWlanInterface is always null.
 */
using System;
using System.Net.NetworkInformation;
using ManagedWifi;
using RalnoVan.Model.Wifi;

namespace App.Wifi
{
    internal sealed partial class IoctlNdisInterfaceTarget : WifiInterfaceTarget
    {
        private static RalnoVan.IoctlNdis.IoctlNdis _ioctlNdis;
        //Guid for Unique Identification purposes.
        private Guid _guid;
        //Name for Friendly-Name purposes. Cached.
        private string _description;

        /// <summary>
        /// Unlike the other constructor, this one replaces the shared IoctlNdis object
        /// unconditionally and never calls Init.
        /// </summary>
        public IoctlNdisInterfaceTarget()
        {
            _ioctlNdis = new RalnoVan.IoctlNdis.IoctlNdis();
        }

        public IoctlNdisInterfaceTarget(NetworkInterface ifc)
        {
            if (_ioctlNdis == null) _ioctlNdis = new RalnoVan.IoctlNdis.IoctlNdis();
            _ioctlNdis.InterfaceGuid = new Guid(ifc.Id);
            _ioctlNdis.InterfaceDecription = ifc.Description;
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
                    // The Id string is parsed into a Guid so the comparison uses Guid equality,
                    // not string equality. An Id that is not in a Guid format makes this
                    // constructor throw.
                    Guid faceGuid = new Guid(face.Id);

                    if (faceGuid.Equals(MyGuid)) return face;
                }
                // Null when no current non-loopback adapter carries this Guid.
                return null;
            }
        }

        public override WlanInterface MyWlanInterface
        {
            get { return null; }
        }
    }
}
