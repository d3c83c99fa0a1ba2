/*
 * Accepts a device path if, after lowercasing, it contains one of a fixed list of vendor and
 * product ID pairs. Null or empty is rejected. Every decision is logged with the lowercased ID.
 */
namespace RalnoVan.WiSpy {
    using System;
    using RalnoVan.Diagnostics;
    using Ralnovan.WiSpy;

    public sealed class FilterLab : IDeviceFilter
    {
        public FilterLab()
        {
            this._itsLogger = new Logger(this);
        }

        public bool Accept(string deviceId)
        {
            bool isAccepted = false;
            if (!string.IsNullOrEmpty(deviceId))
            {
                deviceId = deviceId.ToLower();
                // Both substrings only need to appear somewhere in the path, not next to each
                // other.
                if (deviceId.Contains("vid_1781") && deviceId.Contains("pid_083f"))
                {
                    isAccepted = true;
                }
                else if (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_2410"))
                {
                    isAccepted = true;
                }
                else if (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_5000"))
                {
                    isAccepted = true;
                }
                else if (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_5001"))
                {
                    isAccepted = true;
                }
                else if (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_0900"))
                {
                    isAccepted = true;
                }
                else
                {
                    // The last pair decides the result when no earlier pair matched.
                    isAccepted = deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_0950");
                }
            }
            this._itsLogger.InfoFormat("Accept: {0} {1}", isAccepted, deviceId);
            return isAccepted;
        }

        private readonly RalnoVan.Diagnostics.Logger _itsLogger;
    }
}
