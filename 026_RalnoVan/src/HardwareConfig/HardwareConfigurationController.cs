/*
 * Keeps a sweep device's settings as one consistent set of values (start, stop, center and span in
 * MHz, step size in kHz, dwell time and squelch) and clamps each edit to the limits of the
 * frequency band it falls in. The constructor and ItsSweepDevice copy the config, identifier,
 * parameters and hardware version from the active device, but the derived values and most limits
 * stay zero until ItsDeviceConfig is assigned. Each SetNew* method changes one value, rebuilds the
 * others through the two Update* conversion helpers, and calls ConstrainStepSize; when that
 * reports a clamp, the caller shrinks the span to what the maximum point count allows.
 * UpdateBandLimits refreshes the per-band limits whenever a frequency may have moved into another
 * band, and the IReportable members turn the current values into a ten-row table and a view
 * snapshot.
 */
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Model;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.Resources.Properties;
using RalnoVan.WiPry.Configs;
using RalnoVan.WiPry.Helper;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using HardwareVersion = RalnoVan.WiSpy.Enums.HardwareVersion;

namespace RalnoVan.HardwareConfig
{
    public partial class HardwareConfigurationController : IReportable
    {
        private HardwareConfigurationView myView;

        /// <summary>
        /// Config currently being edited; UpdateDeviceInfo replaces it directly, while only the
        /// ItsDeviceConfig setter also refreshes the derived values below.
        /// </summary>
        private IDeviceConfig myWorkingConfiguration;

        private DeviceIdentifier myDeviceIdentifier;

        private IDeviceParameters myDeviceParameters;

        private ISweepDevice myActiveSweepDevice;

        /// <summary>
        /// Decides the minimum span, whether dwell time is derived from the filter bandwidth, and
        /// whether step sizes are quantized.
        /// </summary>
        private HardwareVersion myHardwareVersion;

        /// <summary>
        /// Index of the current band into the per-band parameter arrays; only UpdateBandLimits
        /// changes it.
        /// </summary>
        private int myBand;

        private decimal myCenterFrequencyMhz;

        private decimal myDwellTime;

        private decimal myMaximumDwellTime;

        private decimal myMaximumFrequencyMhz;

        private int myMaximumNumberOfSteps;

        private decimal myMaximumStepSizeKhz;

        private decimal myMinimumDwellTime;

        private decimal myMinimumFrequencyMhz;

        private decimal myMinimumStepSizeKhz;

        /// <summary>
        /// Minimum span in MHz that MyInternalMinSpan returns for every hardware version other than
        /// VHW13 and VHW14.
        /// </summary>
        private readonly decimal myWiSpyMinimumSpanMhz = new decimal(0.2);

        /// <summary>
        /// Minimum span in MHz that MyInternalMinSpan returns for VHW13 and VHW14.
        /// </summary>
        private readonly decimal myWiPryMinimumSpanMhz = new decimal(6.5);

        /// <summary>
        /// Set by UpdateBandLimits from the per-band Hz table without any scaling, and read only by
        /// QuantizeStepSize.
        /// </summary>
        private decimal myReferenceFrequencyMhz;

        private bool myShowInAddToReportFlag;

        private ReportData myReportData;

        private decimal mySpanMhz;

        private decimal myStartFrequencyMhz;

        private decimal myStepSizeKhz;

        private decimal myStopFrequencyMhz;

        private SweepDeviceManager mySweepDeviceManager;

        private bool mySquelchFlag;

        private int ItsBand
        {
            get
            {
                return this.myBand;
            }
            set
            {
                this.myBand = value;
            }
        }

        /// <summary>
        /// Resolution bandwidths in kHz for the current band; both bandwidth lookups below search
        /// this array.
        /// </summary>
        public float[] ItsBandWidthArray
        {
            get
            {
                return this.myDeviceParameters.ItsResolutionBandwidthKhzArrayForBand[this.ItsBand];
            }
        }

        /// <summary>
        /// Converts the config's filter bandwidth from Hz to kHz and returns the index
        /// GetBandwidthIndex picks for it, e.g. 250000 Hz is looked up as 250.
        /// </summary>
        public int ItsBandWidthIndex
        {
            get
            {
                return this.GetBandwidthIndex((float)this.myWorkingConfiguration.ItsFilterBwHz / 1000f);
            }
        }

        public decimal ItsCenterFrequencyMhz
        {
            get
            {
                return this.myCenterFrequencyMhz;
            }
            private set
            {
                this.myCenterFrequencyMhz = value;
            }
        }

        public decimal ItsDwellTime
        {
            get
            {
                return this.myDwellTime;
            }
            private set
            {
                this.myDwellTime = value;
            }
        }

        private decimal ItsMaximumDwellTime
        {
            get
            {
                return this.myMaximumDwellTime;
            }
            set
            {
                this.myMaximumDwellTime = value;
            }
        }

        private decimal ItsMaximumFrequencyMhz
        {
            get
            {
                return this.myMaximumFrequencyMhz;
            }
            set
            {
                this.myMaximumFrequencyMhz = value;
            }
        }

