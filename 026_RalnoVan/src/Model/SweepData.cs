using System;
using System.Collections.Generic;

namespace RalnoVan.Model
{
    /// <summary>
    /// One sweep's raw reading bytes with the time they were received.
    /// </summary>
    public sealed partial class SweepData : List<byte>
    {
        public static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        private DateTime _timestamp;
        public DateTime MyTimestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
            }
        }

        public int MySecond
        {
            // Whole seconds since 1970, truncated; the int cast overflows for times past early
            // 2038.
            get { return (int)(MyTimestamp - Epoch).TotalSeconds; }
        }

        public int MyMillisecond
        {
            get { return MyTimestamp.Millisecond; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data">Incoming data.</param>
        public SweepData(byte[] data)
            : this(data, DateTime.Now) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data">Incoming data.</param>
        /// <param name="timestamp">Timestamp of incoming data.</param>
        public SweepData(byte[] data, DateTime timestamp)
        {
            AddRange(data);
            MyTimestamp = timestamp;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data">Incoming data.</param>
        /// <param name="secondsSinceEpoch">Timestamp of incoming data in seconds.</param>
        /// <param name="milliseconds">Millisecond part of the timestamp.</param>
        public SweepData(byte[] data, int secondsSinceEpoch, int milliseconds)
        {
            AddRange(data);
            // Milliseconds add to the seconds, so a value of 1500 advances the time by 1.5
            // seconds.
            MyTimestamp = Epoch + new TimeSpan(0, 0, 0, secondsSinceEpoch, milliseconds);
        }
    }
}
