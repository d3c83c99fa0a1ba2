using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Text;
using log4net;
using ManagedWifi;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// What every network factory shares: the adapter it reads, its logger, and the log
    /// database's SentNetworkData table (the table IncomingNetworkDataCollection reads back).
    /// </summary>
    public abstract class AbstractNetworkDataFactory : INetworkDataFactory
    {
        private static ILog logger;

        public event EventHandler DataAvailableEvent;

        public WlanInterface MyWlanInterface { get; set; }

        /// <summary>The system interface of the selected adapter; null when none is selected.</summary>
        protected NetworkInterface MyNetworkInterface
        {
            get { return MyWlanInterface == null ? null : MyWlanInterface.NetworkInterface; }
        }

        protected static ILog MyLogger
        {
            get
            {
                if (logger == null)
                {
                    log4net.Config.XmlConfigurator.Configure();
                    logger = LogManager.GetLogger("RalnoVan.Model.Network.AbstractNetworkDataFactory");
                }
                return logger;
            }
        }

        public abstract void Dispose();

        public abstract IEnumerable<INetworkData> GetNetworkData();

        public abstract void Scan();

        public StringBuilder GetCreateTableQuery()
        {
            return new StringBuilder("CREATE TABLE IF NOT EXISTS SentNetworkData (_id integer primary key autoincrement, BSSID text, SSID text, RadioType text, Frequency integer, CenterChannel integer, PrimaryChannel integer, PhyType text, EncryptionType text, TimestampSeconds integer, TimestampMilliseconds integer);");
        }

        /// <summary>
        /// One row a sighting, by the reader's column names: the channel also stands for the
        /// frequency, the BSS type for the radio and phy type, the privacy for the encryption.
        /// DatabaseConnection runs text only, so the values are written into it as literals.
        /// </summary>
        public StringBuilder GetInsertQuery(Queue<INetworkData> networkData)
        {
            StringBuilder query = new StringBuilder();
            while (networkData.Count > 0)
            {
                INetworkData data = networkData.Dequeue();
                long seconds = (long)(data.MyTimestamp - new DateTime(1970, 1, 1)).TotalSeconds;
                query.AppendFormat(CultureInfo.InvariantCulture,
                    "INSERT INTO SentNetworkData (BSSID, SSID, RadioType, Frequency, CenterChannel, PrimaryChannel, PhyType, EncryptionType, TimestampSeconds, TimestampMilliseconds) VALUES ({0}, {1}, {2}, {3}, {3}, {3}, {4}, {5}, {6}, {6});",
                    Literal(Utilities.ByteArrayToString(data.MyMacAddress.Bytes)), Literal(data.Ssid), Literal(data.NetworkType),
                    data.Channel, Literal(data.Mode), Literal(data.Privacy), seconds);
            }
            return query;
        }

        private static string Literal(string value)
        {
            return value == null ? "NULL" : "'" + value.Replace("'", "''") + "'";
        }
    }
}
