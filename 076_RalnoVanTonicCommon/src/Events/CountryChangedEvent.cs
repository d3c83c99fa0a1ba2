/*
 * Declares a memberless event type whose BaseEvent payload is a string.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Tonic.Common.Events
{
    public class CountryChangedEvent : BaseEvent<string>
    {
    }
}
