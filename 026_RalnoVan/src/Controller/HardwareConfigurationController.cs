using System;
using System.Linq;
using RalnoVan.WiSpy;
using RalnoVan.Model.WiSpy;

namespace RalnoVan.Controller
{
	/// <summary>
	/// This class controls the configuration of the hardware and is used extensively in the hardware configuration box.
	/// </summary>
	public class HardwareConfigurationController
	{
		//Reguired by the hardware configuration tool
		private const int MaxNumberOfSteps_Const = 4096;

		private ISweepSettings _itsSettings;
		private int _itsLocalBand;
		private decimal _itsCenterFrequencyMhz;
		private decimal _itsDwellTime;

		private decimal _itsMaxDwellTime;
		private decimal _itsMaxFrequencyMhzForBand;
		private decimal _itsMaxStepSizeKhz;
		private int _itsMaxNumberOfSteps;

		private decimal _itsMinFrequencyMhzForBand;
		private decimal _itsMinimumDwellTime;
		private decimal _itsMinStepSizeKhz;
		private int _itsMinNumberOfSteps;
		private decimal _itsReferenceFrequencyForBand;

		private decimal _itsSpanMhz;
		private decimal _itsStartFrequencyMhz;
		private decimal _itsStepSizeKhz;
		private decimal _itsStopFrequencyMhz;
		private SweepDevice _itsSweepDevice;
		private SweepDeviceManager _itsSweepDeviceManager;

		/// <summary>
		/// Instantiates this class
		/// </summary>
		/// <param name="sweepDeviceManager">The active device manager</param>
		public HardwareConfigurationController(SweepDeviceManager sweepDeviceManager)
		{
			_itsSweepDeviceManager = sweepDeviceManager;
			// ItsSweepDevice has to be assigned before ItsSettings, because the ItsSettings setter
			// reads the device capabilities to fill in the band limits and the step counts.
			ItsSweepDevice = _itsSweepDeviceManager.ItsActiveSweepDevice;
			ItsSettings = ItsSweepDevice.ItsSweepSettings;
		}

		/// <summary>
		/// An integer value of the current band that is used to determine what entries are allowed
		/// for different fields due to the fact our devices have the different capabilities for spans of different physical layers.
		/// Therefore the allowable entries for everything remain implicitly dependent upon this value.
		/// If this value is change outside of the Populate methods then this value is implicitly out of
		/// sync and anything relying on this value will be incorrect.
		/// </summary>
		private int ItsCurrentBand
		{
			get { return _itsLocalBand; }
			set { _itsLocalBand = value; }
		}

		/// <summary>
		/// Returns an array of offically allowed BandWidths (or RBWs) based on the current band.
		/// Contact the relevant authority prior to modifying these values.
		/// </summary>
		public float[] ItsBandWidthArray
		{
			get { return ItsSweepDevice.ItsDeviceCapabilities.ItsResolutionBandwidthKhzArrayForBand[ItsCurrentBand]; }
		}

		/// <summary>
		/// Determines the index of the currently selected bandWidth in the array of BandWidths.
		/// </summary>
		public int ItsBandWidthIndex
		{
			// The settings hold Hz and the bandwidth array holds kHz, hence the division by 1000.
			get { return GetBandwidthIndex((ItsSettings.MyResolutionBandwidthHz / 1000f)); }
		}

		/// <summary>
		/// Determines the centerFrequency of the sweepDevice (usable throughout the application as refrence)
		/// </summary>
		public decimal ItsCenterFrequencyMhz
		{
			get { return _itsCenterFrequencyMhz; }
			private set { _itsCenterFrequencyMhz = value; }
		}

		/// <summary>
		/// Determines the DwellTime of the sweepDevice (usable throughout the application as refrence)
		/// </summary>
		public decimal ItsDwellTime
		{
			get { return _itsDwellTime; }
			private set { _itsDwellTime = value; }
		}

		/// <summary>
		/// Returns the maximum acceptible dwelling time based on the application (wi-pro is 255ms).
		/// Contact the relevant authority prior to modifying this value.
		/// </summary>
		private decimal ItsMaxDwellTime
		{
			get { return _itsMaxDwellTime; }
			set { _itsMaxDwellTime = value; }
		}

