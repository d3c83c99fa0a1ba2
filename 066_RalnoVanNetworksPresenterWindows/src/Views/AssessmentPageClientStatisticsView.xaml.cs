/*
 * Code-behind for a client statistics view, exported through MEF. The constructor binds
 * ClipboardButton to a command that passes ClientStatisticsGraphContainer to
 * GraphContainerClearer.Invoke.
 */
using RalnoVan.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class AssessmentPageClientStatisticsView : UserControl
    {
        public DelegateCommand ItsCopyToClipboardCommand { get; protected set; }

        public AssessmentPageClientStatisticsView()
        {
            InitializeComponent();
            ItsCopyToClipboardCommand = new DelegateCommand(CopyClientStatisticsViewToClipBoard);
            // Set after the command is created, so the button never holds a null command.
            ClipboardButton.Command = ItsCopyToClipboardCommand;
        }


        private void CopyClientStatisticsViewToClipBoard()
        {
            GraphContainerClearer.Invoke(ClientStatisticsGraphContainer);
        }
    }
}
