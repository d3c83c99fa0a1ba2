/*
 * Generic event data carrying one read-only payload of type T.
 */
using System;

namespace RalnoVan.SweepDeviceBase
{
    public class SweepDataEventArgs<T> : EventArgs
    {
        private readonly T _data;
        public T Data
        {
            get { return _data; }
        }
    }
}
