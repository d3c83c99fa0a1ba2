/*
 * Shows channel airtime using view models that the MEF container supplies through field imports.
 * Once composition finishes, the main view model becomes this control's data context, and each
 * band's view model goes to its matching child airtime view.
 */
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for ChannelAirtimeGraphView.xaml
    /// </summary>
    [Export]
    public partial class ChannelAirtimeGraphView : UserControl, IPartImportsSatisfiedNotification
    {

        [Import]
        ChannelAirtimeGraphViewModel _viewModel;
        [Import]
        TwoGhzChannelAirtimeViewModel _twoGhzViewModel;
        [Import]
        FiveGhzChannelAirtimeViewModel _fiveGhzViewModel;
        [Import]
        SixGhzChannelAirtimeViewModel _sixGhzViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelAirtimeGraphView" /> class.
        /// </summary>
        public ChannelAirtimeGraphView()
        {
            // Creates the named child views that OnImportsSatisfied later assigns to.
            InitializeComponent();
        }

        /// <summary>
        /// MEF calls this after setting the imported fields, so they are filled here but not yet in
        /// the constructor.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _viewModel;
            twoGhzAirtimeView.DataContext = _twoGhzViewModel;
            fiveGhzAirtimeView.DataContext = _fiveGhzViewModel;
            sixGhzAirtimeView.DataContext = _sixGhzViewModel;
        }
    }
}
