/*
 * Event class that gives BaseEvent the BannerDetails model as its type argument and adds only a
 * parameterless constructor.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Events
{
    public class ShowBannerRequestEvent : BaseEvent<BannerDetails>
    {
        public ShowBannerRequestEvent()
            : base()
        {
        }
    }
}
