namespace Ralnovan.WiSpy
{
	/// <summary>
	/// This interface finds new devices and updates the component's collection.
	/// </summary>
	public interface IDeviceMonitor
	{
		/// <summary>
		/// Manager to assiociate the new devices to
		/// </summary>
		IDeviceManager Manager { get; }

		/// <summary>
		/// Filter to detech whether new devices should be associaed with the manager
		/// </summary>
		IDeviceFilter Filter { get; set;  }

		/// <summary>
		/// starts the monitoring of new devices.
		/// </summary>
		void Start();

		/// <summary>
		/// stops the monitoring of new devices.
		/// </summary>
		void Stop();
	}
}
