namespace Ralnovan.WiSpy
{
	/// <summary>
	/// The logger writes each device's sweeps to a file of its own, as the file handler does.
	/// </summary>
	internal partial class DataLogger
	{
		public override bool HasFile
		{
			get { return true; }
		}
	}
}
