using System;

namespace RalnoVan.Model
{
    /// <summary>
    /// The sweep under the names 062's data store and data window read it by (its time, whole seconds and
    /// milliseconds since 1970), the constructor its recording database reads rows with, and a deep copy.
    /// </summary>
    public sealed partial class SweepData : ICloneable
    {
        public SweepData(byte[] data, long millisecondsSinceEpoch)
            : this(data, Epoch.AddMilliseconds(millisecondsSinceEpoch)) { }

        public DateTime ItsTimestamp
        {
            get { return MyTimestamp; }
            set { MyTimestamp = value; }
        }

        public int ItsSecond
        {
            get { return MySecond; }
        }

        public int ItsMillisecond
        {
            get { return MyMillisecond; }
        }

        public object Clone()
        {
            return new SweepData(ToArray(), MyTimestamp);
        }
    }
}
