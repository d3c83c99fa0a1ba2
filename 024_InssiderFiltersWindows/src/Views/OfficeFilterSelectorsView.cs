/*
 * A WPF user control exported through MEF that imports the same view model type as
 * FilterSelectorsView, but into its own field.
 */
namespace Inssider.Filters.Windows.Views
{
    using Inssider.Filters.Windows.Annotations;
    using System.ComponentModel.Composition;
    using FilterSelectorSource = Inssider.Filters.Windows.ViewModels.FilterSelectorsViewModel;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    [Export]
    public partial class OfficeFilterSelectorsView : UserControl, IPartImportsSatisfiedNotification, IComponentConnector
    {
        /// <summary>
        /// MEF fills this field after construction, not in the constructor.
        /// </summary>
        [Import]
        private FilterSelectorSource officeFilterSelectorSource;
    }
}
