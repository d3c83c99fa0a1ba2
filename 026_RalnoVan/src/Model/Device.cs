using System;

namespace RalnoVan.Model
{
	/// <summary>
	/// Represents a spectrum analyzer device
	/// </summary>
	public abstract class Device
	{
		#region Properties

		/// <summary>
		/// Represents the path to the device.
		/// </summary>
		/// <value>The path.</value>
		public string MyPath { get; private set; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public abstract string MyName { get; }

		/// <summary>
		/// Gets the hardware version.
		/// </summary>
		/// <value>The hardware version.</value>
		public abstract HardwareVersion MyHardwareVersion { get; }

		/// <summary>
		/// Gets or sets the sweep settings.
		/// </summary>
		/// <value>The sweep settings.</value>
		public abstract ISweepSettings MySweepSettings { get; set; }

		/// <summary>
		/// Gets the device capabilities.
		/// </summary>
		/// <value>The device capabilities.</value>
		public abstract IDeviceCapabilities MyDeviceCapabilities { get; }

		/// <summary>
		/// Gets the amplitude offset.
		/// </summary>
		/// <value>The amplitude offset.</value>
		public abstract float MyAmplitudeOffsetDbm { get; }

		/// <summary>
		/// Gets the amplitude resolution, units of dbm.
		/// </summary>
		/// <value>The amplitude resolution.</value>
		public abstract float MyAmplitudeResolutionDbm { get; }

		/// <summary>
		/// Gets the max rssi that this particular device reports.  Used for normalization of RSSI values.
		/// </summary>
		/// <value>The max rssi.</value>
		public abstract int MyMaxRssi { get; }

		/// <summary>
		/// Gets the default start frequency hz.
		/// </summary>
		/// <value>The default start frequency hz.</value>
		public abstract float MyDefaultStartFrequencyHz { get; }

		/// <summary>
		/// Gets the step size hz.
		/// </summary>
		/// <value>The step size hz.</value>
		public abstract float MyStepSizeHz { get; }

		/// <summary>
		/// Gets the default stop frequency hz.
		/// </summary>
		/// <value>The default stop frequency hz.</value>
		public abstract float MyDefaultStopFrequencyHz { get; }

		/// <summary>
		/// Gets the index of the default filter bandwidth.
		/// </summary>
		/// <value>The index of the default filter bandwidth.</value>
		public abstract uint MyDefaultFilterBandwidthIndex { get; }

		/// <summary>
		/// Gets the default readings per step.
		/// </summary>
		/// <value>The default readings per step.</value>
		public abstract byte MyDefaultReadingsPerStep { get; }

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; }
		#endregion

		#region Events

		/// <summary>
		/// Occurs when [sweep read event].
		/// </summary>
		public event System.EventHandler<DataEventArgs<SweepData>> SweepReadEvent;

		/// <summary>
		/// Invokes the sweep read event.
		/// </summary>
		/// <param name="sweepPacket">The sweep packet.</param>
		protected void InvokeSweepReadEvent(SweepData sweepPacket)
		{
			// Packets whose reading count differs from the current sweep settings are dropped
			// silently, so listeners only see complete sweeps.
			if (SweepReadEvent != null && sweepPacket.Count == (long)MySweepSettings.MyReadingsPerSweep)
			{
				SweepReadEvent.Invoke(this, new DataEventArgs<SweepData>(sweepPacket));
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of a Device class.
		/// </summary>
		/// <param name="path">The device path</param>
		protected Device(string path)
		{
			// A null path leaves MyPath null; DeviceManager matches removals by path, so such a
			// device cannot be found by path.
			if (path != null)
			{
				MyPath = path;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Opens a connection to the device.
		/// </summary>
		public abstract void Open();

		/// <summary>
		/// Closes a device connection.
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// Gets the serial number string.
		/// </summary>
		/// <returns>return the device serial number string, which should be unique for every sensor manufactured.</returns>
		public abstract string GetSerialNumberString();

		#endregion
	}
}
