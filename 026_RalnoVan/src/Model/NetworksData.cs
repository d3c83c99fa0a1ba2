/*
 * A disposable list of WifiData whose Dispose only empties it.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Model.Wifi;
using System.Diagnostics;
using RalnoVan.Wifi;

namespace RalnoVan.Model
{
    public sealed class NetworksData : List<WifiData>, IDisposable
    {
        public NetworksData() : base() { }

        public void Dispose()
        {
            this.Clear();
        }

        /// <summary>
        /// Declared with new, so it runs only when called through a NetworksData reference. Any
        /// exception from the base AddRange is swallowed, and an assertion fires only in debug
        /// builds.
        /// </summary>
        public new void AddRange(IEnumerable<WifiData> collection)
        {
            try
            {
                base.AddRange(collection);
            }
            catch
            {
                Debug.Assert(false, "Report this if it happens");
            }
        }
    }
}
