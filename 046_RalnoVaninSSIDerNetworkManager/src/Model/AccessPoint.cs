/*
 * Represents one access point by its newest NetworkData reading, to which most properties
 * delegate, plus a time-limited history of earlier readings. Age is the whole seconds between
 * NetworkManager.LatestNetworkDataTimestamp and the last-seen time, and it drives the dying and
 * dead checks. AddNetworkToHistory makes the new reading current, appends it, prunes old entries
 * and rebuilds Sparks. It does this under the same lock that GetDataUntilTime takes, so history
 * reads and updates do not interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.inSSIDer.Common;
using RalnoVan.inSSIDer.Common.Network;

namespace RalnoVan.inSSIDer.NetworkManager.Model
{
    public class AccessPoint : IAccessPoint
    {
        public bool IsDead
        {
            // Strict greater-than on whole seconds: with a threshold of 60 s, an age of 60 is not
            // dead but 61 is.
            get { return MyAge > SettingsFactory.NetworkDeadThresholdTimespan.TotalSeconds; }
        }

        public bool IsDying
        {
            get { return MyAge > SettingsFactory.NetworkDyingThresholdTimespan.TotalSeconds; }
        }

        public bool IsGraph
        {
            get; 
            set;
        }

        public bool IsHighlight
        {
            get;
            set;
        }

        public int MyAge
        {
            // The cast truncates toward zero, so 4.9 s counts as 4. The result can be negative if
            // the last-seen time is later than the latest network timestamp.
            get { return (int) RalnoVan.inSSIDer.Common.Network.NetworkManager.LatestNetworkDataTimestamp.Subtract(MyLastSeenTimeStamp).TotalSeconds; }
        }

        public string MyAlias
        {
            get;
            set;
        }

        public int MyChannel
        {
            get { return (int) MyNetworkData.Channel; }
        }

        public AccessPointColor MyColor
        {
            get;
            set;
        }

        public DateTime MyFirstSeenTimeStamp
        {
            get;
            set;
        }

        public double MyFrequencyInMhz
        {
            get { return MyNetworkData.Frequency; }
        }

        public DateTime MyLastSeenTimeStamp
        {
            get;
            set;
        }

        public string MyMacAddress
        {
            get { return MyNetworkData.HwAddress; }
        }

        public double MyMaxRate
        {
            get { return MyNetworkData.MaxRate; }
        }

        private NetworkData MyNetworkData
        {
            get;
            set;
        }

        public IList<NetworkData> MyNetworkHistory
        {
            get;
            private set;
        }

        public NetworkType MyNetworkType
        {
            get { return MyNetworkData.NetworkType; }
        }

        public NetworkSecurity MyRsnSecurity
        {
            get { return MyNetworkData.RsnNetworkSecurity; }
        }

        public int MyRssi
        {
            get { return MyNetworkData.Rssi; }
        }

        public int MySignalQuality
        {
            get { return (int) MyNetworkData.SignalQuality; }
        }

        public string MySsid
        {
            get { return MyNetworkData.Ssid; }
        }

        public string MyVendor
        {
            get;
            private set;
        }

        public NetworkSecurity MyWpaSecurity
        {
            get { return MyNetworkData.WpaNetworkSecurity; }
        }

        public int[] Sparks
        {
            get;
            private set;
        }

        private readonly object _historyLock = new object();

        public AccessPoint(NetworkData networkData)
        {
            MyNetworkHistory = new List<NetworkData>();
            MyNetworkData = networkData;
            IsGraph = true;
            IsHighlight = false;
            MyFirstSeenTimeStamp = networkData.Timestamp;
            MyLastSeenTimeStamp = networkData.Timestamp;
            // Until the first AddNetworkToHistory call this is a zero-filled array of
            // MaxSparkPoints entries. Afterwards its length is min(history count, MaxSparkPoints).
            Sparks = new int[SettingsFactory.MaxSparkPoints];
            MyVendor = AdapterVendors.GetInstance().GetVendor(MyMacAddress);
        }


        public void AddNetworkToHistory(NetworkData item)
        {
            // The current reading is replaced outside the lock, so the delegating properties
            // change as soon as this line runs.
            MyNetworkData = item;

            lock (_historyLock)
            {
                MyNetworkHistory.Add(item);

                // Pruning builds a new list instead of removing in place, keeping only readings
                // younger than the retention span measured from DateTime.Now. A just-added item
                // whose timestamp is already too old is dropped as well.
                MyNetworkHistory = new List<NetworkData>(MyNetworkHistory.Where(ap => DateTime.Now.Subtract(ap.Timestamp).TotalSeconds < SettingsFactory.NetworkDataHistoryRetentionTimespan.TotalSeconds));

                // With 25 retained readings and MaxSparkPoints 10, this copies the newest 10
                // RSSIs. Index 0 gets the oldest of them and index 9 the newest, so the array
                // reads in time order.
                var sparkData = new int[Math.Min(MyNetworkHistory.Count, SettingsFactory.MaxSparkPoints)];
                // Spark order should be reversed to make it easier to iterate from left to right
                for (int i = 0; i < sparkData.Length; i++)
                    sparkData[sparkData.Length - 1 - i] = MyNetworkHistory[MyNetworkHistory.Count - 1 - i].Rssi;
                // A whole new array is assigned, so a reader never sees a partly filled Sparks.
                Sparks = sparkData;
            }            

            // Last-seen uses the local clock, not the reading's own timestamp.
            MyLastSeenTimeStamp = DateTime.Now;
        }

        /// <summary>
        /// Returns only readings strictly newer than time; a reading stamped exactly at time is
        /// excluded.
        /// </summary>
        public IEnumerable<NetworkData> GetDataUntilTime(DateTime time)
        {
            lock (_historyLock)
            {
                // The filter runs while the lock is held, and the caller receives a separate copy
                // of the matching readings.
                return MyNetworkHistory.Where(ap => ap.Timestamp > time).ToList();
            }
        }
    }
}
