/*
 * Looks up a vendor name for a MAC address, either alone or appended to the address.
 */
using RalnoVan.WiFi.Interfaces;
namespace RalnoVan.WiFi.Core.Interfaces
{
    public interface IVendorGenerator
    {
        void Initialize();
        string GetVendor(IMacAddress mac);
        string GetVendorAppendedMac(IMacAddress address);
    }
}
