/*
 * Generic event arguments that carry a single value of any type, which can be replaced after
 * construction.
 */
using System;

namespace RalnoVan.WiSpy.Models
{
    public partial class EventPayload<T> : EventArgs
    {
        public T ItsPayload { get; set; }

        public EventPayload(T payload)
        {
            ItsPayload = payload;
        }
    }
}
