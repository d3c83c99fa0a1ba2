/*
 * Data point holding a Uri in its own public property, separate from the base class's ItsUriValue.
 */
using System;

namespace RalnoVan.Leanalytics.DataPoints {
	public class UriDataPoint : LeanalyticsDataPoint {

		private Uri ItsValueUri;

		public Uri ItsValue { get; set; }
	}
}
