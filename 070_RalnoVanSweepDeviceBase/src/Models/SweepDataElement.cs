/*
 * Wraps a byte sequence as a sweep data element tagged with a DataElementType, plus an optional
 * timestamp and integer key. Only the constructor that takes a timestamp can set the key, and
 * Clone refuses to copy an element without one.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Models;
using RalnoVan.Model.Interface;
using ITimedData = RalnoVan.Model.ITimedData;

namespace RalnoVan.SweepDeviceBase.Models
{
    public partial class SweepDataElement : SweepData, IDataElement, ITimedData, ICloneable
    {
        /// <summary>
        /// Stays null unless the timestamp constructor receives a key; Clone throws while it is
        /// null.
        /// </summary>
        public int? ItsKey { get; private set; }
        public DataElementType ItsType { get; set; }
        /// <summary>
        /// The device identifier is left at its default, and timestamp and key are not set here.
        /// </summary>
        public SweepDataElement(IEnumerable<byte> data, DataElementType type = DataElementType.Valid)
            : base(data, default(DeviceIdentifier))
        {
            ItsType = type;
        }
        public SweepDataElement(IEnumerable<byte> data, DateTime timestamp, DataElementType type = DataElementType.Valid, int? key = null)
            : base(data, default(DeviceIdentifier))
        {
            ItsTimestamp = timestamp;
            ItsKey = key;
            ItsType = type;
        }
        public SweepDataElement(IEnumerable<byte> data, DeviceIdentifier deviceId, DataElementType type = DataElementType.Valid)
            : base(data, deviceId)
        {
            ItsType = type;
        }
        /// <summary>
        /// Hides the inherited Clone; copies the bytes into a new array and keeps timestamp, type
        /// and key, but the copy carries a default DeviceIdentifier.
        /// </summary>
        public new object Clone()
        {
            if (!ItsKey.HasValue)
                throw new InvalidOperationException();

            return new SweepDataElement(this.Select(i => i).ToArray(), ItsTimestamp, ItsType, ItsKey.Value);
        }
    }
}
