/*
 * Shows a table of ESSIDs backed by a MEF-imported view model, with a separate search view model
 * behind the search box. Once the imports are set, the widths of the visible columns are summed
 * into one total. On each resize, that total is compared with the table's actual width to show or
 * hide the vertical scroll bar. Hovering a row asks the view model to highlight that row's ESSID,
 * and leaving any row clears it. A button copies the view model's clipboard text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for AllEssidsView.xaml
    /// </summary>
    [Export]
    public partial class AllEssidsView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        AllEssidsViewModel _ViewModel;

        [Import]
        SearchViewModel _SearchViewModel;

        DataGridRow _HoveredRow;
        IEssidDetails _HoveredEssid;
        /// <summary>
        /// Holds the sum of the visible columns' desired widths. A value of 0 means the sum is not
        /// yet known, so AutosizeColumns tries summing again.
        /// </summary>
        double _ComputedWidth = 0;

        public AllEssidsView()
        {
            InitializeComponent();

            ClipboardButton.Click += delegate
            {
                // Reads DataContext rather than the imported field, so nothing is copied if the
                // context is not an AllEssidsViewModel.
                var viewModel = this.DataContext as AllEssidsViewModel;

                if (viewModel != null)
                {
                    Clipboard.SetText(viewModel.ItsContentsForClipboard);
                }
            };
        }

        public void OnImportsSatisfied()
        {
            // Runs after MEF has filled both imported fields, which is why the data contexts are
            // assigned here and not in the constructor.
            DataContext = _ViewModel;

            SearchBox.DataContext = _SearchViewModel;

            MakeColumnsAutosize();

            AutosizeColumns();
        }

        /// <summary>
        /// Adds the widths of the visible columns of the DataGrid to the computed width
        /// </summary>
        private void MakeColumnsAutosize()
        {
            foreach (DataGridColumn dc in EssidTable.Columns)
            {
                if (dc.Visibility == Visibility.Visible)
                {
                    _ComputedWidth += dc.Width.DesiredValue;
                }
            }
        }
   
        void EssidTable_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AutosizeColumns();
        }

        /// <summary>
        /// Method called when the size of the DataGrid is changed that shows or hides the vertical scroll bar
        /// depending on the computed width of the columns
        /// </summary>
        private void AutosizeColumns()
        {
            if (_ComputedWidth == 0)
            {
                MakeColumnsAutosize();
            }

            // Example: visible columns of 100 and 150 give 250. At an actual width of 200 the bar
            // becomes Visible, at 300 it becomes Hidden, and at exactly 250 neither branch runs.
            if (_ComputedWidth > 0)
            {
                //Scroll bar is toggled on
                if ((EssidTable.VerticalScrollBarVisibility != ScrollBarVisibility.Visible)
                    && (EssidTable.ActualWidth < _ComputedWidth))
                {
                    EssidTable.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                    // Returning skips the hide check, which could not match anyway because the
                    // width is below the total.
                    return;
                }

                //Scroll bar shown and currently don't need it
                if ((EssidTable.VerticalScrollBarVisibility != ScrollBarVisibility.Hidden)
                    && (EssidTable.ActualWidth > _ComputedWidth))
                {
                    EssidTable.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                }
            }
        }

        void EssidTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Handlers are attached to each row as it loads, so hover is tracked per row rather
            // than on the whole grid.
            e.Row.MouseEnter += EssidsTable_MouseEnter;
            e.Row.MouseLeave += EssidsTable_MouseExit;
        }

        void EssidsTable_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!(sender is DataGridRow))
            {
                return;
            }
            _HoveredRow = (DataGridRow)sender;
            // Rows whose data item is not an IEssidDetails leave the highlight unchanged.
            _HoveredEssid = _HoveredRow.DataContext as IEssidDetails;
            if (_HoveredEssid != null)
            {
                if(_ViewModel == null)
                {
                    return;
                }
                _ViewModel.HighlightEssid(_HoveredEssid);
            }
        }

        void EssidsTable_MouseExit(object sender, MouseEventArgs e)
        {
            if (_ViewModel == null)
            {
                return;
            }
            // Clears whatever is highlighted, regardless of which row was left.
            _ViewModel.ClearEssidHighlight();
        }
    }
}
