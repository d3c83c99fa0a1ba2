/*
 * User control for paging through items. It declares static dependency property fields for the
 * current position, the count, and the next and previous commands, alongside CLR properties of the
 * same names and two command fields.
 */
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.Helpers;
using System.Windows.Input;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class PaginationControl : UserControl
    {
        private static readonly DependencyProperty currentPositionProperty;
        private static readonly DependencyProperty countProperty;
        private static readonly DependencyProperty moveNextCommand;
        private static readonly DependencyProperty movePreviousCommand;
        private ICommand itsMoveNext;
        private ICommand itsMovePrevious;

        public int CurrentPosition { get; set; }
        public int Count { get; set; }
        public ICommand MoveNextCommand { get; set; }
        public ICommand MovePreviousCommand { get; set; }
    }
}