        private int ItsMaximumNumberOfSteps
        {
            get
            {
                return this.myMaximumNumberOfSteps;
            }
            set
            {
                this.myMaximumNumberOfSteps = value;
            }
        }

        public decimal ItsMaximumStepSizeKhz
        {
            get
            {
                return this.myMaximumStepSizeKhz;
            }
            set
            {
                this.myMaximumStepSizeKhz = value;
            }
        }

        public decimal ItsMinimumDwellTime
        {
            get
            {
                return this.myMinimumDwellTime;
            }
            set
            {
                this.myMinimumDwellTime = value;
            }
        }

        private decimal ItsMinimumFrequencyMhz
        {
            get
            {
                return this.myMinimumFrequencyMhz;
            }
            set
            {
                this.myMinimumFrequencyMhz = value;
            }
        }

        private decimal ItsMinimumStepSizeKhz
        {
            get
            {
                return this.myMinimumStepSizeKhz;
            }
            set
            {
                this.myMinimumStepSizeKhz = value;
            }
        }

        /// <summary>
        /// Lower bound on any span that SetNewSpanMhz, SetNewStartFrequencyMhz and
        /// SetNewStopFrequencyMhz will produce.
        /// </summary>
        private decimal MyInternalMinSpan
        {
            get
            {
                HardwareVersion hardwareVersion = this.myHardwareVersion;
                if (hardwareVersion == HardwareVersion.VHW13 || hardwareVersion == HardwareVersion.VHW14)
                {
                    return this.myWiPryMinimumSpanMhz;
                }
                return this.myWiSpyMinimumSpanMhz;
            }
        }

        private decimal ItsReferenceFrequencyMhz
        {
            get
            {
                return this.myReferenceFrequencyMhz;
            }
            set
            {
                this.myReferenceFrequencyMhz = value;
            }
        }

        public bool ItsShowInAddToReportFlag
        {
            get
            {
                return this.myShowInAddToReportFlag;
            }
            private set
            {
                this.myShowInAddToReportFlag = value;
            }
        }

        public ReportData ItsReportData
        {
            get
            {
                return this.myReportData;
            }
            private set
            {
                this.myReportData = value;
            }
        }

        /// <summary>
        /// Assigning a config sets the band from its start frequency and the point limit from the
        /// config's own device parameters, fixes dwell limits at 2 to 255, converts start and stop
        /// from kHz to MHz and step from Hz to kHz (2400000 kHz becomes 2400 MHz), and derives span
        /// and center. Null assignments are ignored. The step size is not run through
        /// ConstrainStepSize here.
        /// </summary>
        public IDeviceConfig ItsDeviceConfig
        {
            get
            {
                return this.myWorkingConfiguration;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                this.myWorkingConfiguration = value;
                this.UpdateBandLimits((float)this.myWorkingConfiguration.ItsStartFreqKhz);
                this.ItsMaximumNumberOfSteps = (int)this.myWorkingConfiguration.ItsDeviceIdentifier.ItsParameters.ItsMaxPointsPerSweep;
                this.ItsMinimumDwellTime = new decimal(2);
                this.ItsMaximumDwellTime = new decimal(255);
                this.ItsStartFrequencyMhz = (decimal)this.myWorkingConfiguration.ItsStartFreqKhz / new decimal(1000);
                this.ItsStopFrequencyMhz = (decimal)this.myWorkingConfiguration.ItsStopFreqKhz / new decimal(1000);
                this.ItsStepSizeKhz = (decimal)this.myWorkingConfiguration.ItsStepSizeHz / new decimal(1000);
                decimal itsDwellTime = (decimal)this.myWorkingConfiguration.ItsDwellTime;
                HardwareVersion hardwareVersion = this.myHardwareVersion;
                // For VHW13 and VHW14 a zero dwell time is replaced by the delay that
                // GetDelayMicroSecondForFilterBandwidth returns for the filter bandwidth, divided
                // by 10 and rounded, so a delay of 123 gives 12.
                if (hardwareVersion == HardwareVersion.VHW13 || hardwareVersion == HardwareVersion.VHW14)
                {
                    if (itsDwellTime == decimal.Zero)
                    {
                        itsDwellTime = (decimal)Math.Round((double)(WiPry.Helper.Utils.GetDelayMicroSecondForFilterBandwidth((float)this.myWorkingConfiguration.ItsFilterBwHz) / 10f));
                    }
                }
                this.ItsDwellTime = itsDwellTime;
                this.ItsSquelchFlag = this.myWorkingConfiguration.ItsSquelchFlag;
                this.UpdateSpanAndCenterFromStartStop();
            }
        }

        public decimal ItsSpanMhz
        {
            get
            {
                return this.mySpanMhz;
            }
            private set
            {
                this.mySpanMhz = value;
            }
        }

        public decimal ItsStartFrequencyMhz
        {
            get
            {
                return this.myStartFrequencyMhz;
            }
            private set
            {
                this.myStartFrequencyMhz = value;
            }
        }

