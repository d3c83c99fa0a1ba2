using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// Base of the view models behind the filter selector bars.
    /// </summary>
    public abstract class BaseFilterSelectorsViewModel : NotificationObject
    {
    }
}
