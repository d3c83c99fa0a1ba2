/*
 * Data point holding a bool in its own public property, separate from the base class's
 * ItsBooleanValue.
 */
namespace RalnoVan.Leanalytics.DataPoints {

	public class BooleanDataPoint : LeanalyticsDataPoint {

		private bool ItsValue1;

		public bool ItsValue { get; set; }

	}

}