        public decimal ItsStepSizeKhz
        {
            get
            {
                return this.myStepSizeKhz;
            }
            private set
            {
                this.myStepSizeKhz = value;
            }
        }

        public decimal ItsStopFrequencyMhz
        {
            get
            {
                return this.myStopFrequencyMhz;
            }
            private set
            {
                this.myStopFrequencyMhz = value;
            }
        }

        /// <summary>
        /// Write-only; each assignment copies the device's config, identifier, parameters and
        /// hardware version through UpdateDeviceInfo.
        /// </summary>
        public ISweepDevice ItsSweepDevice
        {
            set
            {
                this.myActiveSweepDevice = value;
                this.UpdateDeviceInfo();
            }
        }

        private SweepDeviceManager ItsSweepDeviceManager
        {
            get
            {
                return this.mySweepDeviceManager;
            }
            set
            {
                this.mySweepDeviceManager = value;
            }
        }

        /// <summary>
        /// Both branches store the value; every assignment rebuilds the report data, which reads
        /// ItsDisplayName from the new view.
        /// </summary>
        public HardwareConfigurationView ItsView
        {
            get
            {
                return this.myView;
            }
            set
            {
                HardwareConfigurationView hardwareConfigurationView = this.myView;
                if (hardwareConfigurationView != null)
                {
                    this.myView = value;
                }
                else
                {
                    this.myView = value;
                }
                this.InitializeReportData();
            }
        }

        public bool ItsSquelchFlag
        {
            get
            {
                return this.mySquelchFlag;
            }
            set
            {
                this.mySquelchFlag = value;
            }
        }

        /// <summary>
        /// Takes the device from the manager's ItsActiveSweepDevice; band limits and span values
        /// stay zero until ItsDeviceConfig is set.
        /// </summary>
        public HardwareConfigurationController(SweepDeviceManager sweepDeviceManager)
        {
            this.ItsSweepDeviceManager = sweepDeviceManager;
            this.ItsSweepDevice = this.ItsSweepDeviceManager.ItsActiveSweepDevice;
        }

        /// <summary>
        /// Scans from index 1 and returns the index just before the first entry smaller than value,
        /// or the last index if none is. For [500, 250, 100] and 200 it returns 1, for 600 it
        /// returns 0, and for 50 it returns 2; entry 0 is never compared.
        /// </summary>
        public int GetBandwidthIndex(float value)
        {
            checked
            {
                for (int i = 1; i < this.ItsBandWidthArray.GetLength(0); i++)
                {
                    if (this.ItsBandWidthArray[i] < value)
                    {
                        return i - 1;
                    }
                }
                return this.ItsBandWidthArray.GetLength(0) - 1;
            }
        }

        /// <summary>
        /// Replaces the working config and device details in one step, so later band lookups use
        /// the new device's parameters.
        /// </summary>
        private void UpdateDeviceInfo()
        {
            this.myWorkingConfiguration = this.myActiveSweepDevice.ItsDeviceConfig;
            this.myDeviceIdentifier = this.myActiveSweepDevice.ItsDeviceIdentifier;
            this.myDeviceParameters = this.myDeviceIdentifier.ItsParameters;
            this.myHardwareVersion = this.myDeviceIdentifier.ItsHardwareVersion;
        }

        /// <summary>
        /// Snaps a requested bandwidth to the same entry that GetBandwidthIndex would choose and
        /// returns it without storing anything. When the loop finds no smaller entry, index ends at
        /// the array length and the last entry is returned.
        /// </summary>
        public float SetNewBandwidthKhz(float value)
        {
            float[] itsResolutionBandwidthKhzArrayForBand = this.myDeviceParameters.ItsResolutionBandwidthKhzArrayForBand[this.ItsBand];
            checked
            {
                float[] bandwidthsKhz;
                int index;
                for (bandwidthsKhz = itsResolutionBandwidthKhzArrayForBand, index = 1; index < bandwidthsKhz.GetLength(0); index++)
                {
                    if (bandwidthsKhz[index] < value)
                    {
                        break;
                    }
                }
                return bandwidthsKhz[index - 1];
            }
        }

        /// <summary>
        /// Moves the center while keeping the span, clamped so the whole span stays within the band
        /// of the requested center. With band 2400 to 2483.5 and span 20, a request for 2395
        /// becomes 2410. If the span is wider than the band, the upper clamp is applied last and
        /// wins.
        /// </summary>
        public void SetNewCenterFrequencyMhz(decimal value)
        {
            decimal halfSpanMhz = this.ItsSpanMhz / new decimal(2);
            // Band limits are refreshed first, so the clamps below use the band the new center
            // falls in.
            this.UpdateBandLimits((float)((float)value * 1000f));
            if (value - halfSpanMhz < this.ItsMinimumFrequencyMhz)
            {
                value = this.ItsMinimumFrequencyMhz + halfSpanMhz;
            }
            if (value + halfSpanMhz > this.ItsMaximumFrequencyMhz)
            {
                value = this.ItsMaximumFrequencyMhz - halfSpanMhz;
            }
            this.ItsCenterFrequencyMhz = value;
            this.UpdateStartStopFromCenterAndSpan();
            this.ConstrainStepSize();
        }