		/// <summary>
		/// Returns the maximum acceptible frequency associated with the band currently in use.
		/// </summary>
		private decimal ItsMaxFrequencyMhzForBand
		{
			get { return _itsMaxFrequencyMhzForBand; }
			set { _itsMaxFrequencyMhzForBand = value; }
		}

		/// <summary>
		/// Returns the maximum number of steps a device can take based on the degree of physical resolution available for the device being used.
		/// </summary>
		private int ItsMaxNumberOfSteps
		{
			get { return _itsMaxNumberOfSteps; }
			set { _itsMaxNumberOfSteps = value; }
		}

		/// <summary>
		/// Determines the maximum StepSize for the SweepDevice (usable throughout the application as refrence)
		/// </summary>
		public decimal ItsMaximumStepSizeKhz
		{
			get { return _itsMaxStepSizeKhz; }
			set { _itsMaxStepSizeKhz = value; }
		}

		/// <summary>
		/// Determines the Minimum dwelling time, which in the case of non wi-pro devices should never be 0 due to missteps on the device end.
		/// </summary>
		public decimal ItsMinimumDwellTime
		{
			get { return _itsMinimumDwellTime; }
			set { _itsMinimumDwellTime = value; }
		}

		/// <summary>
		/// Returns the minimum acceptible frequency associated with the band currently in use.
		/// </summary>
		private decimal ItsMinFrequencyMhzForBand
		{
			get { return _itsMinFrequencyMhzForBand; }
			set { _itsMinFrequencyMhzForBand = value; }
		}

		/// <summary>
		/// Returns the minimum number of steps the device can take, which is limited by the capabilities of the physical layer.
		/// </summary>
		private int ItsMinNumberOfSteps
		{
			get { return _itsMinNumberOfSteps; }
			set { _itsMinNumberOfSteps = value; }
		}

		/// <summary>
		/// Returns the manimum acceptible stepSize based on the application.
		/// Contact the relevant authority prior to modifying this value.
		/// </summary>
		private decimal ItsMinStepSizeKhz
		{
			get { return _itsMinStepSizeKhz; }
			set { _itsMinStepSizeKhz = value; }
		}

		/// <summary>
		/// Returns the reference frequency associated with the band currently in use.
		/// </summary>
		private decimal ItsReferenceFrequencyForBand
		{
			get { return _itsReferenceFrequencyForBand; }
			set { _itsReferenceFrequencyForBand = value; }
		}

		/// <summary>
		/// Determines the settings relevant to the sweep device currently in use.
		/// </summary>
		public ISweepSettings ItsSettings
		{
			get { return _itsSettings; }
			set
			{
				// A null assignment is ignored, so the earlier settings and every limit taken from
				// them stay as they were.
				if (value == null)
				{
					return;
				}
				_itsSettings = value;
				// The argument is in kHz (Hz / 1000), which is the unit CalculateBand compares
				// against. This sets the band limits before the frequencies below are copied in.
				PopulateLocalBand(_itsSettings.MyStartFrequencyHz / 1000f);
				ItsMaxNumberOfSteps = ItsSweepDevice.ItsDeviceCapabilities.ItsMaxNumberOfSteps;
				ItsMinNumberOfSteps = (int)ItsSweepDevice.ItsDeviceCapabilities.ItsMinNumberOfSteps;
				// Both dwell limits are reset each time new settings are assigned.
				ItsMinimumDwellTime = 2;

				//We hardcode this becaused it is dependant upon the application rather than the device
				ItsMaxDwellTime = 255;

				// The float cast keeps about seven significant digits. For example, 2,400,000,123
				// Hz becomes 2,400,000,000 Hz before it is scaled to MHz.
				ItsStartFrequencyMhz = (decimal)(float)_itsSettings.MyStartFrequencyHz / 1000000.0M;
				ItsStopFrequencyMhz = (decimal)(float)_itsSettings.MyStopFrequencyHz / 1000000.0M;
				ItsStepSizeKhz = (decimal)(float)_itsSettings.MyStepSizeHz / 1000.0M;
				// The dwell time is copied as given; only SetNewDwellTime clamps it to the 2..255
				// range.
				ItsDwellTime = (decimal)_itsSettings.MyDwellTime;
				// Span and centre come from the copied start and stop, not from the settings.
				CalculateCenterSpan();
			}
		}

