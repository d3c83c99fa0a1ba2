namespace RalnoVan.Monolith.Windows.Views {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// MemoryView
    /// </summary>
    [global::System.ComponentModel.Composition.ExportAttribute()]
    public partial class MemoryView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        private bool _contentLoaded;

        [global::System.ComponentModel.Composition.ImportAttribute()]
        internal RalnoVan.Monolith.Windows.ViewModels.MemoryViewModel ViewModel { 
            set => DataContext = value;
        }
    }
}
