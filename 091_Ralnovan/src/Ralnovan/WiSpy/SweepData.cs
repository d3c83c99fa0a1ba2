/*
 * Holds one sweep as a list of bytes together with the time it was taken. Every constructor copies
 * the given array into the list, so later changes to the caller's array do not reach it. The
 * timestamp comes from the current time, a given DateTime, or an offset from Epoch.
 */
namespace RalnoVan.Core.IO {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RalnoVan.Diagnostics;
    using RalnoVan.Model;

    public sealed partial class SweepData : List<byte>, ITimedData, ICloneable
    {
        public SweepData(byte[] data) : this(data, DateTime.Now)
        {
        }

        public SweepData(byte[] data, DateTime timestamp)
        {
            this.AddRange(data);
            this.ItsTimestamp = timestamp;
        }

        public SweepData(byte[] data, int secondsSinceEpoch, int milliseconds)
        {
            this.AddRange(data);
            // Seconds and milliseconds are combined into one offset. For example, 90 s and 250 ms
            // give an ItsSecond of 90 and an ItsMillisecond of 250.
            this.ItsTimestamp = Epoch + new TimeSpan(0, 0, 0, secondsSinceEpoch, milliseconds);
        }

        public SweepData(byte[] data, long millisecondsSinceEpoch)
        {
            this.AddRange(data);
            DateTime epoch = Epoch;
            this.ItsTimestamp = epoch.AddMilliseconds(millisecondsSinceEpoch);
        }

        /// <summary>
        /// Copies the bytes into a new array and keeps the same timestamp, so the clone shares no
        /// list storage with this instance.
        /// </summary>
        public object Clone()
        {
            return new SweepData(
                (from item in this
                 select item).ToArray<byte>(),
                 this.ItsTimestamp);
        }

        public static readonly DateTime Epoch = new DateTime(0x7b2, 1, 1);
        public int ItsMillisecond
        {
            get
            {
                return this.ItsTimestamp.Millisecond;
            }
        }

        public int ItsSecond
        {
            get
            {
                // The int cast drops the fractional part, so 90.75 s after Epoch reads as 90.
                return (int)(this.ItsTimestamp - Epoch).TotalSeconds;
            }
        }

        public DateTime ItsTimestamp
        {
            get
            {
                return this._itsTimestamp;
            }
            set
            {
                this._itsTimestamp = value;
            }
        }

        private DateTime _itsTimestamp;
    }
}
