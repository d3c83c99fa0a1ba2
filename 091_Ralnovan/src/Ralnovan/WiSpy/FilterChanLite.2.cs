using Ralnovan.WiSpy;
namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Filter used by the device enumerator to filter out supported Chanalyzer lite devices.
    /// </summary>
    public class FilterChanLite : IDeviceFilter
    {
        /// <summary>
        /// Accepts devices that should be loaded be Chanalyzer
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool Accept(string deviceId)
        {
            bool accept = false;

            if (deviceId != null)
            {
                // Compared lowercase; the accepted id pairs match those DeviceFactory can build.
                deviceId = deviceId.ToLower();
                accept = (deviceId.Contains("vid_1781") && deviceId.Contains("pid_083f")) ||
                    (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_5000")) ||
                    (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_0900")) ||
                    (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_0433")) ||
                    (deviceId.Contains("vid_04b4") && deviceId.Contains("pid_0bad")) ||
                    (deviceId.Contains("vid_1781") && deviceId.Contains("pid_083e")) ||
                    (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_2400"));
            }

            return accept;
        }
    }
}
