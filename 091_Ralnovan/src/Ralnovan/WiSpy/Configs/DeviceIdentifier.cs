/*
 * Identifies a device by vendor ID, product ID and path, and works out its hardware model and
 * parameter set when it is built. The two shorter constructors chain into the four-argument one.
 * That constructor stores the IDs, firmware version and path, maps them to a HardwareVersion, then
 * asks DeviceParameterFactory for the parameters of that model. Equality, hashing and the text
 * form use only vid, pid and path.
 */
using System;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// A value type, so copies are independent and default(DeviceIdentifier) has zero IDs,
    /// NoHardware-free null parameters and a null path.
    /// </summary>
    public struct DeviceIdentifier : ISweepDataSource
    {

        public ushort ItsVid { get; set; }

        public ushort ItsPid { get; set; }

        public string ItsPath { get; set; }

        public string ItsSerialNumber { get; set; }

        public string ItsManufacturerString { get; set; }

        public string ItsProductString { get; set; }

        public ushort ItsFirmwareVersion { get; set; }

        public HardwareVersion ItsHardwareVersion { get; set; }

        /// <summary>
        /// Set only by the four-argument constructor from the derived hardware version; it is null
        /// on a default instance.
        /// </summary>
        public IDeviceParameters ItsParameters { get; set; }

        public string ItsDescription { get; set; }

        public DeviceIdentifier(ushort vid, ushort pid)
            : this(vid, pid, 0)
        {
        }

        public DeviceIdentifier(ushort vid, ushort pid, ushort version)
            : this(vid, pid, version, "")
        {
        }

        /// <summary>
        /// The order matters: ItsVid and ItsPid must be assigned before HwVersionFromPidVidFw runs,
        /// because it reads them, and the parameters are built from that result. The call to this()
        /// zero-fills the struct first.
        /// </summary>
        public DeviceIdentifier(ushort vid, ushort pid, ushort version, string path)
            : this()
        {
            ItsVid = vid;
            ItsPid = pid;
            ItsFirmwareVersion = version;
            ItsHardwareVersion = HwVersionFromPidVidFw(ItsFirmwareVersion);
            ItsPath = path;
            ItsParameters = DeviceParameterFactory.GenerateParametersForHwVersion(ItsHardwareVersion);
        }

        public override bool Equals(Object obj)
        {
            // A null or any other type yields false; otherwise the boxed value is unboxed and
            // compared with the typed overload.
            if (obj == null || !(obj is DeviceIdentifier))
                return false;

            return Equals((DeviceIdentifier)obj);
        }

        public bool Equals(DeviceIdentifier other)
        {
            // The path comparison is ordinal and case-sensitive, and two null paths match. Serial
            // number, firmware and strings are ignored, so one device at one path with different
            // firmware still compares equal.
            return VidPidEquals(other) && string.Equals(ItsPath, other.ItsPath);
        }

        public override int GetHashCode()
        {
            // Hashes the same three fields that Equals compares, so equal values always hash
            // alike; a null path adds 0.
            return ((ItsVid.GetHashCode() * 397) ^ ItsPid.GetHashCode()) * 397 ^
                (ItsPath != null ? ItsPath.GetHashCode() : 0);
        }

        /// <summary>
        /// The firmware argument only matters for vid 0x1DD5, pid 0x5200. There, a version at or
        /// below HwVersion.TransitionFwVersion gives the first dual-band model and a higher one
        /// gives Rev2. Unknown vendor or product IDs give NoHardware.
        /// </summary>
        public HardwareVersion HwVersionFromPidVidFw(ushort fwVersion)
        {
            switch (ItsVid)
            {
                case 0x1F00:
                    if (ItsPid == 0x0100)
                        return HardwareVersion.Spectrum_Original_2_4_GHz_Analyzer;
                    return HardwareVersion.NoHardware;

                case 0x1DD5:
                    switch (ItsPid)
                    {
                        case 0x2410:
                            return HardwareVersion.Spectrum_ADA5_Mini_Spectrum_Analyzer;
                        case 0x2400:
                            return HardwareVersion.Spectrum_ADA5_2_4_GHz_Spectrum_Analyzer;
                        case 0x2415:
                            return HardwareVersion.Spectrum_ADA5_2_4_GHz_Bluetooth_and_2_4_Analyzer;
                        case 0x2420:
                            return HardwareVersion.Spectrum_ADA5_900_MHz_Spectrum_Analyzer;
                        case 0x2421:
                            return HardwareVersion.Spectrum_ADA5_2_4_GHz_Spectrum_Analyzer_Rev2;
                        case 0x2422:
                            return HardwareVersion.Spectrum_ADA5_Dual_Band_Spectrum_Analyzer_Rev2;
                        case 0x5200:
                            if (fwVersion <= HwVersion.TransitionFwVersion)
                                return HardwareVersion.Spectrum_ADA5_Dual_Band_900_MHz_and_2_4_GHz_Analyzer;
                            return HardwareVersion.Spectrum_ADA5_Dual_Band_900_MHz_and_2_4_GHz_Analyzer_Rev2;
                        default:
                            // Masks off the low byte, so pid 0x5012 becomes 0x5000 and maps to
                            // Chanalyzer_Pro; 0x5200 is matched earlier and never reaches here.
                            if ((ItsPid & 0xFF00) == 0x5000)
                                return HardwareVersion.Chanalyzer_Pro;
                            else
                                return HardwareVersion.NoHardware;
                    }

                case 0x19FF:
                    if (ItsPid == 0x0240)
                        return HardwareVersion.Chanalyzer_2_4_GHz;
                    return HardwareVersion.NoHardware;

                default:
                    return HardwareVersion.NoHardware;
            }
        }

        public override string ToString()
        {
            // For example, vid 0x1DD5, pid 0x2410 and path "p" give "1DD5:2410-p"; a null path
            // leaves only the trailing hyphen.
            return string.Format("{0:X4}:{1:X4}-{2}", ItsVid, ItsPid, ItsPath);
        }

        public bool VidPidEquals(DeviceIdentifier other)
        {
            // Ignores the path, so it matches the same model plugged in at different paths.
            return ItsVid == other.ItsVid && ItsPid == other.ItsPid;
        }
    }
}
