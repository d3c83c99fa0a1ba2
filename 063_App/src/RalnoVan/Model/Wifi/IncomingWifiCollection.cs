using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using RalnoVan.Diagnostics;
using App.Wifi;
using RalnoVan.Wifi;
using log4net;
using log4net.Config;

namespace RalnoVan.Model.Wifi
{
    public sealed class IncomingWifiCollection : IDisposable
    {
        #region Logging
        private static ILog _logger;
        #endregion

        #region "Variables"
        /// <summary>
        /// Containers are keyed by settings id and filled by ReloadFromDatabase; they become
        /// current only through LoadWifiDataFromDictionary.
        /// </summary>
        private readonly Dictionary<int, WifiDataContainer> _containerDictionary = new Dictionary<int, WifiDataContainer>();
        private DatabaseConnection _myDatabaseConnection;
        private WifiDataContainer _myWifiDataContainer;//WifiData that has had duplicate headers removed from MyWifiData
        #endregion

        #region "Events and Objects"
        public RegisteredEventHandler<EventArgs> IncomingDataEvent = new RegisteredEventHandler<EventArgs>();
        /// <summary>
        /// This guards both the current container and any container passed to AddRange; readers of
        /// the lists should take it too.
        /// </summary>
        public static readonly object MyLock = new object();
        #endregion

        #region "Singleton"
        /// <summary>
        /// A singleton object containing all the WifiData to record under one transaction.
        /// </summary>
        public static IncomingWifiCollection Instance
        {
            get
            {
                return instance;
            }
        }
        private static IncomingWifiCollection instance = new IncomingWifiCollection();
        #endregion


        #region "Construction"
        /// <summary>
        /// Private constructor for IncomingWifiCollection.
        /// </summary>
        private IncomingWifiCollection()
        {
            MyWifiDataContainer = new WifiDataContainer();
        }
        #endregion

        #region "Properties"
        static ILog _MyLogger()
        {
            if (_logger == null)
            {
                XmlConfigurator.Configure();
                _logger = LogManager.GetLogger(EmbeddedResources.GetString(856));
            }
            return _logger;
        }
        /// <summary>
        /// MyWifiDataContainer
        /// </summary>
        private WifiDataContainer MyWifiDataContainer
        {
            get
            {
                return this._myWifiDataContainer;
            }
            set
            {
                this._myWifiDataContainer = value;
            }
        }

        public int Count
        {
            get
            {
                return MyWifiDataContainer.MyWifiDataHeaderList.Count;
            }
        }

        public DatabaseConnection MyDatabaseConnection
        {
            get { return _myDatabaseConnection; }
            set { _myDatabaseConnection = value; }
        }

        /// <summary>
        /// This is the timestamp of the last header, which is the first reading of the most
        /// recently new MAC, not necessarily the newest reading. It is MinValue when empty, so with
        /// MyStartTime at MaxValue an empty collection gives an inverted range that selects
        /// nothing.
        /// </summary>
        public DateTime MyHeadTime
        {
            get
            {
                if (this.Count <= 0) { return DateTime.MinValue; }
                return MyWifiDataContainer.MyWifiDataHeaderList[this.Count - 1].MyTimestamp;
            }
        }

        public DateTime MyStartTime
        {
            get
            {
                if (this.Count <= 0) { return DateTime.MaxValue; }
                return MyWifiDataContainer.MyWifiDataHeaderList[0].MyTimestamp;
            }
        }

