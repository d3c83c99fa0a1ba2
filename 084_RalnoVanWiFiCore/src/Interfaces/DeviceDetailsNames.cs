using System;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// The older name the timeframe synchronizer (042 TimeframeSynchronizer) sets a device's time
    /// frame by.
    /// </summary>
    public static class DeviceDetailsNames
    {
        extension(IBaseDeviceDetails details)
        {
            public TimeSpan DisplaySeconds
            {
                set { details.UpdateTimeFrameDuration(value); }
            }
        }
    }
}
