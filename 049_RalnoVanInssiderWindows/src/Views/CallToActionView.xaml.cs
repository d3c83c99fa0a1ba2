/*
 * MEF-exported view. Its imported view model becomes the DataContext the XAML binds to.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.Interfaces;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for CallToActionView.xaml
    /// </summary>
    [Export]
    public partial class CallToActionView : UserControl
    {
        /// <summary>
        /// Write-only: MEF sets the property, and the value is stored only as the DataContext.
        /// </summary>
        [Import]
        public ICallToActionViewModel ViewModel { set { DataContext = value; } }
    }
}
