using System.Windows.Controls;
using System.Windows.Input;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for ChannelsSelectionView.xaml
    /// </summary>
    [System.ComponentModel.Composition.Export]
    public partial class ChannelsSelectionView : UserControl
    {
        /// <summary>
        /// Null until MEF supplies the import, so handlers rely on composition having run first.
        /// </summary>
        ViewModels.ChannelsSelectionViewModel viewModel;

        /// <summary>
        /// Hooks the control into the MEF framework so dependency-injection works properly.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        public ViewModels.ChannelsSelectionViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;

                // Now that we've imported and set the viewmodel,
                // set the datacontext for the control
                this.DataContext = value;
            }
        }

        public ChannelsSelectionView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// This acts on mouse press rather than release, since a TextBlock raises no Click event.
        /// </summary>
        private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing this flag is the only way this view closes the panel; the view model owns
            // its visibility.
            ViewModel.ItsShowChannelsSelectionViewFlag = false;
        }
    }
}
