using System;
namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Wraps one event payload of type T, set once and read through Data.
    /// </summary>
    public sealed class DataEventArgs<T> : EventArgs
    {
        private readonly T _data;
        public DataEventArgs(T data)
        {
            _data = data;
        }

        public T Data
        {
            get { return _data; }
        }
    }
}
