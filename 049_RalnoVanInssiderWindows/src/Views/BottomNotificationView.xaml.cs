/*
 * A MEF-exported view whose injected view model is assigned to DataContext, so the XAML bindings
 * resolve against it.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Windows.Interfaces;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for BottomNotificationView.xaml
    /// </summary>
    [Export]
    public partial class BottomNotificationView
    {
        [Import]
        public IBottomNotificationViewModel ViewModel
        {
            // Write-only setter: no field keeps the model, so only DataContext holds it.
            set { DataContext = value; }
        }

        public BottomNotificationView()
        {
            InitializeComponent();
        }
    }
}
