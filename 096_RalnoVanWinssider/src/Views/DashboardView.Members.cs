using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RalnoVan.Infrastructure.Windows.UI.Animation;
using RalnoVan.Winssider.ViewModels;

namespace RalnoVan.Winssider.Views
{
    public partial class DashboardView
    {
        /// <summary>
        /// Length of the expand and collapse animations of the details column.
        /// </summary>
        private static readonly Duration DETAILS_ANIMATION_DURATION = new Duration(TimeSpan.FromMilliseconds(200));

        public DashboardView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The details column is PrimaryContent's second column, where the content regions give it one; it
        /// widens back to its kept width when the details are shown and narrows to nothing when they are hidden.
        /// </summary>
        private static void UpdateDetailsVisibility(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (DashboardView)d;
            if (view._disposed || view._itsExpandAnimation == null || view.PrimaryContent.ColumnDefinitions.Count < 2)
                return;

            ColumnDefinition detailsColumn = view.PrimaryContent.ColumnDefinitions[1];
            if (view.DetailsVisibilityFlag)
            {
                view._itsExpandAnimation.To = new GridLength(view._itsDetailsColumnWidth);
                detailsColumn.BeginAnimation(ColumnDefinition.WidthProperty, view._itsExpandAnimation);
            }
            else
            {
                if (detailsColumn.ActualWidth > 0)
                    view._itsDetailsColumnWidth = detailsColumn.ActualWidth;
                view._itsCollapseAnimation.From = new GridLength(detailsColumn.ActualWidth);
                detailsColumn.BeginAnimation(ColumnDefinition.WidthProperty, view._itsCollapseAnimation);
            }
        }

        /// <summary>
        /// The animations are made once MEF has set the view model; the details column follows the view model's
        /// group-selected flag (the group details synchronizer raises it on opening the details, lowers it on closing),
        /// closed until a group is opened, then as wide as the markup makes it or as it was when last closed.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _itsExpandAnimation = new GridLengthAnimation { From = new GridLength(0), Duration = DETAILS_ANIMATION_DURATION };
            _itsCollapseAnimation = new GridLengthAnimation { To = new GridLength(0), Duration = DETAILS_ANIMATION_DURATION };
            _itsDetailsColumnWidth = PrimaryContent.ColumnDefinitions[1].Width.Value;
            SetBinding(DetailsVisibilityFlagProperty, new System.Windows.Data.Binding(nameof(BaseDashboardViewModel.ItsNetworkDataGroupSelectedFlag)));
        }

        /// <summary>
        /// Stops a running details animation and lets the view model go.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            if (PrimaryContent.ColumnDefinitions.Count > 1)
                PrimaryContent.ColumnDefinitions[1].BeginAnimation(ColumnDefinition.WidthProperty, null);
            DataContext = null;
        }
    }
}
