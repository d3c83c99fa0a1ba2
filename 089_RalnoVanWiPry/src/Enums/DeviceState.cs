/*
 * Lists the lifecycle stages of an attached device, stored as one byte.
 */
namespace RalnoVan.WiPry.Enums
{
    public enum DeviceState : byte
    {
        NewlyPlugged,
        UsbClaimed,
        PendingHandshake,
        Streaming,
        Idle,
        Unsupported
    }
}
