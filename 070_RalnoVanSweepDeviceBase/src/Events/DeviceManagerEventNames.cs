using RalnoVan.Model.Interface;

namespace RalnoVan.SweepDeviceBase.Events
{
    /// <summary>
    /// The older name the main form reads a device manager event's session by.
    /// </summary>
    public static class DeviceManagerEventNames
    {
        extension(DeviceManagerEventArgs args)
        {
            public ISessionInfo SessionInfo => args.ItsSessionInfo;
        }
    }
}
