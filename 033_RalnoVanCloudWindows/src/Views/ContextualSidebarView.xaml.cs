/*
 * A composition-exported sidebar control that binds to the same imported SnapshotViewModel type as
 * the capture view. It sets that view model as DataContext only after its imports are filled.
 */
using RalnoVan.Cloud.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RalnoVan.Cloud.Windows.Views
{
    /// <summary>
    /// Interaction logic for ContextualSidebarView.xaml
    /// </summary>
    [Export]
    public partial class ContextualSidebarView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private SnapshotViewModel snapshotViewModel;
        public ContextualSidebarView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Bindings have no DataContext until this runs, because the constructor only builds the
        /// visual tree.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = snapshotViewModel;
            
        }
    }
}
