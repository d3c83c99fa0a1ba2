using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    /// <summary>
    /// Interaction logic for OfficeGroupTypeSelectorView.xaml
    /// </summary>
    [Export]
    public partial class OfficeGroupTypeSelectorView : UserControl , IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeGroupTypeSelectorView"/> class.
        /// </summary>
        public OfficeGroupTypeSelectorView()
        {
            // Builds the XAML tree; any MEF imports are satisfied only after this constructor
            // returns.
            InitializeComponent();
        }
    }
}
