using System;

namespace RalnoVan.WiSpy.Models
{
    public partial class EventPayload<T>
    {
        /// <summary>
        /// The arguments of the event that this payload passes on, e.g. the sweep a device published.
        /// </summary>
        public EventArgs ItsEventArgs { get; set; }

        public EventPayload(T payload, EventArgs eventArgs)
            : this(payload)
        {
            ItsEventArgs = eventArgs;
        }
    }
}
