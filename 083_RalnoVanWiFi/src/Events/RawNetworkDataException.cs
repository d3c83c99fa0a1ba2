/*
 * Declares an event type over BaseEvent whose payload is an Exception instance.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Events
{
    public class RawNetworkDataException : BaseEvent<Exception> { }
}
