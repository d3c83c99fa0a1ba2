using System;
using System.Collections.Generic;

namespace RalnoVan.SweepDeviceBase.Models
{
    public partial class SweepDataElement
    {
        /// <summary>
        /// The capture time, under the name the stores and the timed-data lists use.
        /// </summary>
        public DateTime Timestamp
        {
            get { return ItsTimestamp; }
            set { ItsTimestamp = value; }
        }

        public DateTime MyTimestamp
        {
            get { return ItsTimestamp; }
            set { ItsTimestamp = value; }
        }

        /// <summary>
        /// Number of readings in the sweep.
        /// </summary>
        public int Count
        {
            get { return ItsPayloadCount; }
        }

        /// <summary>
        /// The sweep's readings: indexes into the session's amplitude table.
        /// </summary>
        public List<byte> Amplitudes
        {
            get { return ItsPayload; }
        }
    }
}
