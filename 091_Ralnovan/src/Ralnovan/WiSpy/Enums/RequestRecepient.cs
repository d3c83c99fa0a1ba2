/*
 * Byte-sized recipient codes from Device = 0 to Other = 3, numbered in declaration order.
 */
namespace RalnoVan.WiSpy.Enums
{
    public enum RequestRecepient : byte { Device, Interface, Endpoint, Other }
}
