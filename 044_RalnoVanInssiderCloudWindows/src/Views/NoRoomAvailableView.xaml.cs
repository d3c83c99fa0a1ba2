/*
 * Code-behind for a user control whose data context is the SnapshotViewModel that MEF injects.
 */
using RalnoVan.Inssider.Cloud.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;

namespace RalnoVan.Inssider.Cloud.Windows.Views
{
    /// <summary>
    /// Interaction logic for NoRoomAvailableView.xaml
    /// </summary>
    [Export]
    public partial class NoRoomAvailableView : UserControl, IPartImportsSatisfiedNotification
    {
        #pragma warning disable CS0649
        /// <summary>
        /// MEF assigns this field through reflection, so CS0649 is suppressed around it, and it is
        /// still null inside the constructor.
        /// </summary>
        [Import] SnapshotViewModel ItsSnapshotViewModel; // Will be assigned by MEF and used in XAML.
        #pragma warning restore CS0649

        public NoRoomAvailableView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            // Set here rather than in the constructor because MEF calls OnImportsSatisfied only
            // after filling the import.
            DataContext = ItsSnapshotViewModel;
        }
    }
}
