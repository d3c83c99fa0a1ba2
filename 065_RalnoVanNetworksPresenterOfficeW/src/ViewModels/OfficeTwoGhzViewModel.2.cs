/*
 * Exposes TwoGhzViewModel unchanged to MEF composition through this subclass.
 */
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// A bare Export uses this subclass, not its base, as the contract.
    /// </summary>
    [Export]
    public class OfficeTwoGhzViewModel : TwoGhzViewModel
    {
    }
}
