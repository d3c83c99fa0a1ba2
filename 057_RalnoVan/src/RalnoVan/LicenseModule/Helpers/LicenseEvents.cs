using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Helpers
{
    using License = RalnoVan.LicenseModule.Models.License;
    #region Ui Prompts

    public class InvalidRegistrationEvent : BaseEvent<string>
    {
    }

    public class LicenseUpdatedEvent : BaseEvent<License>
    {
    }

    public class RegistrationAwaitingEvent : BaseEvent<EventArgs>
    {
    }

    #region TrialService

    /// <summary>
    /// The payload is an int, unlike the uint used by ActivationCompletedEvent, so subscribers must
    /// match each event's own payload type.
    /// </summary>
    public class GenuineGracePeriodStartedEvent : BaseEvent<int>
    {
    }

    public class ActivationCompletedEvent : BaseEvent<uint>
    {
    }

    /// <summary>
    /// Payload is a bool, which sets it apart from GenuineGracePeriodExpiredEvent, whose payload is
    /// empty EventArgs.
    /// </summary>
    public class GenuineGracePeriodEndedEvent : BaseEvent<bool>
    {
    }

    public class GenuineGracePeriodExpiredEvent : BaseEvent<EventArgs>
    {
    }

    #endregion TrialService

    public class UserDeactivatedLicenseEvent : BaseEvent<EventArgs>
    {
    }

    #endregion Ui Prompts

    #region Registration

    public class CancelRegistrationEvent : BaseEvent<License>
    {
    }

    public class ProxySettingsAvailableEvent : BaseEvent<string>
    {
    }

    public class LicenseVerifiedEvent : BaseEvent<License>
    {
    }

    public class KeySuccessfullyRegisteredEvent : BaseEvent<License>
    {
    }

    #endregion Registration

    #region Reactivation

    public class ReactivationAttemptInitiatedEvent : BaseEvent<EventArgs>
    {
    }

    public class ReactivationSucceededEvent : BaseEvent<EventArgs>
    {
    }

    public class ReactivationFailedEvent : BaseEvent<string>
    {
    }

    #endregion Reactivation

    #region Server Licensing

    /// <summary>
    /// Payload is the license type the service was started with, not a full License.
    /// </summary>
    public class LicenseServiceInitializedEvent : BaseEvent<License.LicenseTypeEnum>
    {
    }

    #endregion Server Licensing
}
