/*
 * Data point holding a byte array in its own public property, separate from the base class's
 * ItsBytesValue.
 */
namespace RalnoVan.Leanalytics.DataPoints {
	public class BytesDataPoint : LeanalyticsDataPoint {

		private byte[] ItsValue1;

		public byte[] ItsValue { get; set; }
	}
}
