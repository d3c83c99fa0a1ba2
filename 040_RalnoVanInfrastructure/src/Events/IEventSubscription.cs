/*
 * Pairs a settable subscription token with an action taking an object array.
 */
using System;

namespace RalnoVan.Infrastructure.Events
{
    public interface IEventSubscription
    {
        SubscriptionToken SubscriptionToken { get; set; }
        Action<object[]> GetExecutionStrategy();
    }
}
