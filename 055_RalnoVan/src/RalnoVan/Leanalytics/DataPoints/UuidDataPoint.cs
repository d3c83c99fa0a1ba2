/*
 * Data point holding a Guid in its own public property, separate from the base class's
 * ItsUuidValue.
 */
using System;

namespace RalnoVan.Leanalytics.DataPoints {
	public class UuidDataPoint : LeanalyticsDataPoint {

		private Guid ItsValueGuid;

		public Guid ItsValue { get; set; }
	}
}
