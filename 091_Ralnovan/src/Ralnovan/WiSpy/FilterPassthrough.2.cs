/*
 * Device filter whose Accept returns true for every device id, so detection excludes nothing.
 */
using RalnoVan.Core.IO;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy {
    /// <summary>
    /// Device detection filter that makes every device acceptable.
    /// </summary>
    public class FilterPassthrough : IDeviceFilter {
        public bool Accept(string deviceId) { return true; }
    }
}
