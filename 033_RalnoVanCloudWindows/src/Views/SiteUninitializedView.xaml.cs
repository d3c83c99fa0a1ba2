/*
 * Code-behind for an exported control whose XAML binds to the SnapshotViewModel that composition
 * imports. OnImportsSatisfied sets that view model as the DataContext, and hyperlinks open through
 * Process.Start.
 */
using RalnoVan.Cloud.Windows.ViewModels;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace RalnoVan.Cloud.Windows.Views {
	/// <summary>
	/// Interaction logic for SiteUninitializedView.xaml
	/// </summary>
	[Export]
	public partial class SiteUninitializedView : UserControl, IPartImportsSatisfiedNotification {
		public SiteUninitializedView() {
			InitializeComponent();
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
			Process.Start(e.Uri.AbsoluteUri, "SnapshotSidebar");
		}

		[Import]
		private SnapshotViewModel ViewModel;
		/// <summary>
		/// This runs after MEF has set ViewModel, so the DataContext is never assigned before the
		/// import exists.
		/// </summary>
		public void OnImportsSatisfied() {
			this.DataContext = ViewModel;
		}
	}
}
