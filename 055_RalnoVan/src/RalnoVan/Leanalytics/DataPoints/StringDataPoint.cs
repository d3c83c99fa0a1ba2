/*
 * Data point holding a string in its own public property, separate from the serialized base
 * ItsStringValue.
 */
namespace RalnoVan.Leanalytics.DataPoints {
	public class StringDataPoint : LeanalyticsDataPoint {

		private string ItsValueString;

		public string ItsValue { get; set; }

	}
}
