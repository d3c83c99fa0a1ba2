/*
 * Holds the Wi-Fi records for the current window and replaces them with a fresh result from the
 * data store on each query.
 */
using System;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Wifi;

namespace RalnoVan.Model.TimeWindow
{
    public class DataWindowWifiCollection : IDisposable
    {
        private WifiDataContainer mvItsWifiDataContainer;
        private DataStore mstDataStore;

        public DataWindowWifiCollection(DataStore dataStore, WifiDataContainer wifiDataContainer)
        {
            ItsWifiDataContainer = wifiDataContainer;
            mstDataStore = dataStore;
        }
        public WifiDataContainer ItsWifiDataContainer
        {
            get { return mvItsWifiDataContainer; }
            private set { mvItsWifiDataContainer = value; }
        }

        public void Dispose()
        {
            Clear();
        }

        public void Clear()
        {
            // Empties the current container in place, which also affects any caller still holding
            // that object.
            ItsWifiDataContainer.Clear();
        }

        public void ExecuteQuery(DateTime tailTime, DateTime headTime)
        {
            // Swaps in a new container from the data store instead of filling the old one.
            ItsWifiDataContainer = mstDataStore.GetWifiDataBetweenTimestamps(tailTime, headTime);
        }
    }
}
