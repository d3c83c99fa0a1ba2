/*
 * Contract for a sweep configuration. It holds settable frequency, step, bandwidth and timing
 * values, plus a name, a tag and a hardware revision level. It also has two checks: one against a
 * device identifier and one against another configuration.
 */
using RalnoVan.WiSpy.Configs;
   using RalnoVan.WiSpy.Enums;

   namespace RalnoVan.WiSpy.Interfaces
{
    public interface IDeviceConfig
    {
        DeviceIdentifier ItsDeviceIdentifier { get; set; }

        ulong ItsStartFreqHz { get; set; }

        float ItsStartFreqKhz { get; set; }

        /// <summary>
        /// Stop frequency, channel band and sweep buffer size have no setter, so callers cannot
        /// assign them.
        /// </summary>
        ulong ItsStopFreqHz { get; }

        float ItsStopFreqKhz { get; }

        uint ItsStepSizeHz { get; set; }

        uint ItsFilterBwHz { get; set; }

        ushort ItsPointsPerSweep { get; set; }

        byte ItsDwellTime { get; set; }

        byte ItsDitherSteps { get; set; }

        byte ItsConfigTag { get; set; }

        bool ItsSquelchFlag { get; set; }

        uint ItsChannelBand { get; }

        HardwareVType ItsHardwareVType { get; set; }

        string ItsName { get; set; }

        uint ItsSweepBufferSize { get; }

        bool CanBeAppliedToDevice(DeviceIdentifier identifier);

        bool IsSameSweep(IDeviceConfig other);
    }
}
