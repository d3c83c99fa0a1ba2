/*
 * A WPF user control, exported and filled through MEF, that shows the members table and shows or
 * hides its horizontal scroll bar. It compares the grid's width with the summed width of its
 * visible columns. Once the imported view model becomes the data context, the column total is
 * computed and cached. Each resize of the table then runs the same check again.
 */
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class EssidDetailsMembersTableView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// MEF sets this field before OnImportsSatisfied runs, which then uses it as the data
        /// context.
        /// </summary>
        [Import]
        private EssidDetailsViewModel _viewModel;

        private DataGridRow dataGridRow;
        /// <summary>
        /// Cached sum of visible column widths, where 0 means not yet measured. Column ActualWidth
        /// is 0 before layout, so later checks retry the sum while it stays 0.
        /// </summary>
        private double totalWidthOfVisibleColumns = 0;
        public EssidDetailsMembersTableView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called by MEF after imports are set. The columns may not be laid out yet, so the total
        /// computed here can still be 0.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _viewModel;
            totalWidthOfVisibleColumns = CalculateTotalWidthOfVisibleColumns();
            SetVisibilityOfHorizontalScrollBar();
        }

        /// <summary>
        /// Adds ActualWidth for visible columns only, so hidden or collapsed columns add nothing;
        /// visible widths 100 and 150 give 250.
        /// </summary>
        private double CalculateTotalWidthOfVisibleColumns()
        {
            double tempDubTotalDisplayWidth = 0;
            foreach (var col in RadioMembersTable.Columns)
            {
                if (col.Visibility == Visibility.Visible)
                {
                    tempDubTotalDisplayWidth += col.ActualWidth;
                }
            }
            return tempDubTotalDisplayWidth;
        }

        private void RadioMembersTable_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetVisibilityOfHorizontalScrollBar();
        }

        private void SetVisibilityOfHorizontalScrollBar()
        {
            // Once the total is nonzero it is never recalculated, so later changes to column
            // widths leave it unchanged.
            if (totalWidthOfVisibleColumns == 0)
            {
                totalWidthOfVisibleColumns = CalculateTotalWidthOfVisibleColumns();
            }

            if (totalWidthOfVisibleColumns > 0)
            {
                // With columns totalling 250, a table 200 wide gets the bar and one 300 wide hides
                // it. At exactly 250 neither branch runs, and the current setting stays.
                if ((RadioMembersTable.HorizontalScrollBarVisibility != ScrollBarVisibility.Visible) &&
                    (RadioMembersTable.ActualWidth < totalWidthOfVisibleColumns))
                {
                    RadioMembersTable.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
                else if ((RadioMembersTable.HorizontalScrollBarVisibility != ScrollBarVisibility.Hidden) &&
                    (RadioMembersTable.ActualWidth > totalWidthOfVisibleColumns))
                {
                    RadioMembersTable.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                }
            }
        }
    }
}
