/*
 * Event class that gives BaseEvent a string type argument and adds only a parameterless
 * constructor.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class CloseBannerRequestEvent : BaseEvent<string>
    {
        public CloseBannerRequestEvent()
            : base()
        {
        }
    }
}
