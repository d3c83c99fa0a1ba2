/*
 * Data point holding a BigInteger in its own public property, separate from the base class's
 * ItsBigIntValue.
 */
using System.Numerics;

namespace RalnoVan.Leanalytics.DataPoints{
	public class BigIntDataPoint : LeanalyticsDataPoint{

		private BigInteger ItsValueBigInteger;

		public BigInteger ItsValue { get; set; }

	}
}
