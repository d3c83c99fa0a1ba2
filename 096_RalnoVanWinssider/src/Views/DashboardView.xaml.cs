/*
 * Dashboard user control, exported through MEF, that takes BaseDashboardViewModel as its
 * DataContext. It shows or hides a details column and holds grid-length animations for expanding
 * and collapsing it.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Infrastructure.Windows.UI.Animation;
using RalnoVan.Winssider.ViewModels;

namespace RalnoVan.Winssider.Views
{
    /// <summary>
    /// Interaction logic for DashboardView.xaml
    /// </summary>
    [Export]
    public partial class DashboardView : UserControl, IPartImportsSatisfiedNotification, IDisposable
    {
        /// <summary>
        /// Registered as a nullable bool with a null default, so the first assignment of either
        /// true or false differs from the default and reaches UpdateDetailsVisibility.
        /// </summary>
        public static readonly DependencyProperty DetailsVisibilityFlagProperty = DependencyProperty.Register(
            "DetailsVisibilityFlag", typeof(bool?), typeof(DashboardView), new UIPropertyMetadata(default(bool?), UpdateDetailsVisibility));

        private double _itsDetailsColumnWidth;
        private GridLengthAnimation _itsExpandAnimation;
        private GridLengthAnimation _itsCollapseAnimation;
        [Import]
        private IEventAggregator _eventAggregator;
        private bool _disposed;

        public bool DetailsVisibilityFlag
        {
            // Reads null as false, so the CLR property never returns null.
            get { return (bool?)GetValue(DetailsVisibilityFlagProperty) ?? false; }
            set { SetValue(DetailsVisibilityFlagProperty, value); }
        }

        /// <summary>
        /// Setter-only import: MEF assigns the view model, and it goes straight into DataContext.
        /// </summary>
        [Import]
        private BaseDashboardViewModel ItsViewModel
        {
            set { DataContext = value; }
        }
    }
}
