/*
 * Builds the device commands for the configuration exported under the contract name "auto". The
 * factory step fills in the default config, feature and start-sweep commands. Each config-type
 * command packs the current sweep settings into a serialized spectral block attached to a base
 * command.
 */
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Models;
using System.ComponentModel.Composition;

namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// MEF registers this class under the contract name "auto" for DeviceConfig, so an importer can
    /// pick it by that name.
    /// </summary>
    [Export("auto", typeof(DeviceConfig))]
    public class DeviceConfigAuto : DeviceConfig
    {

        /// <summary>
        /// Populates the default values for the configuration.
        /// Makes the factory configuration for device
        /// </summary>
        internal override DeviceConfig FactoryPopulateDefaultConfigValues()
        {
            this.ItsDefaultConfigCommand = this.ComposeWiSpyCommand(WiSpyCommandEnum.Config);

            this.ItsFeatureConfigCommand = this.ComposeWiSpyFeatureCommand();

            this.ItsDefaultStartSweepCommand = this.ComposeWiSpyCommand(WiSpyCommandEnum.StartSweep);


            // Returning the same instance lets callers chain construction with population.
            return this;
        }


        /// <summary>
        /// Composes the wi spy command.
        /// </summary>
        internal override WiSpyCommand ComposeWiSpyCommand(WiSpyCommandEnum i)
        {

            // Sweep properties are read when this runs, so changing them later requires composing
            // the command again; the dummy field is always written as zero.
            var lStruct = new SpectralBasicConfig
            {
                itsStepSizeFhz = this.ItsStepSizeHz,
                itsStartFhz = (uint)this.ItsStartFreqKhz,
                itsDummeryBytes = 0,
                itsDwellTime = this.ItsDwellTime,
                itsPointPerSweep = this.ItsPointsPerSweep,
                itsRBW_khz = this.ItsFilterBwHz,
                itsDitherSteps = this.ItsDitherSteps
            };

            WiSpyBaseCommand lWiSpyBaseCommand = ComposeBaseCommand(i);
            byte[] lSpectralBasicConfig_Bytes = lStruct.ToByteArray();
            // The serialized struct travels as the payload beside the header built for the
            // requested command kind.
            return new WiSpyCommand(lWiSpyBaseCommand, lSpectralBasicConfig_Bytes);
        }

    }
}
