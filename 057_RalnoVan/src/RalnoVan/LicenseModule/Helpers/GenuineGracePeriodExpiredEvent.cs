/*
 * Declares an empty event type whose payload is plain EventArgs, inheriting everything from
 * BaseEvent.
 */
using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Managers;

namespace RalnoVan.LicenseModule.Helpers {
    public class GenuineGracePeriodExpiredEvent : BaseEvent<EventArgs> {

    }
}
