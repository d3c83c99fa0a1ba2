/*
 * Declares a memberless event type whose payload is RestartCaptureRequestEventArgs.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Tonic.Common.Events
{
    public class RestartCaptureRequestEvent : BaseEvent<RestartCaptureRequestEventArgs>
    {
    }
}
