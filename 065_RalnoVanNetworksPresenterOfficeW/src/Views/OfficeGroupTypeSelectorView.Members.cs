using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class OfficeGroupTypeSelectorView
    {
        /// <summary>
        /// The Office group type selector's view model (066 GroupTypeSelectorViewModel under the Office name).
        /// </summary>
        [Import]
        private OfficeGroupTypeSelectorViewModel _itsViewModel;

        /// <summary>
        /// Once its imports are in, the view binds to its view model.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _itsViewModel;
        }
    }
}
