namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Filter for monitors that always accepts the device.
	/// </summary>
	public class FilterPassthrough : IDeviceFilter
	{
		#region IDeviceFilter Members

		public bool Accept(string deviceId)
		{
			return true;
		}

		#endregion
	}
}
