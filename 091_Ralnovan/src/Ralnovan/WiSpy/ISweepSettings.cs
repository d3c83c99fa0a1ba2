using System;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// This interface defines the method required for a spectrum analyzer.
	/// </summary>
	public interface ISweepSettings : ICloneable
	{
		/// <summary>
		/// The filter bandwidth index
		/// </summary>
		uint FilterBandwidthIndex { get; set; }

		string Name { get; set; }

		/// <summary>
		/// Start frequency GHz
		/// </summary>
		float StartFrequency  { get; set; }

		/// <summary>
		/// Stop frequency GHz
		/// </summary>
		float StopFrequency { get; set; }

		/// <summary>
		/// Number of sweep points
		/// </summary>
		uint NumberOfPoints { get; }

		/// <summary>
		/// Number of reads per step
		/// </summary>
		byte NumberOfReads { get; set; }

		/// <summary>
		/// step size (GHz)
		/// </summary>
		float FreqResolution { get; set; }
		
		/// <summary>
		/// Filter bandwidths
		/// </summary>
		float[] FilterBandwidths { get; }


		/// <summary>
		/// amount of time one sweep takes
		/// </summary>
		TimeSpan SweepTime { get; }

		/// <summary>
		/// hardware capabilities
		/// </summary>
		IDeviceCapabilities Capabilities { get; }

		/// <summary>
		/// resolution clearing 
		/// </summary>
		void DecrementStepSize();

		/// <summary>
		/// resolution graininess
		/// </summary>
		void IncrementStepSize();
	}
}
