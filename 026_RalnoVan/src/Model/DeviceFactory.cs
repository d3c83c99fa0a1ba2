using RalnoVan.Model.Devices;

namespace RalnoVan.Model
{
    /// <summary>
    /// Represents a factory that creates a device based on an hid path name.
    /// </summary>
    public sealed class DeviceFactory
    {
        #region Methods
        /// <summary>
        /// Creates a specific HID device based on the incoming path name.
        /// </summary>
        /// <param name="pathName">Name of the path.</param>
        /// <returns>returns the created HID device, if the device provided is a supported hardware device</returns>
        public static Device CreateHidDevice(string pathName)
        {
            // A null path gives no device, the same as an unrecognised one.
            if (pathName == null)
            {
                return null;
            }

            // Matching is case-insensitive, but the device is built with the path as given.
            var tempPath = pathName.ToLower();
            Device returnDevice = null;
            // Checks run in order, so a path matching both mghid and a model name never falls
            // through to the test branch.
            if (tempPath.Contains("mghid") && tempPath.Contains("wispydbx"))
            {
                returnDevice = new WiSpyDBx(pathName, HardwareVersion.WiSpyDBx);
                returnDevice.MySweepSettings = SweepSettingsFactory.CreateDefaultSettings(returnDevice);
            }
            else if (tempPath.Contains("mghid") && tempPath.Contains("wispy24x"))
            {
                returnDevice = new WiSpy24X(pathName);
                returnDevice.MySweepSettings = SweepSettingsFactory.CreateDefaultSettings(returnDevice);
            }
            else if (tempPath.Contains("test"))
            {
                returnDevice = new TestDBx(pathName, HardwareVersion.WiSpyDBx);
                returnDevice.MySweepSettings = SweepSettingsFactory.CreateDefaultSettings(returnDevice);
            }
           
            return returnDevice;
        }
        #endregion
    }
}
