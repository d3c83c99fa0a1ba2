using System.ComponentModel.Composition;

namespace RalnoVan.UserOnboarding.ViewModels
{
    /// <summary>
    /// The tour's card about the colours the networks are drawn in; like the other cards it only
    /// holds the texts of its base.
    /// </summary>
    [Export(typeof(BaseCardContentViewModel))]
    [Export(typeof(ColorsCardViewModel))]
    public class ColorsCardViewModel : BaseCardContentViewModel
    {
    }
}
