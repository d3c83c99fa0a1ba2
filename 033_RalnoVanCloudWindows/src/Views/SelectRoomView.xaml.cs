/*
 * Code-behind for an exported room-selection control. Once composition fills the ViewModel import,
 * OnImportsSatisfied assigns it as the DataContext. Hyperlink clicks go to Process.Start with the
 * SnapshotSidebar argument.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Navigation;
using RalnoVan.Cloud.Windows.ViewModels;

namespace RalnoVan.Cloud.Windows.Views {
	/// <summary>
	/// Interaction logic for SelectRoomView.xaml
	/// </summary>
	[Export]
	public partial class SelectRoomView : UserControl, IPartImportsSatisfiedNotification {
		public SelectRoomView() {
			InitializeComponent();
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
			Process.Start(e.Uri.AbsoluteUri, "SnapshotSidebar");
		}

		[Import]
		SnapshotViewModel ViewModel;
		public void OnImportsSatisfied() {
			this.DataContext = ViewModel;
		}
	}
}
