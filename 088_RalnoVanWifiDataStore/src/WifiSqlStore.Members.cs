using System;
using System.Collections.Generic;
using System.Data.Common;
using RalnoVan.Model.Interface;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// The transaction and index helpers that <see cref="WifiSqlStore"/> calls, and the model objects it
    /// builds in the older constructor forms.
    /// </summary>
    public sealed partial class WifiSqlStore
    {
        private static void BeginTransaction(IDataStoreConnection connection, string database)
        {
            connection.BeginTransaction(database);
        }

        private static void CommitTransaction(IDataStoreConnection connection, string database)
        {
            connection.CommitTransaction(database);
        }

        private static void RollbackTransaction(IDataStoreConnection connection, string database)
        {
            connection.RollbackTransaction(database);
        }

        /// <summary>
        /// An index name cannot be a parameter, so it goes in as a quoted identifier.
        /// </summary>
        private static void Reindex(IDataStoreConnection connection, string database, string indexName)
        {
            ExecuteNonQuery(connection, database, "REINDEX \"" + indexName.Replace("\"", "\"\"") + "\";", null);
        }

        /// <summary>
        /// A reading rebuilt from a stored row. The frequency is not stored, and the current model has
        /// no place for the link quality, so neither is kept.
        /// </summary>
        private static RawNetworkData NewRawNetworkData(DateTime captureTime, byte[] bssid, string ssid, string security, int rssi, int channel,
                                                        NetworkType networkType, PhyTypeSettings phyTypeSettings, byte[] informationElements,
                                                        int linkQuality, bool connectedFlag)
        {
            return new RawNetworkData(0, channel, connectedFlag)
            {
                ItsTimestamp = captureTime,
                ItsBssid = new MacAddress(bssid),
                ItsSsid = ssid,
                ItsSecurityString = security,
                ItsRssi = rssi,
                ItsNetworkType = networkType,
                ItsPhyTypeSettings = phyTypeSettings,
                ItsInformationElements = informationElements
            };
        }
    }
}
