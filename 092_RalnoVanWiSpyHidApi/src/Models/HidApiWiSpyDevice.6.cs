using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.HidApi.Models
{
    /// <summary>
    /// hid_api-style instance of the WiSpyDevice class.
    /// </summary>
    public class HidApiWiSpyDevice : WiSpyDevice
    {
    }
}
