using RalnoVan.Infrastructure.Events;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Events
{
    public class CaptureChannelChangedEvent : BaseEvent<Dictionary<int, Channel>> { }
}
