namespace RalnoVan.View.DataContext
{
	/// <summary>
	/// The sweep-device processor's tallies the density view reads: sweeps counted per step, the
	/// per-(step, RSSI) utilization counts, and the session's expected noise floor.
	/// </summary>
	public partial class DensityMapDefinition
	{
		public int[] ItsSweepCountList { get; set; }

		public int[,] ItsRawUtilizationMap { get; set; }

		public int ItsExpectedNoiseFloorRssi { get; set; }
	}
}
