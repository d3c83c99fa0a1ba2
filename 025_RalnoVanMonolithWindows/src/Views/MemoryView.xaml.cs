/*
 * Exported to MEF, this user control takes its imported MemoryViewModel as its DataContext.
 */
using RalnoVan.Monolith.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.Monolith.Windows.Views {
    /// <summary>
    /// Interaction logic for MemoryView.xaml
    /// </summary>
    [Export]
    public partial class MemoryView : UserControl {
        #region imports

        /// <summary>
        /// Set by MEF after construction; from then on, bindings resolve against the model.
        /// </summary>
        [Import]
        internal MemoryViewModel ViewModel
        {
            set { this.DataContext = value; }
        }
        #endregion imports
    }
}
