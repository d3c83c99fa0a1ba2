/*
 * Data point holding an int in its own public property, separate from the base class's
 * ItsIntValue.
 */
namespace RalnoVan.Leanalytics.DataPoints {
	public class IntDataPoint : LeanalyticsDataPoint {

		private int ItsValueInt;

		public int ItsValue { get; set; }

	}
}
