/*
 * Contract for processors that hand back lists of analytics events when polled or flushed.
 */
using System.Collections.Generic;
using RalnoVan.Leanalytics;

namespace RalnoVan.Leanalytics.Interface {
	public interface IEventProcessor {

		IList<global::RalnoVan.Leanalytics.LeanalyticsEvent> Poll();
		IList<global::RalnoVan.Leanalytics.LeanalyticsEvent> Flush();
	}
}
