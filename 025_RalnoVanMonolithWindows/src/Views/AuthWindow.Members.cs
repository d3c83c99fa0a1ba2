using System.ComponentModel.Composition;
using RalnoVan.Monolith.Windows.ViewModels;

namespace RalnoVan.Monolith.Windows.Views {
    public partial class AuthWindow {
        /// <summary>
        /// MEF sets this import after the constructor runs; it is the window's DataContext.
        /// </summary>
        [Import]
        public AuthViewModel ViewModel {
            get { return DataContext as AuthViewModel; }
            set { DataContext = value; }
        }

        public AuthWindow() {
            InitializeComponent();
        }
    }
}
