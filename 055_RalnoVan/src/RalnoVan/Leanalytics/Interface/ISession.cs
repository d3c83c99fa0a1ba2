/*
 * Contract for a disposable analytics session that can be enabled or disabled, keeps a list of
 * registered event processors, and builds and queues events. Events come from optional key-value
 * data and tags, singly or in batches.
 */
using System;
using RalnoVan.Leanalytics.Interface;
using System.Collections.Generic;

namespace RalnoVan.Leanalytics.Interface {
	
	public interface ISession : global::System.IDisposable {

		IList<global::RalnoVan.Leanalytics.Interface.IEventProcessor> ItsRegisteredEventProcessors { get; }
		void Enable();
		void Disable();
		void RegisterEventProcessor(global::RalnoVan.Leanalytics.Interface.IEventProcessor processor);
		void DeRegisterEventProcessor(global::RalnoVan.Leanalytics.Interface.IEventProcessor processor);
		/// <summary>
		/// Both arguments default to null, so an event can be created with no data pairs and no
		/// tags.
		/// </summary>
		global::RalnoVan.Leanalytics.LeanalyticsEvent CreateNewEvent(Dictionary<string, object> dataPairs = null, IEnumerable<string> tags = null);
		void QueueEvents(List<global::RalnoVan.Leanalytics.LeanalyticsEvent> leanalyticsEvents);
		void QueueEvent(global::RalnoVan.Leanalytics.LeanalyticsEvent leanalyticsEvent);
		/// <summary>
		/// Takes the same optional arguments as CreateNewEvent and both creates and queues in one
		/// call.
		/// </summary>
		void CreateAndQueueEvent(Dictionary<string, object> dataPairs = null, IEnumerable<string> tags = null);
		void EndSession();
	}
}
