/*
 * Code-behind for an exported control that binds to the composed SnapshotViewModel and passes
 * clicked hyperlinks to Process.Start.
 */
using RalnoVan.Cloud.Windows.ViewModels;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace RalnoVan.Cloud.Windows.Views {
	/// <summary>
	/// Interaction logic for NoRoomAvailableView.xaml
	/// </summary>
	[Export]
	public partial class NoRoomAvailableView : UserControl, IPartImportsSatisfiedNotification {
		[Import]
		SnapshotViewModel ViewModel;

		public NoRoomAvailableView() {
			InitializeComponent();
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
			// Passes the link's absolute URI as the program to start, with SnapshotSidebar as its
			// fixed argument string.
			Process.Start(e.Uri.AbsoluteUri, "SnapshotSidebar");
		}

		public void OnImportsSatisfied() {
			this.DataContext = ViewModel;
		}
	}
}