        /// <summary>
        /// Clamps to the dwell limits; both are zero until ItsDeviceConfig has been assigned, so
        /// any value becomes 0 before that.
        /// </summary>
        public void SetNewDwellTime(decimal value)
        {
            if (value < this.ItsMinimumDwellTime)
            {
                value = this.ItsMinimumDwellTime;
            }
            if (value > this.ItsMaximumDwellTime)
            {
                value = this.ItsMaximumDwellTime;
            }
            this.ItsDwellTime = value;
        }

        /// <summary>
        /// Resizes the span around the fixed center, trimming both sides equally when one edge
        /// would leave the band. With center 2410, band 2400 to 2483.5 and a request of 30, start
        /// 2395 is raised to 2400 and stop is mirrored to 2420, giving span 20.
        /// </summary>
        public void SetNewSpanMhz(decimal value, bool allowStepRecursion)
        {
            if (value < this.MyInternalMinSpan)
            {
                value = this.MyInternalMinSpan;
            }
            decimal startMhz = this.ItsCenterFrequencyMhz - value / new decimal(2);
            if (startMhz < this.ItsMinimumFrequencyMhz)
            {
                startMhz = this.ItsMinimumFrequencyMhz;
            }
            decimal stopMhz = this.ItsCenterFrequencyMhz + (this.ItsCenterFrequencyMhz - startMhz);
            if (stopMhz > this.ItsMaximumFrequencyMhz)
            {
                stopMhz = this.ItsMaximumFrequencyMhz;
                startMhz = this.ItsCenterFrequencyMhz - (stopMhz - this.ItsCenterFrequencyMhz);
            }
            decimal clampedSpanMhz = stopMhz - startMhz;
            // A center sitting on a band edge leaves no room, and the span is left unchanged.
            if (clampedSpanMhz <= decimal.Zero)
            {
                return;
            }
            // A span that holds fewer than 10 whole steps is rejected unchanged; at a 100 kHz
            // step, 0.5 MHz gives 5 and is refused.
            int numberOfSteps = (int)(clampedSpanMhz * new decimal(1000) / this.ItsStepSizeKhz);
            if (numberOfSteps < 10)
            {
                return;
            }
            this.ItsSpanMhz = clampedSpanMhz;
            this.UpdateStartStopFromCenterAndSpan();
            // The recursive step update passes false for allowStepRecursion, so SetNewSpanMhz and
            // SetNewStepSizeKhz cannot call each other repeatedly through this branch.
            if (allowStepRecursion && this.ConstrainStepSize())
            {
                this.SetNewStepSizeKhz(this.ItsStepSizeKhz);
                // Span becomes what the maximum point count covers at the current step, but never
                // more than the present start-to-stop distance.
                this.ItsSpanMhz = this.ItsStepSizeKhz * (decimal)(this.ItsMaximumNumberOfSteps - 1) / new decimal(1000);
                if (this.ItsSpanMhz > this.ItsStopFrequencyMhz - this.ItsStartFrequencyMhz)
                {
                    this.ItsSpanMhz = this.ItsStopFrequencyMhz - this.ItsStartFrequencyMhz;
                }
            }
            // Step size that would give exactly 10 steps across the span; a larger step is lowered
            // to it so the span always holds at least 10 steps.
            decimal tenStepSizeKhz = this.ItsSpanMhz * new decimal(1000) / new decimal(10);
            if (tenStepSizeKhz < this.ItsStepSizeKhz)
            {
                this.SetNewStepSizeKhz(tenStepSizeKhz);
            }
        }

        /// <summary>
        /// Sets the start inside the current band, keeps at least 10 steps and the minimum span
        /// below the stop, then derives span and center.
        /// </summary>
        public void SetNewStartFrequencyMhz(decimal value)
        {
            int previousBand = this.ItsBand;
            this.ItsStartFrequencyMhz = this.ClampFrequencyMhz(value);
            int newBand = this.ItsBand;
            checked
            {
                // When the clamped start falls in a different band, the stop is placed at start
                // plus the previous span within the new band limits.
                if (newBand != previousBand)
                {
                    this.SetNewStopFrequencyMhz(this.ItsStartFrequencyMhz + this.ItsSpanMhz);
                }
                // Highest start that leaves 10 steps; with stop 2450 MHz and a 100 kHz step it is
                // 2449 MHz.
                decimal highestStartMhz = this.ItsStopFrequencyMhz - this.ItsStepSizeKhz / new decimal(1000) * new decimal(10);
                if (this.ItsStartFrequencyMhz > highestStartMhz)
                {
                    this.ItsStartFrequencyMhz = highestStartMhz;
                }
                // If the minimum span no longer fits, the stop is pushed up to start plus minimum
                // span, with the start first lowered so that stop stays at or below the band
                // maximum.
                if (this.ItsStartFrequencyMhz + this.MyInternalMinSpan > this.ItsStopFrequencyMhz)
                {
                    if (this.ItsStartFrequencyMhz > this.ItsMaximumFrequencyMhz - this.MyInternalMinSpan)
                    {
                        this.ItsStartFrequencyMhz = this.ItsMaximumFrequencyMhz - this.MyInternalMinSpan;
                    }
                    this.ItsStopFrequencyMhz = this.ItsStartFrequencyMhz + this.MyInternalMinSpan;
                }
                this.UpdateSpanAndCenterFromStartStop();
                // When ConstrainStepSize had to cap the point count, the start stays fixed and the
                // stop is pulled in to start plus (maximum steps - 1) times the step.
                if (this.ConstrainStepSize())
                {
                    this.ItsStopFrequencyMhz = this.ItsStartFrequencyMhz + this.ItsStepSizeKhz * (decimal)(this.ItsMaximumNumberOfSteps - 1) / new decimal(1000);
                    this.UpdateSpanAndCenterFromStartStop();
                }
            }
        }

