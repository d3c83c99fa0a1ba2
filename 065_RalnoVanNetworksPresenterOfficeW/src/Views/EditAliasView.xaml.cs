/*
 * Exported alias-editing view. The constructor loads its XAML first, and MEF then assigns the
 * imported view model as the DataContext.
 */
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    /// <summary>
    /// Interaction logic for EditAliasView.xaml
    /// </summary>
    [Export]
    public partial class EditAliasView
    {
        public EditAliasView()
        {
            InitializeComponent();
        }

        [Import]
        private EditAliasViewModel ViewModel { set { DataContext = value; } }
    }
}
