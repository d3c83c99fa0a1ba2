namespace RalnoVan.WiSpy {
    using System;
    using RalnoVan.Diagnostics;
    using Ralnovan.WiSpy;

    /// <summary>
    /// Accepts every listed model without any firmware or serial check.
    /// </summary>
    public sealed class FilterLab : IDeviceFilter
    {
        public FilterLab()
        {
            this._itsLogger = new Logger(this);
        }

        public bool Accept(string deviceId)
        {
            bool flag = false;
            if (!string.IsNullOrEmpty(deviceId))
            {
                // Lowercased so the id matching ignores case; a null or empty id is rejected.
                deviceId = deviceId.ToLower();
                if (deviceId.Contains("vid_1781") && deviceId.Contains("pid_083f"))
                {
                    flag = true;
                }
                else if (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_2410"))
                {
                    flag = true;
                }
                else if (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_5000"))
                {
                    flag = true;
                }
                else if (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_5001"))
                {
                    flag = true;
                }
                else if (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_0900"))
                {
                    flag = true;
                }
                else
                {
                    flag = deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_0950");
                }
            }
            this._itsLogger.InfoFormat("Accept: {0} {1}", flag, deviceId);
            return flag;
        }

        private readonly RalnoVan.Diagnostics.Logger _itsLogger;
    }
}
