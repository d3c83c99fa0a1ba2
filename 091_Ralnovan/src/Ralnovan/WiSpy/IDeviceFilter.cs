namespace Ralnovan.WiSpy
{
	/// <summary>
	/// This interface defines a filter that is used to determine whether a given client should be added to list
	/// of devices.
	/// </summary>
	public interface IDeviceFilter
	{
		/// <summary>
		/// Determine whether a device is acceptable.
		/// </summary>
		/// <param name="deviceId">id of device</param>
		/// <returns>true if device is acceptable; false otherwise.</returns>
		bool Accept(string deviceId);
	}
}
