namespace RalnoVan.Model
{
    /// <summary>
    /// HID device filter for detecting Chanalyzer 2.x devices.
    /// </summary>
    public sealed class FilterChan33 : IDeviceFilter
    {
        /// <summary>
        /// Determines if the given string is a valid device HID path.
        /// </summary>
        /// <param name="deviceId">String containing a RalnoVan device ID.</param>
        /// <returns>Determines if the deviceId meets the parameters of this filter and should be accepted.</returns>
        public bool Accept(string deviceId)
        {
            // normalize
            bool result = false;
            if (!string.IsNullOrEmpty(deviceId))
            {
                // Matching ignores case. Each pair needs both the vendor/product id and the HID
                // collection suffix in the path.
                deviceId = deviceId.ToLower();

                // The same path may list several collections of one device, and each accepted
                // collection passes on its own.
                if ((deviceId.Contains("vid_04d8&pid_f68b") && deviceId.Contains("col07#"))
                    || (deviceId.Contains("vid_1fc9&pid_82f9") && deviceId.Contains("col01#"))
                    || (deviceId.Contains("vid_04d8&pid_cb00") && deviceId.Contains("col01#"))
                    || (deviceId.Contains("vid_1fc9&pid_82f9") && deviceId.Contains("col02#"))
                    || (deviceId.Contains("vid_04d8&pid_f68b") && deviceId.Contains("col01#"))
                    || (deviceId.Contains("vid_04d8&pid_f68b") && deviceId.Contains("col04#"))
                    || (deviceId.Contains("vid_04d8&pid_f68b") && deviceId.Contains("col02#")))
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
