#pragma warning disable 1591

namespace RalnoVan.Monolith.Windows.Views {
    
    
    /// <summary>
    /// AppStateView
    /// </summary>
    [global::System.ComponentModel.Composition.ExportAttribute()]
    public partial class AppStateView : System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector, global::System.Windows.Markup.IStyleConnector {
        
        internal System.Windows.Controls.ItemsControl RecentFiles;

        private bool _contentLoaded;

        [global::System.ComponentModel.Composition.ImportAttribute()]
        public RalnoVan.Monolith.Windows.ViewModels.AppStateViewModel ItsViewModel { 
            get => DataContext as RalnoVan.Monolith.Windows.ViewModels.AppStateViewModel;
            set => DataContext = value;
        }
    }
}

#pragma warning restore 1591
