using System;
using Ralnovan.WiSpy;


namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Devices supported by Chanalyzer.
    /// </summary>
    public class DeviceFactory
    {
        /// <summary>
        /// Creates a new device using the device name passed in.
        /// </summary>
        /// <param name="pathName">Path string that is used by Windows to reference the device.</param>
        /// <returns>A device instance of the device; otherwise null is returned.</returns>
        public static Device CreateHidDevice(string pathName)
        {
            if (pathName == null)
            {
                return null;
            }

            // Hardware ids are compared lowercase so that case differences in the path do not
            // matter.
            string id = pathName.ToLower();
            Device device = null;

            // Order matters only in that each id pair must be distinct; every branch sets default
            // sweep settings so the device can be opened straight away.
            if (id.Contains("vid_1dd5") && id.Contains("pid_5000"))
            {
                device = new RalnoVan.WiSpy.Devices.WiSpyV3(pathName, HardwareVersion.WiSpyDBx);
                device.SweepSettings = RalnoVan.WiSpy.SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if (id.Contains("vid_1dd5") && id.Contains("pid_0900"))
            {
                device = new RalnoVan.WiSpy.Devices.WiSpyV3(pathName, HardwareVersion.WiSpy900x);
                device.SweepSettings = RalnoVan.WiSpy.SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if (id.Contains("vid_1dd5") && id.Contains("pid_0433"))
            {
                device = new RalnoVan.WiSpy.Devices.WiSpyV3(pathName, HardwareVersion.WiSpy433x);
                device.SweepSettings = RalnoVan.WiSpy.SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if (id.Contains("vid_1dd5") && id.Contains("pid_2400"))
            {
                device = new RalnoVan.WiSpy.Devices.WiSpyV3(pathName, HardwareVersion.WiSpy24i);
                device.SweepSettings = RalnoVan.WiSpy.SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if ((id.Contains("vid_1781") && id.Contains("pid_083e")) ||
                     (id.Contains("vid_04b4") && id.Contains("pid_0bad")))
            {
                device = new Ralnovan.WiSpy.Devices.WiSpyV1(pathName);
                device.SweepSettings = RalnoVan.WiSpy.SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }
            else if (id.Contains("vid_1781") && id.Contains("pid_083f"))
            {
                device = new RalnoVan.WiSpy.Devices.WiSpy24x(pathName);
                device.SweepSettings = RalnoVan.WiSpy.SweepSettingsFactory.CreateDefaultSettings(device.Capabilities);
            }

            // Null when no known id pair matches the path.
            return device;
        }

        /// <summary>
        /// Creates a new device using the name passed in.
        /// </summary>
        /// <param name="name">Name of the device to create.</param>
        /// <returns>Instance of the device; otherwise null is returned.</returns>
        public static Device CreateNetworkDevice(string name, ISweepSettings sweepSettings, uint id, IDeviceCapabilities capabilities, float ampOffset, float ampRes)
        {
            // Network devices take their settings and capabilities from the caller instead of the
            // factory defaults.
            return new RalnoVan.WiSpy.Devices.NetWiSpy(name, sweepSettings, id, capabilities, ampOffset, ampRes);
        }
    }
}
