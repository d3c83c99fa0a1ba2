/*
 * Data point holding a long in its own public property, separate from the base class's
 * ItsLongValue.
 */
namespace RalnoVan.Leanalytics.DataPoints {
	public class LongDataPoint : LeanalyticsDataPoint {

		private long ItsValueLong;

		public long ItsValue { get; set; }

	}
}
