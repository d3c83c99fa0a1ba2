/*
 * Contract for a store opened with an optional key-value configuration, and closed.
 */
using System.Collections.Generic;

namespace RalnoVan.Local.SweepDevice.Interface
{
    public interface ISweepDeviceStore
    {
        void Close();
        void Open(Dictionary<string, object> config = null);
    }
}
