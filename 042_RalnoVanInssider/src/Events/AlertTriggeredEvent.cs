/*
 * Event class that gives BaseEvent the AlertType type argument and adds only a parameterless
 * constructor.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Events
{
    public class AlertTriggeredEvent : BaseEvent<AlertType>
    {
        public AlertTriggeredEvent()
            : base()
        {
        }
    }
}
