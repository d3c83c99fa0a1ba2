/*
 * Enumerates the two device kinds, Usb and Sputnik, in the controller namespace.
 */
namespace RalnoVan.Controller
{
    public enum DeviceTypeEnum
    {
        Usb, Sputnik
    }
}
