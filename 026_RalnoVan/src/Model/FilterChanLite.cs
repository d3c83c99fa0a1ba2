namespace RalnoVan.Model
{
    /// <summary>
    /// HID device filter for detecting Chanalyzer Lite devices.
    /// </summary>
    public sealed class FilterChanLite : IDeviceFilter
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
            // Only null is screened here. An empty string reaches the checks and fails every one
            // of them.
            if (deviceId != null)
            {
                // Lowercased so the ids match however Windows cased the path.
                deviceId = deviceId.ToLower();

                if ((deviceId.Contains("vid_1fc9&pid_82f9") && deviceId.Contains("col01#"))
                    || (deviceId.Contains("vid_04d8&pid_f68b") && deviceId.Contains("col01#"))
                    || (deviceId.Contains("vid_04d8&pid_f68b") && deviceId.Contains("col02#"))
                    || (deviceId.Contains("vid_04d8&pid_f68b") && deviceId.Contains("col04#"))
                    || (deviceId.Contains("vid_04d8&pid_cb00") && deviceId.Contains("col01#"))
                    || (deviceId.Contains("vid_1fc9&pid_82f9") && deviceId.Contains("col02#"))
                    || (deviceId.Contains("vid_04d8&pid_f68b") && deviceId.Contains("col07#")))
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
