/*
 * Declares an event type with a string payload and no members of its own.
 */
using RalnoVan.Infrastructure.Events;
using System;
using System.Security.Policy;

namespace RalnoVan.Cloud.Events
{
    public class SessionTeamChangedEvent : BaseEvent<String >
    {
    }
}
