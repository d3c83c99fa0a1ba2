using System.Linq;
using RalnoVan.WiPry.Configs;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// Builds the parameters of a hardware version from the capabilities of its model; a version
    /// with no capabilities class has no parameters (null). The DBx classes wait for the
    /// RalnoVan.WiSpy.Devices namespace they use, which is not built yet.
    /// </summary>
    public static class DeviceParameterFactory
    {
        public static IDeviceCapabilities GetCapabilitiesForHwVersion(HardwareVersion hardwareVersion)
        {
            switch (hardwareVersion)
            {
                case HardwareVersion.WiSpy24I: return new Capabilities24I();
                case HardwareVersion.WiSpy24X: return new Capabilities24X();
                case HardwareVersion.WiSpy24X2: return new Capabilities24X2();
                case HardwareVersion.WiSpy900X: return new Capabilities900x();
                case HardwareVersion.WiSpy950X: return new Capabilities950x();
                default: return null;
            }
        }

        /// <summary>
        /// The store upgrade's name for <see cref="GenerateParametersForHwVersion"/>.
        /// </summary>
        public static IDeviceParameters Create(HardwareVersion hardwareVersion)
        {
            return GenerateParametersForHwVersion(hardwareVersion);
        }

        /// <summary>
        /// The parameters a WiPry's identifier carries (none: the WiPry has no Wi-Spy capabilities class).
        /// </summary>
        public static IDeviceParameters CreateWiPryParameters()
        {
            return WiPryDeviceIdentifierStore.Clarity().ItsParameters;
        }

        /// <summary>
        /// The type of device the parameters describe, told by the number of bands it sweeps; a device
        /// with no parameters is type 0.
        /// </summary>
        public static int GetDeviceType(IDeviceParameters deviceParameters)
        {
            return deviceParameters == null ? 0 : deviceParameters.ItsNumberOfBands;
        }

        public static IDeviceParameters GenerateParametersForHwVersion(HardwareVersion hardwareVersion)
        {
            var capabilities = GetCapabilitiesForHwVersion(hardwareVersion);
            if (capabilities == null)
            {
                return null;
            }

            return new DeviceParameters
            {
                ItsFrequencyMinHzForBand = capabilities.ItsFrequencyMinHzForBand,
                ItsFrequencyMaxHzForBand = capabilities.ItsFrequencyMaxHzForBand,
                ItsMinStepSizeKhzForBand = capabilities.ItsMinStepSizeKhzForBand,
                ItsMaxStepSizeKhzForBand = capabilities.ItsMaxStepSizeKhzForBand,
                ItsReferenceHzForBand = capabilities.ItsReferenceFrequencyForBand,
                ItsResolutionBandwidthKhzArrayForBand = capabilities.ItsResolutionBandwidthKhzArrayForBand,
                ItsSupportsDitheringFlag = capabilities.ItsSupportsDitheringFlag,
                ItsMinPointsPerSweep = capabilities.ItsMinNumberOfSteps,
                ItsMaxPointsPerSweep = (ushort)capabilities.ItsMaxNumberOfSteps,
                ItsMaxRssi = (byte)Initialization.MAX_RSSI,
                ItsNoiseFloorRssiForBand = capabilities.ItsFrequencyMinHzForBand.Select(f => Initialization.MIN_RSSI).ToArray()
            };
        }
    }
}