        /// <summary>
        /// IsInitialized
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return MyWifiDataContainer.MyWifiDataHeaderList.Count > 0;
            }
        }
        #endregion


        #region "Public functions"
        /// <summary>
        /// Release resources of this IncomingWifiCollection
        /// </summary>
        public void Dispose()
        {
            FullClear();
        }

        /// <summary>
        /// Adds this collection of IWifiData to the supplied WifiDataContainer.
        /// Has a side-effect of raising the IncomingDataEvent.
        /// </summary>
        /// <param name="collection">The WifiData collection to add to the container</param>
        /// <param name="container">The WifiDataContainer to add the WifiData to</param>
        public void AddRange(IEnumerable<IWifiData> collection, WifiDataContainer container)
        {
            // The first reading of a MAC becomes its header. Later readings of that MAC point to
            // that same header, so each container holds one header per MAC and one info entry per
            // reading.
            lock (IncomingWifiCollection.MyLock)
            {
                foreach (var item in collection)
                {
                    var currentMacAddress = item.MyMacAddress;
                    // The MAC match is a linear search over the headers for every item.
                    var headers = container.MyWifiDataHeaderList.Where(n => n.MyMacAddress == currentMacAddress).Take(1);
                    var toBeAdded = new UniqueWifiDataPart { MyRssi = item.MyRssi, MySignalQuality = item.MySignalQuality, MyTimestamp = item.MyTimestamp };
                    //If it's not the first copy of a unique MacAddress, the HeaderDataPart is defined here
                    if (headers.Count() == 1) toBeAdded.MyHeaderDataPart = headers.ElementAt(0);

                    //Otherwise, the item itself becomes the header and is added to our list of headers
                    else
                    {
                        toBeAdded.MyHeaderDataPart = item;
                        container.MyWifiDataHeaderList.Add(item);
                    }

                    //Finally, we add the UniqueWifiDataPart (which has HeaderPart defined) to the list of infos
                    container.MyWifiDataInfoList.Add(toBeAdded);
                }                
            }
            // This is raised after the lock is released, so handlers run without holding MyLock.
            // It fires even when the collection was empty.
            IncomingDataEvent.Raise(this, EventArgs.Empty);
        }

        public void AddRangeToCurrentContainer(IEnumerable<IWifiData> collection)
        {
            AddRange(collection, MyWifiDataContainer);
        }

        /// <summary>
        /// Clears the current WifiDataContainer ("MyWifiDataContainer")
        /// </summary>
        public void Clear()
        {
            MyWifiDataContainer.Clear();
        }

        /// <summary>
        /// Returns a WifiDataContainer that is a subset of the current one as defined by the provided time constraints. Indexes unions of mac-address rssi data, but filters mac-addresses to be not-copies of each other.
        /// </summary>
        /// <param name="HeadTime">Exclusive upper bound of the timestamps</param>
        /// <param name="TailTime">Inclusive lower bound of the timestamps</param>
        /// <returns>A new container holding the matching data ordered by timestamp</returns>
        public WifiDataContainer CollectWifiDataBetweenTimestamps(DateTime HeadTime, DateTime TailTime)
        {
            // TailTime is inclusive and HeadTime is exclusive. For example, readings at 10, 20 and
            // 30 seconds with TailTime 10 and HeadTime 30 keep only 10 and 20.
            lock (IncomingWifiCollection.MyLock)
            {

                //Create a single Container
                WifiDataContainer cont = new WifiDataContainer();
                //A WifiDataContainer keeps sequences of unique headers and parial header data in time. Parial header data contains a reference to the related header
                var infos = from x in MyWifiDataContainer.MyWifiDataInfoList
                            where x.MyTimestamp >= TailTime
                            where x.MyTimestamp < HeadTime
                            orderby x.MyTimestamp
                            select x;

                cont.MyWifiDataInfoList = new LockingList<UniqueWifiDataPart>(infos);

                //Next we need to add non-duplicate header info.
                cont.MyWifiDataHeaderList = new LockingList<IWifiData>();

                //Then we go down all the collected data points and pull in the headers they refer to.
                foreach (var wifiDataInfo in cont.MyWifiDataInfoList)
                {
                    var partialHeader = (WifiData)wifiDataInfo.MyHeaderDataPart;

                    // Headers are compared by reference to the shared header object, so each MAC
                    // appears once.
                    if (cont.MyWifiDataHeaderList.Contains(partialHeader)) continue;

                    cont.MyWifiDataHeaderList.Add(partialHeader);
                }

                return cont;
            }
        }

        /// <summary>
        /// Clears the list of WifiDataContainers ("container dictionary") and the current WifiDataContainer ("MyWifiDataContainer").
        /// </summary>
        public void FullClear()
        {
            Clear();
            _containerDictionary.Clear();
        }

        /// <summary>
        /// Loads the wifi data into MyWifiData from the WifiData container identified by the configId. 
        /// If successful, sets the current network configuration identification number as the currentWifiDataID to keep track of.
        /// </summary>
        /// <param name="configId"></param>
        public void LoadWifiDataFromDictionary(int configId)
        {
            // An unknown id leaves the current container unchanged.
            WifiDataContainer cont;
            if (!_containerDictionary.TryGetValue(configId, out cont)) return;
            // The stored container becomes current by reference, so Clear then empties that same
            // stored container.
            MyWifiDataContainer = cont;
        }
        
        /// <summary>
        /// Re-loads wifi data from the database and adds the data within the provided time range to the container stored under the settingsId.
        /// </summary>
        /// <param name="settingsId">Key of the container; 0 disables the start time check</param>
        /// <param name="database">The database to read from</param>
        /// <param name="startTime">Earliest timestamp to keep</param>
        /// <param name="endTime">Latest timestamp to keep</param>
        public void ReloadFromDatabase(int settingsId, string database, DateTime startTime, DateTime endTime)
        {
            //Dispose of the earlier DatabaseConnection
            if (MyDatabaseConnection != null) MyDatabaseConnection.Dispose();
            //Connect to the database
            MyDatabaseConnection = new DatabaseConnection(database);
            StringBuilder sqlScript = new StringBuilder();
            sqlScript.Append(EmbeddedResources.GetString(909));
            sqlScript.Append(EmbeddedResources.GetString(1119));
            sqlScript.Append(EmbeddedResources.GetString(1156));
            // Nothing is added unless the query returns at least one row.
            if (MyDatabaseConnection.RunSqlCommand(sqlScript) > 0)
            {
                var responseTable = MyDatabaseConnection.MyDataTable.Rows;
                var wifiDatas = new LockingList<IWifiData>(responseTable.Count);

                for (int i = 0, n = responseTable.Count; i < n; ++i)
                {
                    var macAddressHex = (string)responseTable[i][EmbeddedResources.GetString(1213)];
                    var ssid = (string)responseTable[i][EmbeddedResources.GetString(1220)];
                    var bssType = (string)responseTable[i][EmbeddedResources.GetString(1241)];

                    var dataReceived = (long)responseTable[i][EmbeddedResources.GetString(1250)];
                    var channelCenter = (long)responseTable[i][EmbeddedResources.GetString(1265)];
                    var basicRateSet = (long)responseTable[i][EmbeddedResources.GetString(1274)];

                    var capabilitiesHex = (string)responseTable[i][EmbeddedResources.GetString(1303)];
                    var rateSetHex = (string)responseTable[i][EmbeddedResources.GetString(1334)];

                    var unixSeconds = (long)responseTable[i][EmbeddedResources.GetString(1343)];

                    // The stored time is whole seconds after the start of 1970; for example, 86400
                    // gives one day later at midnight. The value is cast to int, so it must fit in
                    // an int.
                    WifiData wifiData = new WifiData(new DateTime(1970, 1, 1) + new TimeSpan(0, 0, 0, (int)unixSeconds), WifiUtilities.StringToByteArray(macAddressHex), ssid, bssType, (uint)dataReceived, (int)channelCenter, (uint)basicRateSet, capabilitiesHex, rateSetHex);

                    try
                    {
                        // A settingsId of 0 keeps every row up to endTime. Otherwise rows must
                        // fall within startTime to endTime, both inclusive.
                        if ((settingsId == 0 || startTime <= wifiData.MyTimestamp) && endTime >= wifiData.MyTimestamp) wifiDatas.Add(wifiData);
                    }
                    catch (KeyNotFoundException ex)
                    {
                        _MyLogger().Warn(ex.ToString());
                        wifiDatas.Add(wifiData);
                    }
                }

                // Calling again with the same id appends to that container rather than replacing
                // it; the headers still stay unique per MAC.
                WifiDataContainer cont;
                if (!_containerDictionary.ContainsKey(settingsId))
                {
                    cont = new WifiDataContainer();
                    _containerDictionary.Add(settingsId, cont);
                }
                else
                {
                    cont = _containerDictionary[settingsId];
                }
                AddRange(wifiDatas, cont);
            }
            MyDatabaseConnection.Dispose();
        }
        #endregion
    }
}