		/// <summary>
		/// Determines the Span of the SweepDevice (usable throughout the application as refrence)
		/// </summary>
		public decimal ItsSpanMhz
		{
			get { return _itsSpanMhz; }
			private set { _itsSpanMhz = value; }
		}

		/// <summary>
		/// Determines the StartFrequency of the SweepDevice (usable throughout the application as refrence)
		/// </summary>
		public decimal ItsStartFrequencyMhz
		{
			get { return _itsStartFrequencyMhz; }
			private set { _itsStartFrequencyMhz = value; }
		}

		/// <summary>
		/// Determines the StepSize of the SweepDevice (usable throughout the application as refrence)
		/// </summary>
		public decimal ItsStepSizeKhz
		{
			get { return _itsStepSizeKhz; }
			private set { _itsStepSizeKhz = value; }
		}

		/// <summary>
		/// Determines the StopFrequency of the SweepDevice (usable throughout the application as refrence)
		/// </summary>
		public decimal ItsStopFrequencyMhz
		{
			get { return _itsStopFrequencyMhz; }
			private set { _itsStopFrequencyMhz = value; }
		}

		/// <summary>
		/// Sets and gets the current SweepDevice
		/// </summary>
		public SweepDevice ItsSweepDevice
		{
			private get { return _itsSweepDevice; }
			set { _itsSweepDevice = value; }
		}

		/// <summary>
		/// The device manager that holds the active sweep device
		/// </summary>
		private SweepDeviceManager ItsSweepDeviceManager
		{
			get { return _itsSweepDeviceManager; }
			set { _itsSweepDeviceManager = value; }
		}

		/// <summary>
		/// Returns the index of the number in the BandWidth array that is closests, but greater than, the parameter.  Or the last index if there
		/// is no smaller number than the parameter in the array.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int GetBandwidthIndex(float value)
		{
			// The array must be sorted in descending order. For {1000, 300, 100}: 200 gives index
			// 1 (300), 50 gives index 2, and 2000 gives index 0. Entry 0 is never tested, so
			// anything above entry 1 maps to index 0.
			for (int ctr = 1; ctr < ItsBandWidthArray.GetLength(0); ctr++)
			{
				if (ItsBandWidthArray[ctr] < value)
				{
					return (ctr - 1);
				}
			}
			// Here no entry after the first is smaller than the value. For an empty array this
			// yields -1.
			return ItsBandWidthArray.GetLength(0) - 1;
		}

		/// <summary>
		/// Returns the closest bandwidth in the array of resolutionBandwidths that is not smaller than the parameter, or the last member of the array
		/// if it doesn't find a smaller one.
		/// </summary>
		/// <param name="value">The bandwidth of the device</param>
		public float SetNewBandwidthKhz(float value)
		{
			// This is the same descending search as GetBandwidthIndex, but it returns the entry
			// itself. The array needs at least one entry.
			float[] bandWidthArray = ItsSweepDevice.ItsDeviceCapabilities.ItsResolutionBandwidthKhzArrayForBand[ItsCurrentBand];
			int index;
			for (index = 1; index < bandWidthArray.GetLength(0); index++)
			{
				if (bandWidthArray[index] < value)
				{
					break;
				}
			}
			//Corrections to give index of member greater than or equal to in the Array, or the maximum to validate
			return bandWidthArray[index - 1];
		}

