using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// MEF [Export] without a contract type registers under this concrete type only, not
    /// TwoGhzViewModel.
    /// </summary>
    [Export]
    public class OfficeTwoGhzViewModel : TwoGhzViewModel
    {
    }
}
