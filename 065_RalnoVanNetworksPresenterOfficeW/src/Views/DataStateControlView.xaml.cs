using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views {
    using System.ComponentModel.Composition;
    using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;

    /// <summary>
    /// Interaction logic for DataStateControlView.xaml
    /// </summary>
    [Export]
    public partial class DataStateControlView : UserControl
    {
        /// <summary> view model </summary>
        [Import]
        private DataStateControlViewModel _itsViewModel;

        /// <summary> if this object has satisfied its imports </summary>
        private bool _itsIsImportsSatisfied;
    }
}
