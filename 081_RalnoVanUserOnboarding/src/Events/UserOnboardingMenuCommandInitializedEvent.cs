using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.UserOnboarding.Events
{
    /// <summary>
    /// Event to signal that this module's
    /// menu command has been initialized
    /// </summary>
    public class UserOnboardingMenuCommandInitializedEvent : BaseEvent<EventArgs>
    {
        
    }
}
