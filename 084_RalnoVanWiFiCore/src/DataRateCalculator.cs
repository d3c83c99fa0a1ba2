/*
 * Keeps two private read-only lookup tables, initialised once with the class; nothing here exposes
 * them outside it.
 */
namespace RalnoVan.WiFi.Core
{
	public static class DataRateCalculator
	{
		/// <summary>
		/// Column 1 equals column 0 in the first twelve rows and doubles it in the last three;
		/// column 3 is column 2 times 10/9, so 4.5 gives 5.0.
		/// </summary>
		private static readonly double[,] rateTable = new double[15, 5]
		{
			{ 1.0, 1.0, 0.375, 0.4166667, 0.4464286 },
			{ 2.0, 2.0, 0.75, 0.8333333, 0.8928571 },
			{ 5.5, 5.5, 1.125, 1.25, 1.3392857 },
			{ 11.0, 11.0, 1.5, 1.6666667, 1.7857143 },
			{ 6.0, 6.0, 2.25, 2.5, 2.6785714 },
			{ 9.0, 9.0, 3.0, 3.3333333, 3.5714286 },
			{ 12.0, 12.0, 4.5, 5.0, 5.3571429 },
			{ 18.0, 18.0, 6.0, 6.6666667, 7.1428571 },
			{ 24.0, 24.0, 9.0, 10.0, 10.7142857 },
			{ 36.0, 36.0, 13.5, 15.0, 16.0714286 },
			{ 48.0, 48.0, 18.0, 20.0, 21.4285714 },
			{ 54.0, 54.0, 20.25, 22.5, 24.1071429 },
			{ 11.0, 22.0, 8.66666642, 9.629629, 10.319149 },
			{ 13.9999995, 27.9999989, 16.0, 17.7777767, 19.0476189 },
			{ 21.9999996, 43.9999993, 26.0, 28.8888893, 30.952381 }
		};

		/// <summary>
		/// Fifteen entries, the same count as rateTable's rows.
		/// </summary>
		private static readonly double[] timingTable = new double[15]
		{
			2083.33, 1562.5, 1041.67, 694.4, 520.83, 384.61, 26286.87, 195.31, 173.61, 130.21,
			97.66, 86.8, 4166.67, 2380.95, 1190.48
		};
	}
}