		/// <summary>
		/// Sets the new center frequency using the new parameter, to parameter ratio must be 1:1
		/// </summary>
		/// <param name="value"></param>
		public void SetNewCenterFrequencyMhz(decimal value)
		{
			// This uses the span from before the move. The band below is recomputed from the new
			// centre before the clamps read its limits.
			decimal halfOfSpan = ItsSpanMhz / 2;

			//Recalculates the band for the new center frequency
			PopulateLocalBand((float)value * 1000.0f);

			//Ensures no entry of a center frequency that will force the sweep below the bounds of the band
			if (value - halfOfSpan < ItsMinFrequencyMhzForBand)
			{
				// Example: band 2400–2495 MHz with a span of 20 MHz. A centre of 2405 is raised to
				// 2410, and a centre of 2490 is lowered to 2485.
				value = ItsMinFrequencyMhzForBand + halfOfSpan;
			}

			//Ensures no entry of a center frequency that will force the sweep to go beyond its capabilities
			//No need to correct for span in this calculation since the span is already corrected to begin with
			if (value + halfOfSpan > ItsMaxFrequencyMhzForBand)
			{
				// This clamp runs last. If the span is wider than the band, stop lands on the band
				// maximum and start falls below the minimum.
				value = ItsMaxFrequencyMhzForBand - halfOfSpan;
			}

			ItsCenterFrequencyMhz = value;

			CalculateStartStopFromCenter();

			// The step size is refitted to the moved start and stop. Its result flag is not acted
			// on here.
			SettleStepSize();
		}

