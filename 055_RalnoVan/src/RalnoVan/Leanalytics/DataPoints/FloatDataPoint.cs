/*
 * Data point holding a float in its own public property, separate from the base class's
 * ItsFloatValue.
 */
namespace RalnoVan.Leanalytics.DataPoints {
	public class FloatDataPoint : LeanalyticsDataPoint {

		private float ItsValueFloat;

		public float ItsValue { get; set; }

	}
}
