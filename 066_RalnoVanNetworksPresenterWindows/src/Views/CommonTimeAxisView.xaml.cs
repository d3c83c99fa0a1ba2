/*
 * MEF-exported user control whose imported view model is stored directly as its DataContext, with
 * no separate field.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for CommonTimeAxisView.xaml
    /// </summary>
    [Export]
    public partial class CommonTimeAxisView : UserControl
    {
        [Import]
        private CommonTimeAxisViewModel ItsCommonTimeAxisViewModel
        {
            // Returns null if DataContext was later replaced by an object of another type.
            get { return this.DataContext as CommonTimeAxisViewModel; }
            set { this.DataContext = value; }
        }

        public CommonTimeAxisView() { InitializeComponent(); }
    }
}
