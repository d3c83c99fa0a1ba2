using RalnoVan.Inssider.Office.ViewModels;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    /// <summary>
    /// Interaction logic for OfficeGroupDetailsLinkSpeedView.xaml
    /// </summary>
    [Export]
    public partial class OfficeGroupDetailsLinkSpeedView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeGroupDetailsLinkSpeedView"/> class.
        /// </summary>
        public OfficeGroupDetailsLinkSpeedView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF assigns this field after construction; the null initializer only keeps the compiler
        /// from warning that it is never assigned.
        /// </summary>
        [Import]
        private OfficeGroupDetailsLinkSpeedViewModel officeGroupDetailsLinkSpeedViewModel = null;
    }
}