        /// <summary>
        /// Sets a step size, shrinks the span if the step exceeds the point limit, quantizes the
        /// step for devices other than VHW13 and VHW14, and widens the span when it is shorter than
        /// 10 steps.
        /// </summary>
        public void SetNewStepSizeKhz(decimal value)
        {
            this.ItsStepSizeKhz = value;
            // On a clamp the span is recomputed from the step and maximum point count, then passed
            // through SetNewSpanMhz without recursion so the band and minimum-span rules apply.
            if (this.ConstrainStepSize())
            {
                this.ItsSpanMhz = this.ItsStepSizeKhz * (decimal)(this.ItsMaximumNumberOfSteps - 1) / new decimal(1000);
                this.SetNewSpanMhz(this.ItsSpanMhz, false);
                this.ConstrainStepSize();
            }
            // Only steps strictly between the band minimum and maximum are quantized; steps
            // sitting on a limit stay as they are.
            if (this.ItsStepSizeKhz > this.ItsMinimumStepSizeKhz && this.ItsStepSizeKhz < this.ItsMaximumStepSizeKhz && this.myHardwareVersion != HardwareVersion.VHW13 && this.myHardwareVersion != HardwareVersion.VHW14)
            {
                this.QuantizeStepSize();
            }
            checked
            {
                // Step divided by 100 is 10 steps expressed in MHz; with a 500 kHz step and a 4
                // MHz span, a 5 MHz span is requested.
                if (this.ItsStepSizeKhz * new decimal(10) > this.ItsSpanMhz * new decimal(1000))
                {
                    this.SetNewSpanMhz(this.ItsStepSizeKhz / new decimal(100), false);
                }
            }
        }

        /// <summary>
        /// Mirror of SetNewStartFrequencyMhz: sets the stop, keeps at least 10 steps and the
        /// minimum span above the start, and moves the start when the band changes or the point
        /// count is capped.
        /// </summary>
        public void SetNewStopFrequencyMhz(decimal value)
        {
            int previousBand = this.ItsBand;
            this.ItsStopFrequencyMhz = this.ClampFrequencyMhz(value);
            int newBand = this.ItsBand;
            checked
            {
                if (newBand != previousBand)
                {
                    this.SetNewStartFrequencyMhz(this.ItsStopFrequencyMhz - this.ItsSpanMhz);
                }
                // Lowest stop that leaves 10 steps above the start.
                decimal lowestStopMhz = this.ItsStartFrequencyMhz + this.ItsStepSizeKhz / new decimal(1000) * new decimal(10);
                if (this.ItsStopFrequencyMhz < lowestStopMhz)
                {
                    this.ItsStopFrequencyMhz = lowestStopMhz;
                }
                // If the minimum span no longer fits, the start is placed at stop minus minimum
                // span, with the stop raised first so that start stays at or above the band
                // minimum.
                if (this.ItsStopFrequencyMhz - this.MyInternalMinSpan < this.ItsStartFrequencyMhz)
                {
                    if (this.ItsStopFrequencyMhz < this.ItsMinimumFrequencyMhz + this.MyInternalMinSpan)
                    {
                        this.ItsStopFrequencyMhz = this.ItsMinimumFrequencyMhz + this.MyInternalMinSpan;
                    }
                    this.ItsStartFrequencyMhz = this.ItsStopFrequencyMhz - this.MyInternalMinSpan;
                }
                this.UpdateSpanAndCenterFromStartStop();
                // On a capped point count the stop stays fixed and the start moves up to stop
                // minus (maximum steps - 1) times the step.
                if (this.ConstrainStepSize())
                {
                    this.ItsStartFrequencyMhz = this.ItsStopFrequencyMhz - this.ItsStepSizeKhz * (decimal)(this.ItsMaximumNumberOfSteps - 1) / new decimal(1000);
                    this.UpdateSpanAndCenterFromStartStop();
                }
            }
        }

