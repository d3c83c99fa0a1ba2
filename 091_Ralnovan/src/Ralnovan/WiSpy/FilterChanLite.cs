using System;
using Ralnovan.Core.Hardware;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Class used to filter out HID devices not related to ChanalyzerLite.
    /// </summary>
    public class FilterChanLite : IDeviceFilter
    {

        /// <summary>
        /// Determine if a device is valid.
        /// </summary>
        /// <param name="deviceId">A device ID.</param>
        public bool Accept(string deviceId)
        {
            bool status = false;

            if (null != deviceId)
            {
                deviceId = deviceId.ToLower();

                // && binds tighter than ||, so each line is one vendor/product pair.
                if ((deviceId.Contains("vid_1781")) && (deviceId.Contains("pid_083f")) ||
                    (deviceId.Contains("vid_1dd5")) && (deviceId.Contains("pid_5000")) ||
                    (deviceId.Contains("vid_1dd5")) && (deviceId.Contains("pid_0900")) ||
                    (deviceId.Contains("vid_1dd5")) && (deviceId.Contains("pid_0433")) ||
                    (deviceId.Contains("vid_04b4")) && (deviceId.Contains("pid_0bad")) ||
                    (deviceId.Contains("vid_1781")) && (deviceId.Contains("pid_083e")) ||
                    (deviceId.Contains("vid_1dd5")) && (deviceId.Contains("pid_2400"))
                    )
                    status = true;
            }

            return status;
        }
    }
}
