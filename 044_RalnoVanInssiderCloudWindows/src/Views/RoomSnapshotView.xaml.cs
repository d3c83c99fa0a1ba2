/*
 * Code-behind for a user control exported to MEF under its own type; it only loads its XAML.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.Inssider.Cloud.Windows.Views
{
    /// <summary>
    /// Interaction logic for RoomSnapshotView.xaml
    /// </summary>
    [Export]
    public partial class RoomSnapshotView : UserControl
    {
        public RoomSnapshotView()
        {
            InitializeComponent();
        }
    }
}
