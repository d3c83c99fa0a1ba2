/*
 * Data point holding a double in its own public property, separate from the base class's
 * ItsDoubleValue.
 */
namespace RalnoVan.Leanalytics.DataPoints {
	public class DoubleDataPoint : LeanalyticsDataPoint {

		private double ItsValueDouble;

		public double ItsValue { get; set; }

	}
}
