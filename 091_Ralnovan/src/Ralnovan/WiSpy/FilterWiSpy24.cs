using System;

namespace Ralnovan.WiSpy {
  public class FilterWiSpy24 : IDeviceFilter {

    #region IDeviceFilter Members

    public bool Accept(string deviceId)
    {
      bool ret = false;
      if (deviceId != null)
      {
        // Lowercased so the matching ignores case, since identifiers arrive as both "Vid_" and
        // "VID_"; the search literals below must stay lowercase.
        deviceId = deviceId.ToLower();

        // Sample hardware dev ids:
        // "USB\Vid_1dd5&Pid_b007" (BIAD  -- DO NOT ACCEPT THIS ONE)
        // "USB\VID_1781&PID_09B2" (New WiSpy)

        ret = deviceId.Contains("vid_1781") ||  // Newer 2.4 GHz WiSpy 
              (deviceId.Contains("vid_1dd5") && !deviceId.Contains("pid_b007")); // Older vendor id
      }
      // A null identifier always yields false.
      return ret;
    }

    #endregion
  }
}
