/*
 * Sealed partial processor that implements the event processor contract and keeps its events in a
 * list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalnoVan.Leanalytics.Interface;

namespace RalnoVan.Leanalytics {
	public sealed partial class PassThroughEventProcessor : global::RalnoVan.Leanalytics.Interface.IEventProcessor {

		/// <summary>
		/// Only the reference is readonly, so the list's contents can still change.
		/// </summary>
		private readonly IList<global::RalnoVan.Leanalytics.LeanalyticsEvent> queuedEvents;

	}
}
