using System;
using System.Collections.Generic;
using System.Text;
using ManagedWifi;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// Reads the networks an adapter sees and makes the log database's SQL for them.
    /// </summary>
    public interface INetworkDataFactory : IDisposable
    {
        event EventHandler DataAvailableEvent;

        WlanInterface MyWlanInterface { get; set; }

        IEnumerable<INetworkData> GetNetworkData();

        void Scan();

        StringBuilder GetCreateTableQuery();

        /// <summary>Empties the queue into one insert of its sightings.</summary>
        StringBuilder GetInsertQuery(Queue<INetworkData> networkData);
    }
}
