/*
 * Data point holding a DateTime in its own public property, separate from the base class's
 * ItsInstantValue.
 */
using System;

namespace RalnoVan.Leanalytics.DataPoints {
	public class InstantDataPoint : LeanalyticsDataPoint {

		private DateTime ItsValueDateTime;

		public DateTime ItsValue { get; set; }
	}
}
