using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.Cloud.Windows.Views {
	/// <summary>
	/// Interaction logic for RoomSnapshotView.xaml
	/// </summary>
	[Export]
	public partial class RoomSnapshotView : UserControl {
		/// <summary>
		/// No view model is imported here, so bindings rely on a DataContext inherited from the
		/// parent.
		/// </summary>
		public RoomSnapshotView() {
			InitializeComponent();
		}
	}
}
