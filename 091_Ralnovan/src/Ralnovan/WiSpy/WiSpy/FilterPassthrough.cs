/*
 * Device filter that accepts every device id, including null.
 */
using Ralnovan.WiSpy;
namespace RalnoVan.WiSpy.WiSpy
{
    public sealed class FilterPassthrough : IDeviceFilter
    {
        public bool Accept(string deviceId)
        {
            return true;
        }
    }
}
