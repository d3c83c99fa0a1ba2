/*
 * Carries a new sweep configuration in an event. The constructor turns the raw sweep parameters
 * into a settings object exposed through ItsSweepSettings.
 */
using System;
using RalnoVan.WiSpy.Capabilities;
using ISweepSettings = RalnoVan.WiSpy.Interfaces.ISweepSettings;
namespace RalnoVan.WiSpy
{
	public sealed class ConfigurationChangedEventArgs : EventArgs
	{
        #region Member data

        ISweepSettings _myTsweepSettings;

        #endregion

        #region Members

        /// <summary>
        /// The start frequency is given in kHz and the step in Hz. The stop frequency is derived
        /// from both. Example: start 2400000 kHz, step 500000 Hz, 201 readings gives 2.4e9 + 200 ×
        /// 500000 = 2.5e9 Hz.
        /// </summary>
        public ConfigurationChangedEventArgs(SweepDevice device, float startFreqKhz, float stepSizeHz, float filterBwHz, ushort readingsPerSweep, byte dwellTime, byte ditherSteps, byte sweepConfigTag)
        {
            ItsSweepSettings = new SweepSettingsV4
                                   {
                                       MySweepDevice = device,
                                       MyName = "FOO",
                                       MyStartFrequencyHz = startFreqKhz * 1000f,
                                       MyStepSizeHz = stepSizeHz,
                                       MyResolutionBandwidthHz = filterBwHz,
                                       MyStopFrequencyHz = startFreqKhz * 1000f + (readingsPerSweep - 1) * stepSizeHz,
                                       MyDwellTime = dwellTime,
                                       MyDitherSteps = ditherSteps,
                                       MySweepConfigTag = sweepConfigTag
                                   };
        }

        public ISweepSettings ItsSweepSettings
        {
            // The setter is private, so only the constructor sets the settings and handlers cannot
            // replace them.
            private set { _myTsweepSettings = value; }
            get { return _myTsweepSettings; }
        }
    }

    #endregion
}
