using System;
using Ralnovan.WiSpy;

namespace Ralnovan.WiSpy
{

	/// <summary>
    /// Hardware capabilities. This interface must be implemented by all Wi-Spy clients.
	/// </summary>
    public interface IDeviceCapabilities
	{
		/// <summary>
		/// Hardware version for a device.
		/// </summary>
		HardwareVersion Version { get; }

		/// <summary>
		/// Hardware version description
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Indicates whether the device's configuration parameters can be changed
		/// </summary>
		bool IsConfigurable { get; set; }

		/// <summary>
		/// Amplitude offset for spectrum analyzers.
		/// </summary>
		float AmplitudeOffset { get; }
		
		/// <summary>
		/// This is the amplitude delta between values.
		/// </summary>
		float AmplitudeResolution { get;} 

		/// <summary>
		/// Minumum amplitude that a device can accurately measure.
		/// </summary>
		int MinTypicalRssi { get; }

		/// <summary>
		/// The maximum value amplitude that a device can measure.
		/// </summary>
		int MaxRssi { get; }

		/// <summary>
		/// Lower limit of a device's frequency range.
		/// </summary>
		float FrequencyMin { get; }

		/// <summary>
		/// Upper limit of a device's frequency range
		/// </summary>
		float FrequencyMax { get; }

		/// <summary>
		/// Reference clock of the hardware, in Hz for the 900x.
		/// </summary>
		float ReferenceFrequency { get; }

		/// <summary>
		/// Indexed by the sweep settings' filter bandwidth index, so that index must stay below the
		/// array length.
		/// </summary>
		float[] FilterBandwidths { get; }

		/// <summary>
		/// Number of bands the device supports; BandIndex is expected to stay below this.
		/// </summary>
		int NumBands { get; }

		int BandIndex { get; set; }

		/// <summary>
		/// Upper limit on points in one sweep.
		/// </summary>
		int MaxPoints { get; }

		/// <summary>
		/// Defaults used to build a sweep before the user changes anything; the 900x uses its full
		/// range.
		/// </summary>
		float DefaultStartFrequency { get; }
		float DefaultFreqResolution { get; }
		float DefaultStopFrequency { get; }
		/// <summary>
		/// Index into FilterBandwidths, not a bandwidth value.
		/// </summary>
		uint DefaultFilterBandwidthIndex { get; }
		byte DefaultNumberOfReads { get; }

	}
}
