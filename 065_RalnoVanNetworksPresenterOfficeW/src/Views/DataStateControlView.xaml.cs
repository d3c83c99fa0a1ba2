using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views {
    using System.ComponentModel.Composition;
    using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;

    /// <summary>
    /// Interaction logic for DataStateControlView.xaml
    /// </summary>
    [Export]
    public partial class DataStateControlView : UserControl, IPartImportsSatisfiedNotification
    {
        public DataStateControlView()
        {
            InitializeComponent();
        }

        /// <summary> view model </summary>
        [Import]
        private DataStateControlViewModel _itsViewModel;

        /// <summary> if this object has satisfied its imports </summary>
        private bool _itsIsImportsSatisfied;

        /// <summary>
        /// The imported view model becomes the view's data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _itsViewModel;
            _itsIsImportsSatisfied = true;
        }
    }
}
