/*
 * A MEF-exported view; the container's VersionViewModel becomes its DataContext, which the XAML
 * binds to.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for VersionView.xaml
    /// </summary>
    [Export]
    public partial class VersionView
    {
        [Import]
        internal VersionViewModel ViewModel
        {
            // There is no getter, so code-behind cannot read the model back.
            set { DataContext = value; }
        }

        public VersionView()
        {
            InitializeComponent();
        }
    }
}
