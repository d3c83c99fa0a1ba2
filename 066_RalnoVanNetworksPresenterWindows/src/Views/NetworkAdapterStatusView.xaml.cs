using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for NetworkAdapterStatusView.xaml
    /// </summary>
    [Export]
    public partial class NetworkAdapterStatusView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        ViewModels.NetworkAdapterStatusViewModel vm;


        public NetworkAdapterStatusView()
        {
            InitializeComponent();
        }

        private void AdapterStatusList_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Assumes MEF composition has run; a view created with new leaves vm null and this
            // throws.
            vm.ShowSubscriptionWarning();
        }

        /// <summary>
        /// Now that we have a view model, we can use it.
        /// </summary>
        public void OnImportsSatisfied()
        {
            // DataContext is set only here, once MEF has filled vm, so bindings never see a null
            // context; setting it in the constructor would bind to null.
            this.DataContext = vm;
        }
    }
}