        /// <summary>
        /// Clamps to the limits of the current band, then reselects the band for the clamped value,
        /// so callers compare ItsBand before and after to detect a band change.
        /// </summary>
        private decimal ClampFrequencyMhz(decimal frequencyMhz)
        {
            if (frequencyMhz < this.ItsMinimumFrequencyMhz)
            {
                frequencyMhz = this.ItsMinimumFrequencyMhz;
            }
            if (frequencyMhz > this.ItsMaximumFrequencyMhz)
            {
                frequencyMhz = this.ItsMaximumFrequencyMhz;
            }
            this.UpdateBandLimits((float)frequencyMhz * 1000f);
            return frequencyMhz;
        }

        /// <summary>
        /// Derives span and center from start and stop; 2400 to 2420 gives span 20 and center 2410.
        /// </summary>
        private void UpdateSpanAndCenterFromStartStop()
        {
            this.ItsSpanMhz = this.ItsStopFrequencyMhz - this.ItsStartFrequencyMhz;
            this.ItsCenterFrequencyMhz = this.ItsStartFrequencyMhz + this.ItsSpanMhz / new decimal(2);
        }

        /// <summary>
        /// Inverse of UpdateSpanAndCenterFromStartStop; center 2410 and span 20 give 2400 to 2420.
        /// </summary>
        private void UpdateStartStopFromCenterAndSpan()
        {
            this.ItsStartFrequencyMhz = this.ItsCenterFrequencyMhz - this.ItsSpanMhz / new decimal(2);
            this.ItsStopFrequencyMhz = this.ItsCenterFrequencyMhz + this.ItsSpanMhz / new decimal(2);
        }

        /// <summary>
        /// Rounds the step up onto a grid of 256 to 511 multiples of a unit scaled by a power of
        /// two.
        /// </summary>
        private void QuantizeStepSize()
        {
            checked
            {
                byte stepFactor = 1;
                // Base unit from the stored reference value, divided by 262144 (2 to the 18th) and
                // by 1000.
                decimal unitKhz = this.ItsReferenceFrequencyMhz / new decimal(262144) / new decimal(1000);
                // Steps above 4088 units are halved repeatedly, and stepFactor records the factor (a power
                // of two) that is multiplied back in at the end.
                while (this.ItsStepSizeKhz > Math.Round(unitKhz * new decimal(4088), 3))
                {
                    stepFactor = (byte)(stepFactor * 2);
                    this.ItsStepSizeKhz /= new decimal(2);
                }
                int scale;
                // Counts how many times the 256-unit mark can be doubled while it stays below the
                // step, to a count of at most 4; after the decrement the step lies above 256 and
                // at most 512 of the scaled unit.
                for (scale = 0; scale < 4 && this.ItsStepSizeKhz > unitKhz * new decimal(256) * (decimal)(1 << scale); scale++)
                {
                }
                scale--;
                unitKhz *= (decimal)(1 << scale);
                int unitOffset;
                // Searches for the smallest offset from 0 to 255 at which 256 plus offset units
                // reach the step. If unitKhz were 0.1, a step of 61.1 gives scale 1, unit 0.2 and
                // offset 50, so the step becomes 61.2.
                for (unitOffset = 0; unitOffset < 255 && this.ItsStepSizeKhz > unitKhz * (decimal)(256 + unitOffset); unitOffset++)
                {
                }
                // The result is the smallest grid value that is not below the step (within 255
                // increments), rounded to 3 decimals and then multiplied by stepFactor again.
                this.ItsStepSizeKhz = Math.Round(unitKhz * (decimal)(256 + unitOffset), 3) * (decimal)stepFactor;
            }
        }

        /// <summary>
        /// Maps a frequency to a band index by walking the bands in order; a frequency inside a
        /// band returns that band.
        /// </summary>
        private int GetBandForFrequencyKhz(float frequencyKhz)
        {
            checked
            {
                int itsNumberOfBands = this.myDeviceParameters.ItsNumberOfBands;
                // Band limits come from the manager's currently active device, while the band
                // count comes from the stored parameters.
                DeviceIdentifier itsDeviceIdentifier = this.ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier;
                IDeviceParameters itsParameters = itsDeviceIdentifier.ItsParameters;
                int band = 0;
                while (true)
                {
                    if (band >= itsNumberOfBands)
                    {
                        break;
                    }
                    float bandMinKhz = (float)itsParameters.ItsFrequencyMinHzForBand[band] / 1000f;
                    float bandMaxKhz = (float)itsParameters.ItsFrequencyMaxHzForBand[band] / 1000f;
                    if (frequencyKhz >= bandMinKhz && frequencyKhz <= bandMaxKhz)
                    {
                        return band;
                    }
                    // A frequency in the gap before a band goes to whichever neighbour is nearer.
                    // If one band ends at 2500000 kHz and the next starts at 4900000 kHz, the
                    // midpoint is 3700000, so 3800000 maps to the upper band and 3600000 to the
                    // lower.
                    if (frequencyKhz < bandMinKhz)
                    {
                        if (band == 0)
                        {
                            return 0;
                        }
                        // Midpoint between the previous band's maximum and this band's minimum, in
                        // kHz.
                        float gapMidpointKhz = bandMinKhz - (bandMinKhz - (float)itsParameters.ItsFrequencyMaxHzForBand[band - 1] / 1000f) / 2f;
                        if (frequencyKhz >= gapMidpointKhz)
                        {
                            return band;
                        }
                        return band - 1;
                    }
                    else
                    {
                        // A frequency above the last band maps to the last band; below the first
                        // band it maps to band 0.
                        if (band == checked(itsNumberOfBands - 1))
                        {
                            return band;
                        }
                    }
                    band++;
                }
                // Reached only when there are no bands.
                return 0;
            }
        }

