using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.Inssider.Cloud.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.Inssider.Cloud.Windows.Views
{
    /// <summary>
    /// Interaction logic for SelectRoomView.xaml
    /// </summary>
    [Export]
    public partial class SelectRoomView : UserControl, IPartImportsSatisfiedNotification
    {
#pragma warning disable CS0649
        /// <summary>
        /// Shared with NoRoomAvailableView through MEF's default shared creation policy, so both
        /// views reflect the same selection and flags.
        /// </summary>
        [Import] SnapshotViewModel ItsSnapshotViewModel; // will be assigned by MEF and used in XAML.
#pragma warning restore CS0649

        public SelectRoomView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext can only be set once MEF has filled the import; setting it in the
        /// constructor would bind to null.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = ItsSnapshotViewModel;
        }
    }
}
