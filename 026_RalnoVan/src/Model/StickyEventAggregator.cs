using System;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// An event aggregator that also keeps the last sticky payload of each type, so a subscriber
    /// that comes late can still read it.
    /// </summary>
    public class StickyEventAggregator : EventAggregator, IStickyEventAggregator
    {
        private readonly Dictionary<Type, object> _stickies = new Dictionary<Type, object>();

        public void PublishSticky<TE>(TE payload)
        {
            lock (_stickies)
            {
                _stickies[typeof(TE)] = payload;
            }
        }

        public void RemoveSticky<TE>()
        {
            lock (_stickies)
            {
                _stickies.Remove(typeof(TE));
            }
        }

        public TE GetStickyEvent<TE>()
        {
            lock (_stickies)
            {
                object payload;
                return _stickies.TryGetValue(typeof(TE), out payload) ? (TE)payload : default(TE);
            }
        }
    }
}
