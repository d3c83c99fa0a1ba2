/*
 * Describes one sweep setup: start and stop frequency, step, bandwidth, dwell, dither, tag and
 * squelch, tied to a DeviceIdentifier. Every frequency is stored once in Hz. The kHz and MHz
 * properties convert on each get and set, so all three views stay consistent. GetAllPresetConfigs
 * builds the built-in named presets for a given device.
 */
using System;
using System.Collections.Generic;
namespace RalnoVan.WiSpy.Configs
{
    public class PresetConfig
    {
        #region Properties

        /// <summary>
        /// Bandwidth, start, step and stop are each stored once in Hz. Their Khz and Mhz properties
        /// only divide or multiply by 1000 or 1000000.
        /// </summary>
        public float ItsBandwidthHz { get; set; }

        public float ItsBandwidthKhz { get { return ItsBandwidthHz / 1000f; } set { ItsBandwidthHz = value * 1000f; } }

        public float ItsBandwidthMhz { get { return ItsBandwidthHz / 1000000f; } set { ItsBandwidthHz = value * 1000000f; } }

        public byte ItsConfigTag { get; set; }

        public byte ItsDitherSteps { get; set; }

        public byte ItsDwellTime10XUs { get; set; }

        public string ItsName { get; set; }

        public float ItsStartFrequencyHz { get; set; }

        public float ItsStartFrequencyKhz { get { return ItsStartFrequencyHz / 1000f; } set { ItsStartFrequencyHz = value * 1000f; } }

        /// <summary>
        /// Values are held as float, so near 2.4 GHz they snap to multiples of 256 Hz. For example,
        /// 2410.8 MHz becomes 2410800000 Hz, which is halfway between two representable values and
        /// is rounded.
        /// </summary>
        public float ItsStartFrequencyMhz { get { return ItsStartFrequencyHz / 1000000f; } set { ItsStartFrequencyHz = value * 1000000f; } }

        public float ItsStepSizeHz { get; set; }

        public float ItsStepSizeKhz { get { return ItsStepSizeHz / 1000f; } set { ItsStepSizeHz = value * 1000f; } }

        public float ItsStepSizeMhz { get { return ItsStepSizeHz / 1000000f; } set { ItsStepSizeHz = value * 1000000f; } }

        public float ItsStopFrequencyHz
        {
            get;
            set;
        }

        public float ItsStopFrequencyKhz { get { return ItsStopFrequencyHz / 1000f; } set { ItsStopFrequencyHz = value * 1000f; } }

        public float ItsStopFrequencyMhz { get { return ItsStopFrequencyHz / 1000000f; } set { ItsStopFrequencyHz = value * 1000000f; } }

        public bool ItsSquelchFlag
        {
            get;
            set;
        }

        public DeviceIdentifier ItsDeviceIdentifier { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Leaves every number at zero, the name null and the device identifier as the default
        /// struct.
        /// </summary>
        public PresetConfig()
        {
        }

        /// <summary>
        /// Takes start and stop in MHz but step and bandwidth in kHz; each is converted to Hz
        /// through the matching property. The defaults are dwell 0, dither 1, tag 0 and squelch on.
        /// </summary>
        public PresetConfig(DeviceIdentifier id, string name, float startMhz, float stopMhz, float stepKhz, float bwKhz, byte dwell = 0, byte dither = 1, byte tag = 0, bool squelchFlag = true)
        {
            ItsDeviceIdentifier = id;
            this.ItsDwellTime10XUs = dwell;
            this.ItsBandwidthKhz = bwKhz;
            this.ItsName = name;
            this.ItsStepSizeKhz = stepKhz;
            this.ItsConfigTag = tag;
            this.ItsDitherSteps = dither;
            this.ItsStartFrequencyMhz = startMhz;
            this.ItsSquelchFlag = squelchFlag;
            this.ItsStopFrequencyMhz = stopMhz;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Builds a new list on every call, so callers may change or reorder it freely. All 24
        /// presets share the given identifier and the constructor's default dwell, dither, tag and
        /// squelch. For example, "WLAN Channel 1" runs from 2401 to 2423 MHz in 250 kHz steps, so
        /// its 22 MHz span is 88 steps.
        /// </summary>
        public static List<PresetConfig> GetAllPresetConfigs(DeviceIdentifier id)
        {
            return new List<PresetConfig>
            {
                new PresetConfig(id, "Full Wi-Fi", 2400f,2500f,100f,1000),
                new PresetConfig(id, "Full BT", 2400f,2485f,250f,1000),
                new PresetConfig(id, "Full Microwave", 2400f,2500f,400f,5000),
                new PresetConfig(id, "WLAN Channel 1", 2401f,2423f,250f,500),
                new PresetConfig(id, "WLAN Channel 1 Coarse", 2401f,2423f,350f,500),
                new PresetConfig(id, "WLAN Channel 1 Fine", 2410.8f,2412.8f,50f,500),
                new PresetConfig(id, "WLAN Channel 2 Coarse", 2406f,2428f,350f,500),
                new PresetConfig(id, "WLAN Channel 3 Coarse", 2411f,2433f,350f,500),
                new PresetConfig(id, "WLAN Channel 4", 2413f,2435f,250f,500),
                new PresetConfig(id, "WLAN Channel 4 Coarse", 2413f,2435f,350f,500),
                new PresetConfig(id, "WLAN Channel 5 Coarse", 2416f,2438f,350f,500),
                new PresetConfig(id, "WLAN Channel 6 Coarse", 2421f,2443f,350f,500),
                new PresetConfig(id, "WLAN Channel 7 Coarse", 2426f,2448f,350f,500),
                new PresetConfig(id, "WLAN Channel 8", 2428f,2450f,250f,500),
                new PresetConfig(id, "WLAN Channel 8 Coarse", 2428f,2450f,350f,500),
                new PresetConfig(id, "WLAN Channel 9 Coarse", 2431f,2453f,350f,500),
                new PresetConfig(id, "WLAN Channel 10 Coarse", 2436f,2458f,350f,500),
                new PresetConfig(id, "WLAN Channel 11 Coarse", 2441f,2463f,350f,500),
                new PresetConfig(id, "WLAN Channel 12 Coarse", 2446f,2468f,350f,500),
                new PresetConfig(id, "WLAN Channel 13 Coarse", 2451f,2473f,350f,500),
                new PresetConfig(id, "WLAN Channel 14 Coarse", 2462f,2484f,350f,500),
                new PresetConfig(id, "BT Advertising Channels", 2402f,2480f,2000,500),
                new PresetConfig(id, "BT Lower Half-Band", 2400f,2442f,1000,3000),
                new PresetConfig(id, "BT Upper Half-Band", 2440f,2485f,1000,3000),
            };
        }

        #endregion Public methods
    }
}
