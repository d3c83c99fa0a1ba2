using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// Asks the banner to show or hide an alert, as its check decides.
    /// </summary>
    public class UpdateBannerEvent : BaseEvent<UpdateBannerEventArgs>
    {
    }
}
