/*
 * Code-behind for a WPF user control that MEF can compose through its Export attribute.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;


namespace RalnoVan.NetworksPresenter.Windows.Views {
	/// <summary>
	/// Interaction logic for AssessmentPageSsidThresholdsView.xaml
	/// </summary>
	[Export]
	public partial class AssessmentPageSsidThresholdsView : UserControl {
		public AssessmentPageSsidThresholdsView() {
			// Builds the control's content from its XAML.
			this.InitializeComponent();
		}
	}
}
