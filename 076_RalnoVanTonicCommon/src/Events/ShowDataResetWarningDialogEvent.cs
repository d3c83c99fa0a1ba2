/*
 * Declares a third memberless event type with a ChannelBand payload.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.Tonic.Common.Events
{
    public class ShowDataResetWarningDialogEvent : BaseEvent<ChannelBand>
    {
    }
}
