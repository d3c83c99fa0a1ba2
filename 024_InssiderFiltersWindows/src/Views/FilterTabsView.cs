/*
 * A WPF user control exported through MEF that receives its tab handler by import and is notified
 * once that import has been filled.
 */
namespace Inssider.Filters.Windows.Views
{
    using RalnoVan.Inssider.Interfaces;
    using System.ComponentModel.Composition;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    [Export]
    public partial class FilterTabsView : UserControl, IPartImportsSatisfiedNotification, IComponentConnector
    {
        [Import]
        private IFilterTabHandler filterTabHandler;
    }
}
