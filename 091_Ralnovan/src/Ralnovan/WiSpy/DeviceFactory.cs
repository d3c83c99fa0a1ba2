using System;
using Ralnovan.WiSpy.Devices;
using Ralnovan.Core.Hardware;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Creates <see cref="Device"/> instances based on provided parameters.
    /// </summary>
    public class DeviceFactory
    {
        /// <summary>
        /// Creates an <see cref="Device"/> instance using a device path.
        /// </summary>
        /// <param name="pathName">A device path name.</param>
        /// <returns>A <see cref="Device"/> instance.</returns>
        public static Device CreateHidDevice(string pathName)
        {
            // Null and unrecognized paths both return null.
            if (null == pathName)
                return null;

            string pathCompare = pathName.ToLower();
            Device device = null;

            // Each known pair maps to one hardware model, and each device gets default sweep
            // settings built from its capabilities. Keep this ID set in step with
            // FilterChanLite.Accept, or accepted devices come back null.
            if ((pathCompare.Contains("vid_1dd5")) &&
                (pathCompare.Contains("pid_5000")))
            {
                device = new WiSpyV3(pathName, HardwareVersion.WiSpyDBx);
                device.SweepSettings = SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if ((pathCompare.Contains("vid_1dd5")) && 
                (pathCompare.Contains("pid_0900")))
            {
                device = new WiSpyV3(pathName, HardwareVersion.WiSpy900x);
                device.SweepSettings = SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if ((pathCompare.Contains("vid_1dd5")) && 
                (pathCompare.Contains("pid_0433")))
            {
                device = new WiSpyV3(pathName, HardwareVersion.WiSpy433x);
                device.SweepSettings = SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if ((pathCompare.Contains("vid_1dd5")) && 
                (pathCompare.Contains("pid_2400")))
            {
                device = new WiSpyV3(pathName, HardwareVersion.WiSpy24i);
                device.SweepSettings = SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if (((pathCompare.Contains("vid_1781")) &&
                (pathCompare.Contains("pid_083e"))) ||
                ((pathCompare.Contains("vid_04b4")) &&
                (pathCompare.Contains("pid_0bad"))))
            {
                device = new WiSpyV1(pathName);
                device.SweepSettings = SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if ((pathCompare.Contains("vid_1781")) && 
                (pathCompare.Contains("pid_083f")))
            {
                device = new WiSpy24x(pathName);
                device.SweepSettings = SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }

            return device;
        }

        /// <summary>
        /// Creates a network <see cref="Device"/> instance.
        /// </summary>
        /// <param name="name">The device name.</param>
        /// <param name="sweepSettings">The sweep settings.</param>
        /// <param name="id">The device id.</param>
        /// <param name="capabilities">The device capabilities.</param>
        /// <param name="ampOffset">The amplitude offset.</param>
        /// <param name="ampRes">The amplitude resolution.</param>
        /// <returns>A <see cref="Device"/> instance.</returns>
        public static Device CreateNetworkDevice(string name, ISweepSettings sweepSettings,
            uint id, IDeviceCapabilities capabilities, float ampOffset, float ampRes)
        {
            Device device = new NetWiSpy(name, sweepSettings, id, capabilities, ampOffset, ampRes);
            return device;
        }
    }
}