		/// <summary>
		/// Sets the new dither value
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public decimal SetNewDither(decimal value)
		{
			if (ItsSweepDevice.ItsDeviceCapabilities.ItsSupportsDitheringFlag)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Sets the new dwell time value
		/// </summary>
		/// <param name="value"></param>
		public void SetNewDwellTime(decimal value)
		{
			//checks dwelltime against min
			if (value < ItsMinimumDwellTime)
			{
				value = ItsMinimumDwellTime;
			}

			//checks dwelltime against max
			if (value > ItsMaxDwellTime)
			{
				value = ItsMaxDwellTime;
			}

			ItsDwellTime = value;
		}

		/// <summary>
		/// Sets the new span length
		/// </summary>
		/// <param name="value"></param>
		/// <param name="allowStepRecursion">prevents a stack Overflow from large spans</param>
		public void SetNewSpanMhz(decimal value, bool allowStepRecursion)
		{
			//Begins the process of SetNew<Property> by checking for out of bounds entries with in this property as well as setting the span equal to a valid value
			// if it is invalid, in this case a negative value.
			//Sometimes an <value> that cannot be parsed into an appropriate value will come in, we need to set it to its minimum. Originally this should prevent
			//negative spans via user entry, but as a fail safe this is here to continue that functionality
			if (value < 0)
			{
				value = 0;
			}

			//The first two are tagged with an operator to make it easier to see the pattern of common four calculations ( +/- +/-)
			//This part of the calculations uses (- -)         (- +)
			decimal newXStartFreq = ItsCenterFrequencyMhz - value / 2;

			//Ensures that the sweep start frequency parameter is in bounds of the physical layer
			if (newXStartFreq < ItsMinFrequencyMhzForBand)
			{
				newXStartFreq = ItsMinFrequencyMhzForBand;
			}

			//This part of the calculations uses (+ -)         (+ +)
			//Determines how far away from the center a span will grow
			decimal newXStopFreq = ItsCenterFrequencyMhz + (ItsCenterFrequencyMhz - newXStartFreq);

			//Ensures that the sweep stop frequency parameter is in bounds of the physical layer
			if (newXStopFreq > ItsMaxFrequencyMhzForBand)
			{
				// Example: centre 2450, band 2400–2495, span 100. Start is 2400, the mirrored stop
				// of 2500 is cut to 2495, and start is re-mirrored to 2405, which gives a span of
				// 90.
				newXStopFreq = ItsMaxFrequencyMhzForBand;

				//Sets the start and stop to valid values since the IsNew<Property>Frequency methods aren't used.
				//This also prevents the final span from having become negative.
				//This also allows the user to create invalid spans to match the device without the IsNewStart or IsNewStop being called
				newXStartFreq = ItsCenterFrequencyMhz - (newXStopFreq - ItsCenterFrequencyMhz);
			}

			//Obtains final span value and sets it to eliminate calculation repitition
			ItsSpanMhz = newXStopFreq - newXStartFreq;

			// Start and stop are rebuilt around the unchanged centre before the step check.
			// SetNewStepSizeKhz passes false for the recursion flag, which ends the SetNewSpanMhz
			// / SetNewStepSizeKhz cycle.
			CalculateStartStopFromCenter();

			//Checks to see whether a span that cannot be fit was entered, if its allowed and it has entered an invalid span then it recalcuates the span to a valid one.
			if (allowStepRecursion && SettleStepSize())
			{
				//Recalculates the step size to ensure that the number of steps is still valid
				SetNewStepSizeKhz(ItsStepSizeKhz);

				//Calculates a new span value from the old entry
				ItsSpanMhz = ((ItsStepSizeKhz * (ItsMaxNumberOfSteps - 1)) / 1000.0M);

				//Determines wether or not the new span still exceeds the old entry
				if (ItsSpanMhz > ItsStopFrequencyMhz - ItsStartFrequencyMhz)
				{
					// When the maximum step count at the settled step covers more than the clamped
					// start–stop width, the narrower width is kept.
					ItsSpanMhz = ItsStopFrequencyMhz - ItsStartFrequencyMhz;
				}
			}
		}

		/// <summary>
		/// Sets a new start frequency to the provided parameter
		/// </summary>
		/// <param name="value"></param>
		public void SetNewStartFrequencyMhz(decimal value)
		{
			// The band is captured first because ValidateFrequencyMhz repopulates it.
			int currentBand = ItsCurrentBand;

			//Validates the value of the the new start frequency by converting it to a local frequency
			//based on the boundries of the frequency associated with the device, and recaluclates a new ItsCurrentBand
			ItsStartFrequencyMhz = ValidateFrequencyMhz(value);

			//Recalculates the opposite end of the span based on ItsSpanMhz
			if (currentBand != ItsCurrentBand)
			{
				// When the start moves into another band, the stop is moved to keep the span,
				// limited to the maximum of the start's band.
				ItsStopFrequencyMhz = System.Math.Min(ItsStartFrequencyMhz + ItsSpanMhz, ItsMaxFrequencyMhzForBand);
			}

			//Validates that the StopFrequency still exceed the beginning regardless of starting bounds
			if (ItsStartFrequencyMhz > ItsStopFrequencyMhz)
			{
				// A start that passes the stop collapses the span to zero; the two are not
				// swapped.
				ItsStopFrequencyMhz = ItsStartFrequencyMhz;
			}

			//Ensures that the centerFrequency is recalculated in light of other recaluclations
			CalculateCenterSpan();

			//To prevent a stack overflow from spans that it cannot fit
			if (SettleStepSize())
			{
				//Recalculates the stepSize based on the span and other calculations above
				SetNewStepSizeKhz(ItsStepSizeKhz);

				//Recalculates the start frequency based on changes to the step size
				//In an ideal world we would not need this but there are rounding errors from within the driver
				//inherently with no way to adjust them. This also insures that the entry doesn't exceed the bound of the opposite end
				ItsStartFrequencyMhz = ValidateFrequencyMhz(ItsStopFrequencyMhz - ((ItsStepSizeKhz * (ItsMaxNumberOfSteps - 1)) / 1000.0M));
				CalculateCenterSpan();
			}
		}

		/// <summary>
		/// Sets the step size in Khz, and if the new value is greater than the old value it will validate all the other
		/// properties instead of just the result of this one.
		/// </summary>
		/// <param name="value"></param>
		public void SetNewStepSizeKhz(decimal value)
		{
			// The step is stored unchecked; SettleStepSize below clamps it to the band limits.
			ItsStepSizeKhz = value;
			if (SettleStepSize())
			{
				// Example: 50 kHz × (4096 − 1) / 1000 = 204.75 MHz.
				ItsSpanMhz = ((ItsStepSizeKhz * (ItsMaxNumberOfSteps - 1)) / 1000.0M);
				// False stops SetNewSpanMhz from calling back into this method.
				SetNewSpanMhz(ItsSpanMhz, false);
				SettleStepSize();
			}
			if (ItsStepSizeKhz > ItsMinStepSizeKhz && ItsStepSizeKhz < ItsMaximumStepSizeKhz)
			{
				// The step is snapped to the device grid only when it lies strictly between the
				// band bounds. A step on either bound is kept as it is.
				CalcuateMaxStepSize();
			}
		}

		/// <summary>
		/// Sets a new StopFrequencyMhz value
		/// </summary>
		/// <param name="value"></param>
		public void SetNewStopFrequencyMhz(decimal value)
		{
			// The band is captured first because ValidateFrequencyMhz repopulates it.
			int currentBand = ItsCurrentBand;

			//Validates the value of the the new StopFrequency by converting it to a local frequency
			//based on the boundries of the frequency associated with the device, and recaluclates a new ItsCurrentBand
			ItsStopFrequencyMhz = ValidateFrequencyMhz(value);

			//Recalculates the opposite end of the span based on ItsSpanMhz
			if (currentBand != ItsCurrentBand)
			{
				// When the stop moves into another band, the start is moved to keep the span. That
				// call does not come back here.
				SetNewStartFrequencyMhz(ItsStopFrequencyMhz - ItsSpanMhz);
			}

			//Validates that the StartFrequency still exceed the End regardless of ending boundries
			if (ItsStopFrequencyMhz < ItsStartFrequencyMhz)
			{
				// A stop below the start collapses the span to zero.
				ItsStartFrequencyMhz = ItsStopFrequencyMhz;
			}

			//Ensures that the centerFrequency is recalculated in light of other recaluclations
			CalculateCenterSpan();

			//To prevent a stack overflow from spans that it cannot fit
			if (SettleStepSize())
			{
				//Recalculates the stepSize based on the span and other calculations above
				SetNewStepSizeKhz(ItsStepSizeKhz);

				//Recalculates the start frequency based on changes to the step size
				//In an ideal world we would not need this but there are rounding errors from within the driver
				//inherently with no way to adjust them. This also insures that the entry doesn't exceed the bound of the opposite end
				ItsStopFrequencyMhz = ValidateFrequencyMhz(ItsStartFrequencyMhz + ((ItsStepSizeKhz * (ItsMaxNumberOfSteps - 1)) / 1000.0M));
				CalculateCenterSpan();
			}
		}

		/// <summary>
		///  Validates the parameter against the bounds of the frequency associated with a specific device
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private decimal ValidateFrequencyMhz(decimal value)
		{
			//We recalculate the band whose bounds limit this value
			PopulateLocalBand((float)value * 1000.0f);

			//Checks against the Minimum of the Band in use
			if (value < ItsMinFrequencyMhzForBand)
			{
				// These limits belong to the band just chosen for this value. A value in a gap
				// between bands is pulled to the nearer band's edge.
				value = ItsMinFrequencyMhzForBand;
			}
			//Checks against the Maximum of the Band in use
			if (value > ItsMaxFrequencyMhzForBand)
			{
				value = ItsMaxFrequencyMhzForBand;
			}
			//Returns a corrected frequency
			return value;
		}

		/// <summary>
		///  Caluclates the span from the stop and start frequency, and the center frequency
		///  from the start and end frequencies
		/// </summary>
		private void CalculateCenterSpan()
		{
			ItsSpanMhz = (ItsStopFrequencyMhz - ItsStartFrequencyMhz);

			ItsCenterFrequencyMhz = ItsStartFrequencyMhz + ItsSpanMhz / 2;
		}

		/// <summary>
		///  Calculates the start and stop frequencies of a span based on its width and location around a center frequency
		/// </summary>
		private void CalculateStartStopFromCenter()
		{
			ItsStartFrequencyMhz = ItsCenterFrequencyMhz - ItsSpanMhz / 2;

			ItsStopFrequencyMhz = ItsCenterFrequencyMhz + ItsSpanMhz / 2;
		}

		/// <summary>
		/// Ensures that the step size is valid based on both the device and the span widths it selects.
		/// If necessary it will try to adjust the step size up or down if the one it initially recieves
		/// is to large or small to result in a valid device sweep.
		/// </summary>
		private void CalcuateMaxStepSize()
		{
			int openingBracketOpponentCtr = 0;
			int closingBracketOpponentCtr = 0;

			//Required by the sweep devices
			int scalingFactor = 1;

			//Required by the sweep device firmware
			decimal opponent = ItsReferenceFrequencyForBand / 262144.0M / 1000.0M;

			// A step above 4088 grid units is halved until it fits. scalingFactor counts the
			// halvings and multiplies them back in at the end. Example with a unit of 0.1: 1000
			// becomes 250 with a factor of 4.
			while (ItsStepSizeKhz > System.Math.Round(opponent * 4088, 3))
			{
				scalingFactor *= 2;
				ItsStepSizeKhz = ItsStepSizeKhz / 2.0M;
			}

			// This finds the first power-of-two bracket (256 × 2^k units) that holds the step.
			for (openingBracketOpponentCtr = 0; openingBracketOpponentCtr < 4; ++openingBracketOpponentCtr)
			{
				if (ItsStepSizeKhz <= opponent * 256 * (1 << openingBracketOpponentCtr))
				{
					break;
				}
			}

			// This steps back one bracket. If no bracket fitted, k ends at 3.
			openingBracketOpponentCtr--;

			opponent = opponent * (1 << openingBracketOpponentCtr);

			// This picks the smallest multiplier from 256 upward that reaches the step, so the
			// step is rounded up onto the grid. If none reaches it, the counter ends at 255, which
			// gives 511.
			for (closingBracketOpponentCtr = 0; closingBracketOpponentCtr < 0xff; ++closingBracketOpponentCtr)
			{
				if (ItsStepSizeKhz <= opponent * (256 + closingBracketOpponentCtr))
				{
					break;
				}
			}

			// Example with a unit of 0.1: 30.05 kHz brackets to k = 0, the multiplier is 301, and
			// the result is 30.1. For 250 with a factor of 4: k = 3, the unit is 0.8, 313 × 0.8 =
			// 250.4, and × 4 gives 1001.6.
			ItsStepSizeKhz = (decimal)(System.Math.Round(opponent * (256 + closingBracketOpponentCtr), 3) * scalingFactor);
		}

		/// <summary>
		/// Calculates the appropriate BandNumber to be associated with the sweep. Once the frequency is within a Bounds it is returned.
		/// If the frequency lies in a gap below a band, it is assigned to whichever of the neighbouring bands is nearer.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private int CalculateBand(float value)
		{
			int localBand;
			int bandCtr = ItsSweepDevice.ItsDeviceCapabilities.ItsNumBands;
			for (localBand = 0; localBand < bandCtr; localBand++)
			{
				float minFrequencyMhz = ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceCapabilities.ItsFrequencyMinHzForBand[localBand] / 1000.0f;
				float maxFrequencyMhz = ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceCapabilities.ItsFrequencyMaxHzForBand[localBand] / 1000.0f;


				// The bands must be in ascending order. The value and both limits are in kHz, even
				// though the local names say Mhz.
				if ((value >= minFrequencyMhz && value <= maxFrequencyMhz))
				{
					return localBand;
				}
				else if (value < minFrequencyMhz)
				{
					if (localBand == 0)
					{
						return 0;
					}
					// This is the midpoint of the gap. With the previous band ending at 1000 and
					// this one starting at 2000, the checkpoint is 1500: 1600 maps to this band
					// and 1400 to the previous one.
					var checkPoint = minFrequencyMhz - (minFrequencyMhz - (ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceCapabilities.ItsFrequencyMaxHzForBand[localBand - 1] / 1000.0f)) / 2f;
					if (value >= checkPoint)
					{
						return localBand;
					}
					return localBand - 1;
				}
				else if (localBand == bandCtr - 1)
				{
					// A value above the last band's maximum is assigned to the last band.
					return localBand;
				}
			}
			// This is reached only when the device reports no bands.
			return 0;
		}

		/// <summary>
		/// Settles the step size so that the number of steps fits the device, and clamps it to the band's step size bounds.
		/// Returns true if the number of steps or the step size had to be limited.
		/// </summary>
		/// <returns></returns>
		private bool SettleStepSize()
		{
			bool settleResult = false;

			//Ensures that the stepSize is at least the bare minimum of a stepSize for this application
			if (ItsStepSizeKhz < ItsMinStepSizeKhz)
			{
				// The minimum is applied before the step counts below divide by the step size.
				ItsStepSizeKhz = ItsMinStepSizeKhz;
			}

			//Calculates the size of the sweep in terms of how many steps its going to take
			decimal maxNumOfSteps = (ItsSpanMhz / ItsStepSizeKhz * 1000.0M) + 1;

			//Calculates the number of steps from the start and stop frequencies
			decimal numSteps2 = ((ItsStopFrequencyMhz - ItsStartFrequencyMhz) * 1000.0M / ItsStepSizeKhz) + 1;

			//returns the larger of the two numbers if they are different
			maxNumOfSteps = System.Math.Max(maxNumOfSteps, numSteps2);

			//Ensures that the number of steps is never greater than 4096.
			if (maxNumOfSteps > MaxNumberOfSteps_Const)
			{
				// Example: a 100 MHz span at 10 kHz gives 100 / 10 × 1000 + 1 = 10001 steps,
				// capped to 4096.
				maxNumOfSteps = MaxNumberOfSteps_Const;
				settleResult = true;
			}

			//Catches numSteps that are too large for the device
			if (maxNumOfSteps > ItsMaxNumberOfSteps)
			{
				maxNumOfSteps = ItsMaxNumberOfSteps;
				settleResult = true;
			}

			//Recaluclates the step size from the number of steps
			if (ItsSpanMhz > 0)
			{
				// Continuing the example: 100 / 4095 × 1000 ≈ 24.42 kHz per step.
				ItsStepSizeKhz = ItsSpanMhz / (maxNumOfSteps - 1) * 1000.0M;

				if (ItsStepSizeKhz < ItsMinStepSizeKhz)
				{
					ItsStepSizeKhz = ItsMinStepSizeKhz;
					settleResult = true;
				}
				if (ItsStepSizeKhz > ItsMaximumStepSizeKhz)
				{
					// Reaching the maximum step size leaves the result flag unchanged, so callers
					// do not refit the span.
					ItsStepSizeKhz = ItsMaximumStepSizeKhz;
				}
			}

			else
			{
				// A zero or negative span falls back to the band's minimum step.
				ItsStepSizeKhz = ItsMinStepSizeKhz;
			}

			return settleResult;
		}

		/// <summary>
		/// Populates the ItsCurrentBand value. Done locally within the Controller to avoid confusion of local diagnostics
		/// of the device. Also repopulates all the frequency fields for the band found.
		/// </summary>
		private void PopulateLocalBand(float value)
		{
			// All five limits are refreshed together from one band index, so they always describe
			// the same band.
			ItsCurrentBand = CalculateBand(value);
			ItsMinFrequencyMhzForBand = (decimal)(float)ItsSweepDevice.ItsDeviceCapabilities.ItsFrequencyMinHzForBand[ItsCurrentBand] / 1000000.0M;
			ItsMaxFrequencyMhzForBand = (decimal)(float)ItsSweepDevice.ItsDeviceCapabilities.ItsFrequencyMaxHzForBand[ItsCurrentBand] / 1000000.0M;
			ItsReferenceFrequencyForBand = (decimal)(float)ItsSweepDevice.ItsDeviceCapabilities.ItsReferenceFrequencyForBand[ItsCurrentBand];
			ItsMinStepSizeKhz = (decimal)(float)ItsSweepDevice.ItsDeviceCapabilities.ItsMinStepSizeKhzForBand[ItsCurrentBand];
			ItsMaximumStepSizeKhz = (decimal)(float)ItsSweepDevice.ItsDeviceCapabilities.ItsMaxStepSizeKhzForBand[ItsCurrentBand];
		}
	}
}
