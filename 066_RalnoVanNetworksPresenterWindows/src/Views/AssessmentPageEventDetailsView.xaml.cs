/*
 * Code-behind for a WPF user control that MEF exports so a composition container can supply it.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;


namespace RalnoVan.NetworksPresenter.Windows.Views {
	[Export]
	public partial class AssessmentPageEventDetailsView : UserControl {
		public AssessmentPageEventDetailsView() {
			this.InitializeComponent();
		}
	}
}
