/*
 * Data point holding a decimal in its own public property, separate from the base class's
 * ItsBigDecValue.
 */
namespace RalnoVan.Leanalytics.DataPoints {
	public class DecimalDataPoint : LeanalyticsDataPoint {

		private decimal ItsValueDecimal;

		public decimal ItsValue { get; set; }

	}
}
