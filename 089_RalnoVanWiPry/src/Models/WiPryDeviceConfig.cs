using System;
using RalnoVan.WiPry.Resources;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiPry.Models
{
    /// <summary>
    /// A sweep config of a WiPry device made from a preset: the points run from the start
    /// frequency up to the stop frequency in steps of the preset's step size.
    /// </summary>
    public class WiPryDeviceConfig : DeviceConfig
    {
        public WiPryDeviceConfig(PresetConfig pc)
        {
            // The WiSpy parameter tables do not describe WiPry hardware, so only the identifier is
            // kept.
            DeviceIdentifier = pc.ItsDeviceIdentifier;
            ItsName = pc.ItsName;
            StartFreqHz = (ulong)Math.Round(pc.ItsStartFrequencyHz);
            StepSizeHz = (uint)Math.Round(pc.ItsStepSizeHz);
            FilterBwHz = (uint)Math.Round(pc.ItsBandwidthHz);
            DwellTime = pc.ItsDwellTime10XUs;
            DitherSteps = Math.Max((byte)1, pc.ItsDitherSteps);
            ItsConfigTag = pc.ItsConfigTag;
            ItsSquelchFlag = pc.ItsSquelchFlag;

            var points = StepSizeHz == 0 ? 1 : Math.Round((pc.ItsStopFrequencyHz - pc.ItsStartFrequencyHz) / (double)StepSizeHz) + 1;
            PointsPerSweep = (ushort)Math.Max(1, Math.Min(WiPryConstants.MAX_WIPRY_DATA_POINT, points));
            StopFreqHz = StartFreqHz + (ulong)(PointsPerSweep - 1) * StepSizeHz;
        }

        internal override DeviceConfig FactoryPopulateDefaultConfigValues()
        {
            return this;
        }

        /// <summary>
        /// WiPry devices take no WiSpy commands; their settings go in a settings packet.
        /// </summary>
        internal override WiSpyCommand ComposeWiSpyCommand(WiSpyCommandEnum commType)
        {
            throw new NotSupportedException();
        }
    }
}
