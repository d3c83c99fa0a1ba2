/*
 * A WPF user control exported through MEF, whose view model is injected by import; through
 * IPartImportsSatisfiedNotification, MEF notifies the control once that import is filled.
 */
namespace Inssider.Filters.Windows.Views
{
    using Inssider.Filters.Windows.Annotations;
    using RalnoVan.Infrastructure.Events;
    using System.ComponentModel.Composition;
    using FilterSelectorSource = Inssider.Filters.Windows.ViewModels.FilterSelectorsViewModel;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    [Export]
    public partial class FilterSelectorsView : UserControl, IPartImportsSatisfiedNotification, IComponentConnector
    {
        private readonly IEventAggregator eventAggregator;
        private readonly int tabs;
        /// <summary>
        /// MEF sets this field after construction, so it is still null inside the constructor.
        /// </summary>
        [Import]
        private FilterSelectorSource filterSelectorSource;
    }
}
