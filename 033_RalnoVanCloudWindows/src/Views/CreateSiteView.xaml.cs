/*
 * Code-behind for an exported site-creation control. Once composition fills the SnapshotViewModel
 * import, OnImportsSatisfied makes it the DataContext for the XAML bindings. Hyperlinks open
 * through Process.Start, and Enter in the site name box presses CreateSiteButton through UI
 * Automation.
 */
using RalnoVan.Cloud.Windows.ViewModels;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace RalnoVan.Cloud.Windows.Views {
	/// <summary>
	/// Interaction logic for CreateSiteView.xaml
	/// </summary>
	[Export]
	public partial class CreateSiteView : UserControl, IPartImportsSatisfiedNotification {
		public CreateSiteView() {
			InitializeComponent();
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
			Process.Start(e.Uri.AbsoluteUri, "SnapshotSidebar");
		}

		[Import]
		SnapshotViewModel ViewModel;
		/// <summary>
		/// MEF calls this only after the imports are set, so the bindings receive a filled
		/// ViewModel.
		/// </summary>
		public void OnImportsSatisfied() {
			this.DataContext = ViewModel;
		}

		private void SiteName_KeyDown(object sender, KeyEventArgs e) {
			if (CreateSiteButton.IsEnabled && e.Key == Key.Return) {
				if (CreateSiteButton.GetAutomationPeer().GetPattern(PatternInterface.Invoke) is IInvokeProvider invokeObj) {
					invokeObj.Invoke();
				}
			}
		}
	}
}
