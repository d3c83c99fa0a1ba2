/*
 * Declares what a toast view model exposes: message, call-to-action text and link, a flag for
 * showing the link, and commands for dismissing or following it.
 */
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.Inssider.Windows.Interfaces
{
    public interface IToastViewModel
    {
        DelegateCommand ItsDismissToastCommand { get; }
        DelegateCommand ItsNavigateCtaCommand { get; }
        string ItsToastCta { get; set; }
        string ItsToastMessage { get; set; }
        string ItsToastUri { get; set; }
        bool ItsShowToastUri { get; set; }
    }
}