        /// <summary>
        /// Recomputes the step from the span and an allowed point count, and returns true when the
        /// point count had to be capped or the recomputed step had to be raised to the minimum.
        /// Callers use true as the signal to rebuild the span from step times (maximum steps - 1).
        /// </summary>
        private bool ConstrainStepSize()
        {
            bool result = false;
            if (this.ItsStepSizeKhz < this.ItsMinimumStepSizeKhz)
            {
                this.ItsStepSizeKhz = this.ItsMinimumStepSizeKhz;
            }
            checked
            {
                // Both point counts include the end point and are not rounded to whole numbers, so
                // when nothing is capped the recomputed step stays close to the current one.
                decimal pointCountFromSpan = this.ItsSpanMhz / this.ItsStepSizeKhz * new decimal(1000) + decimal.One;
                decimal pointCountFromStartStop = (this.ItsStopFrequencyMhz - this.ItsStartFrequencyMhz) * new decimal(1000) / this.ItsStepSizeKhz + decimal.One;
                decimal newMaxNumberOfSteps = Math.Max(pointCountFromSpan, pointCountFromStartStop);
                // The cap of 4096 points is applied before the device's own maximum, so the lower
                // of the two wins. With span 100 MHz, step 10 kHz and a maximum of 1000 points,
                // 10001 points become 1000 and the step becomes 100.1 kHz.
                if (newMaxNumberOfSteps > new decimal(4096))
                {
                    newMaxNumberOfSteps = new decimal(4096);
                    result = true;
                }
                if (newMaxNumberOfSteps > (decimal)this.ItsMaximumNumberOfSteps)
                {
                    newMaxNumberOfSteps = (decimal)this.ItsMaximumNumberOfSteps;
                    result = true;
                }
                if (this.ItsSpanMhz > decimal.Zero)
                {
                    // Raising the step to the maximum step size does not set the result flag; only
                    // the point cap and the minimum step do.
                    this.ItsStepSizeKhz = Math.Round(this.ItsSpanMhz / (newMaxNumberOfSteps - decimal.One) * new decimal(1000), 3);
                    if (this.ItsStepSizeKhz < this.ItsMinimumStepSizeKhz)
                    {
                        this.ItsStepSizeKhz = this.ItsMinimumStepSizeKhz;
                        result = true;
                    }
                    if (this.ItsStepSizeKhz > this.ItsMaximumStepSizeKhz)
                    {
                        this.ItsStepSizeKhz = this.ItsMaximumStepSizeKhz;
                    }
                }
                else
                {
                    // With a zero or negative span there is nothing to divide, so the step falls
                    // back to the band minimum.
                    this.ItsStepSizeKhz = this.ItsMinimumStepSizeKhz;
                }
                return result;
            }
        }

        /// <summary>
        /// Selects the band for the frequency and loads its limits, converting frequency limits
        /// from Hz to MHz; the minimum and maximum step sizes are read as kHz.
        /// </summary>
        private void UpdateBandLimits(float frequencyKhz)
        {
            int band = this.GetBandForFrequencyKhz(frequencyKhz);
            checked
            {
                this.ItsBand = band;
                this.ItsMinimumFrequencyMhz = (decimal)this.myDeviceParameters.ItsFrequencyMinHzForBand[this.ItsBand] / new decimal(1000000);
                this.ItsMaximumFrequencyMhz = (decimal)this.myDeviceParameters.ItsFrequencyMaxHzForBand[this.ItsBand] / new decimal(1000000);
                this.ItsReferenceFrequencyMhz = (decimal)this.myDeviceParameters.ItsReferenceHzForBand[this.ItsBand];
                this.ItsMinimumStepSizeKhz = (decimal)this.myDeviceParameters.ItsMinStepSizeKhzForBand[this.ItsBand];
                this.ItsMaximumStepSizeKhz = (decimal)this.myDeviceParameters.ItsMaxStepSizeKhzForBand[this.ItsBand];
            }
        }

