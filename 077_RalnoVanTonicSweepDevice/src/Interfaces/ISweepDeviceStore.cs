using System.Collections.Generic;

namespace RalnoVan.Tonic.SweepDevice.Interfaces
{
    /// <summary>
    /// Watches for sweep devices while it is open.
    /// </summary>
    public interface ISweepDeviceStore
    {
        /// <summary>
        /// The config argument is optional and defaults to null.
        /// </summary>
        void Open(Dictionary<string, object> config = null);

        void Close();
    }
}
