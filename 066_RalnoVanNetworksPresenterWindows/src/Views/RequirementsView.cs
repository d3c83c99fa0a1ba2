using System.Windows.Navigation;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// The links to the requirements page that the lists show when they have nothing to list:
    /// opened in the default browser with the linking view named as the medium.
    /// </summary>
    public class RequirementsView
    {
        public static void HandleRequestNavigateForRequirementsPage(RequestNavigateEventArgs e, string medium)
        {
            NavigationHandler.OpenLink(e.Uri.ToString(), medium);
            e.Handled = true;
        }
    }
}
