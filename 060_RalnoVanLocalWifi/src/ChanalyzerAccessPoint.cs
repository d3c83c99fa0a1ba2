/*
 * Wraps one network record as a stored data element, giving it an integer key and a timestamp read
 * from and written to that record. Each constructor keeps its own clone of the record cast to
 * RawNetworkData, and Clone builds a new wrapper through the copy constructor.
 */
namespace RalnoVan.Local.Wifi
{
    using System;
    using RalnoVan.Diagnostics;
    using RalnoVan.Model;
    using RalnoVan.Model.Interface;
    using RalnoVan.WiFi.Interfaces;
    using RalnoVan.WiFi.Models;

    /// <summary>
    /// Stored Object used by the Local Data Director.
    /// </summary>
    public class ChanalyzerAccessPoint : IDataElement, ITimedData, ICloneable
    {
        readonly int _key;
        readonly RawNetworkData _rawNetworkData;

        #region Properties

        /// <summary>
        /// Never null: the nullable type only wraps the int field, which stays 0 when a constructor
        /// without a key is used.
        /// </summary>
        public int? ItsKey
        {
            get { return _key; }
        }

        public IRawNetworkData ItsRawNetworkData
        {
            get { return _rawNetworkData; }
        }
        public DateTime MyTimestamp
        {
            get { return _rawNetworkData.Timestamp; }
            set { _rawNetworkData.Timestamp = value; }
        }

        #endregion

        #region Constructors

        public ChanalyzerAccessPoint(int primaryKey, IRawNetworkData rnd)
            : this(rnd)
        {
            _key = primaryKey;
        }

        public ChanalyzerAccessPoint(IRawNetworkData rnd)
        {
            // The clone is cast to RawNetworkData, so a record whose Clone returns another type
            // throws InvalidCastException here.
            _rawNetworkData = (RawNetworkData)rnd.Clone();
        }

        public ChanalyzerAccessPoint(ChanalyzerAccessPoint scan)
        {
            _rawNetworkData = (RawNetworkData)scan._rawNetworkData.Clone();
        }

        #endregion

        public object Clone()
        {
            return new ChanalyzerAccessPoint(this);
        }
    }
}
