/*
 * Code-behind for an exported site-selection control bound to the composed SnapshotViewModel. It
 * opens hyperlinks through Process.Start and lets CloseDropDownButton close the _mainComboBox
 * drop-down.
 */
using RalnoVan.Cloud.Windows.ViewModels;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace RalnoVan.Cloud.Windows.Views {
	/// <summary>
	/// Interaction logic for SelectSiteView.xaml
	/// </summary>
	[Export]
	public partial class SelectSiteView : UserControl, IPartImportsSatisfiedNotification {
		public SelectSiteView() {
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

		/// <summary>
		/// This only collapses the list; the combo box keeps its current selection.
		/// </summary>
		private void CloseDropDownButton_OnClick(object sender, RoutedEventArgs e) {
			_mainComboBox.IsDropDownOpen = false;
		}
	}
}
