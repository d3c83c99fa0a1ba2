/*
 * Abstract base whose subclasses implement Poll and Flush, each returning a list of events.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Leanalytics.Interface;
namespace RalnoVan.Leanalytics.Helper
{
    public abstract class AbstractEventProcessor : IEventProcessor
    {
        /// <summary>
        /// Weak, so the tracker can be garbage collected while this processor is still alive.
        /// </summary>
        readonly WeakReference _tracker;
        readonly List<string> _categories;
        public abstract IList<LeanalyticsEvent> Poll();
        public abstract IList<LeanalyticsEvent> Flush();
    }
}
