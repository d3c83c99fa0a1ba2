using System;
using System.Collections.Generic;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// NetworkManager's notice of an update that added access points to its list (no listener
    /// reads which ones).
    /// </summary>
    public sealed class AccessPointAddedEventArgs : EventArgs
    {
        public AccessPointAddedEventArgs(List<AccessPoint> accessPoints)
        {
        }
    }
}
