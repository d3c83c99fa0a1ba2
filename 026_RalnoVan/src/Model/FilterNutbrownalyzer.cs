namespace RalnoVan.Model
{
    /// <summary>
    /// HID device filter for detecting Nutbrownalyzer devices.
    /// </summary>
    public sealed class FilterNutbrownalyzer : IDeviceFilter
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
            // Null and empty ids are rejected before any matching.
            if (!string.IsNullOrEmpty(deviceId))
            {
                deviceId = deviceId.ToLower();

                // Accepts only collection 01 of these two vendor/product pairs.
                if ((deviceId.Contains("vid_1fc9&pid_82f9") && deviceId.Contains("col01#"))
                     || (deviceId.Contains("vid_04d8&pid_f68b") && deviceId.Contains("col01#")))
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
