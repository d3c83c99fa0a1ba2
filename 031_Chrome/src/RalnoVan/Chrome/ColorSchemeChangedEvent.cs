/*
 * An empty BaseEvent subtype with EventArgs; its type alone identifies the event.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Chrome
{
    public class ColorSchemeChangedEvent : BaseEvent<EventArgs>
    {
    }
}
