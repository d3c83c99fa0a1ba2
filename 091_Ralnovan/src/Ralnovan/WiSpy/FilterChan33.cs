/*
 * Decides whether a device identifier string belongs to a supported analyser by looking for one of
 * seven USB vendor and product id pairs.
 */
using System;

namespace Ralnovan.WiSpy
{
	public class FilterChan33 : IDeviceFilter
	{
		public FilterChan33()
		{
		}
		#region IDeviceFilter Members
        public bool Accept(string deviceId)
        {
            bool isWiSpyDevice = false;
            if (!string.IsNullOrEmpty(deviceId))
            {
                // Lowercasing makes the match case-insensitive. A pair counts only when both its
                // vid_ and pid_ substrings appear somewhere in the same string, and null or empty
                // input gives false.
                deviceId = deviceId.ToLower();
                isWiSpyDevice = (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_2400")) ||
                                (deviceId.Contains("vid_1781") && deviceId.Contains("pid_083f")) ||
                                (deviceId.Contains("vid_04b4") && deviceId.Contains("pid_0bad")) ||
                                (deviceId.Contains("vid_1781") && deviceId.Contains("pid_083e")) ||
                                (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_5000")) ||
                                (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_0433")) ||
                                (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_0900"));
            }
            // Logs every decision, accepted or not; Debug output is dropped from builds without
            // the DEBUG symbol.
            System.Diagnostics.Debug.WriteLine(string.Format("Accept: {0} {1}",isWiSpyDevice.ToString(), deviceId));
            return isWiSpyDevice;
        }
        #endregion
	}
}
