/*
 * Exported to MEF under its own type for container composition.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;


namespace RalnoVan.NetworksPresenter.Windows.Views {
	/// <summary>
	/// Interaction logic for AssessmentPageEventsView.xaml
	/// </summary>
	[Export]
	public partial class AssessmentPageEventsView : UserControl {
		public AssessmentPageEventsView() {
			// Loads the markup-defined content before the control is used.
			this.InitializeComponent();
		}
	}
}
