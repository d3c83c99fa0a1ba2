using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    /// <summary>
    /// The data context of <see cref="Views.BannerDetailsView"/>; its view binds no member yet.
    /// </summary>
    [Export]
    public class BannerDetailsViewModel : NotificationObject
    {
    }
}
