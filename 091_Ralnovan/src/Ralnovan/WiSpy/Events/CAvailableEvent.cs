/*
 * Defines an event type whose payload is a UInt64, built on BaseEvent.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.WiSpy.Events
{
    public class CAvailableEvent : BaseEvent<UInt64>
    {
        /// <summary>
        /// Does no setup beyond what BaseEvent provides.
        /// </summary>
        public CAvailableEvent() {

        }
    }
}
