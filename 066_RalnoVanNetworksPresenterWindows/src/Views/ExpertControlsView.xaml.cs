using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class ExpertControlsView : UserControl, IPartImportsSatisfiedNotification
    {



        /// <summary>
        /// MEF sets this field after the constructor has run, so it is still null inside the
        /// constructor and only usable from OnImportsSatisfied on.
        /// </summary>
        [Import]
        ExpertControlsViewModel viewModel;

        public ExpertControlsView()
        {
            InitializeComponent();
        }

        // This function comes from the IPartImportsSatisfiedNotification interface. It is called when the viewmodel and the associated view are created.
        public void OnImportsSatisfied()
        {
            // Binding here, not in the constructor, ensures the DataContext is the imported view
            // model rather than null.
            this.DataContext = viewModel;
        }


    }
}
