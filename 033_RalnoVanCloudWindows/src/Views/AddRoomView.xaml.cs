/*
 * Code-behind for an exported add-room control that lets the Enter key press AddRoomButton while
 * it is enabled, by calling the Invoke pattern of the button's automation peer as a click would.
 */
using System.ComponentModel.Composition;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;

namespace RalnoVan.Cloud.Windows.Views {
	/// <summary>
	/// Interaction logic for AddRoomView.xaml
	/// </summary>
	[Export]
	public partial class AddRoomView : UserControl {
		public AddRoomView() {
			InitializeComponent();
		}

		private void AddRoomButton_KeyDown(object sender, KeyEventArgs e) {
			if (AddRoomButton.IsEnabled && e.Key == Key.Return) {
				// If the peer offers no Invoke pattern, the key press does nothing.
				if (AddRoomButton.GetAutomationPeer().GetPattern(PatternInterface.Invoke) is IInvokeProvider invokeObj) {
					invokeObj.Invoke();
				}
			}
		}
	}
}
