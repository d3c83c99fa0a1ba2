using System;
using System.Collections.Generic;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// The access points one update added to NetworkManager's list.
    /// </summary>
    public sealed class AccessPointAddedEventArgs : EventArgs
    {
        public AccessPointAddedEventArgs(List<AccessPoint> accessPoints)
        {
            MyAccessPoints = accessPoints;
        }

        public List<AccessPoint> MyAccessPoints { get; private set; }
    }
}