        /// <summary>
        /// Builds the report entry from the view's display name with an empty table, and a
        /// description that falls back to the resource default when no saved description exists.
        /// ItsView must already be assigned.
        /// </summary>
        private void InitializeReportData()
        {
            string userDescription = RalnoVan.Resources.Properties.Resources.HardwareTableDefaultDescription;
            string itsUserDescription = Properties.Settings.Default.HardwareConfigurationUserDescription;
            // Without a data window the timestamp is DateTime.MinValue formatted as a long time
            // string.
            DateTime headTime = DateTime.MinValue;
            string timestamp = headTime.ToLongTimeString();
            if (DataWindowProvider.ItsDataWindow != null)
            {
                headTime = DataWindowProvider.ItsDataWindow.ItsHeadTime;
                timestamp = headTime.ToLongTimeString();
            }
            ReportData reportData = new ReportData();
            reportData.ItsBaseName = this.ItsView.ItsDisplayName;
            reportData.ItsTitle = this.ItsView.ItsDisplayName;
            reportData.ItsReportBlockType = ReportBlockTypeEnum.Table;
            reportData.ItsTableContents = new string[0][];
            reportData.ItsDefaultDescription = userDescription;
            reportData.ItsTimestamp = timestamp;
            reportData.ItsUserDescription = (string.IsNullOrEmpty(itsUserDescription) ? userDescription : itsUserDescription);
            this.ItsReportData = reportData;
            this.ItsShowInAddToReportFlag = true;
        }

        /// <summary>
        /// Renders the view at its client size; width and height are not used. The timestamp and
        /// table are refreshed on every call, and the stock tableBlock image is returned instead of
        /// the render when the top-left pixel is white.
        /// </summary>
        public Image GetCurrentViewSnapshotForReport(int width, int height)
        {
            Rectangle clientRectangle = this.ItsView.ClientRectangle;
            Bitmap bitmap = new Bitmap(clientRectangle.Width, clientRectangle.Height);
            HardwareConfigurationView itsView = this.ItsView;
            if (itsView == null)
            {
                return bitmap;
            }
            itsView.DrawToBitmap(bitmap, clientRectangle);
            ReportData itsReportData = this.ItsReportData;
            if (DataWindowProvider.ItsDataWindow != null)
            {
                itsReportData.ItsTimestamp = DataWindowProvider.ItsDataWindow.ItsHeadTime.ToLongTimeString();
            }
            this.ItsReportData.ItsTableContents = this.BuildReportTable();
            if (bitmap.GetPixel(0, 0).ToArgb() != Color.White.ToArgb())
            {
                return bitmap;
            }
            return RalnoVan.Resources.Properties.Resources.tableBlock;
        }

        /// <summary>
        /// Returns ten name/value rows, the first a header with an empty value, using the current
        /// values without unit conversion apart from dwell time.
        /// </summary>
        private string[][] BuildReportTable()
        {
            // The config name is looked up as a resource key so a localized name can be shown; if
            // no resource exists the raw name is used.
            string configurationName = RalnoVan.Resources.Properties.Resources.ResourceManager.GetString(this.ItsView.ItsWorkingConfiguration.ItsName);
            if (string.IsNullOrEmpty(configurationName))
            {
                configurationName = this.ItsView.ItsWorkingConfiguration.ItsName;
            }
            string centerText = string.Format("{0}", this.ItsCenterFrequencyMhz);
            string spanText = string.Format("{0}", this.ItsSpanMhz);
            string startText = string.Format("{0}", this.ItsStartFrequencyMhz);
            string stopText = string.Format("{0}", this.ItsStopFrequencyMhz);
            string stepSizeText = string.Format("{0}", this.ItsStepSizeKhz);
            // Dwell time is shown divided by 100, so a stored 250 appears as 2.5.
            string dwellTimeText = string.Format("{0}", this.ItsDwellTime / new decimal(100));
            // Bandwidth comes from the current band's array at the index chosen for the config's
            // filter bandwidth.
            string bandwidthText = string.Format("{0}", this.ItsBandWidthArray[this.ItsBandWidthIndex]);
            string squelchText = (this.ItsSquelchFlag ? "Active" : "Inactive");
            string[][] table = new string[10][];
            table[0] = new string[]
            {
                "Configuration",
                string.Empty
            };
            table[1] = new string[]
            {
                "Name",
                configurationName
            };
            table[2] = new string[]
            {
                "Center",
                centerText
            };
            table[3] = new string[]
            {
                "Span",
                spanText
            };
            table[4] = new string[]
            {
                "Sweep Start",
                startText
            };
            table[5] = new string[]
            {
                "Sweep Stop",
                stopText
            };
            table[6] = new string[]
            {
                "Step Size",
                stepSizeText
            };
            table[7] = new string[]
            {
                "Dwell Time",
                dwellTimeText
            };
            table[8] = new string[]
            {
                "Bandwidth",
                bandwidthText
            };
            table[9] = new string[]
            {
                "Squelch",
                squelchText
            };
            return table;
        }

        /// <summary>
        /// Stores the description in the application settings so InitializeReportData finds it the
        /// next time it runs, and updates the current report data.
        /// </summary>
        public void UpdateReportDescription(string userDescription)
        {
            Properties.Settings.Default.HardwareConfigurationUserDescription = userDescription;
            this.ItsReportData.ItsUserDescription = userDescription;
        }
    }
}
