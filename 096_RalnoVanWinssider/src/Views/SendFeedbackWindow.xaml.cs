/*
 * Window subclass whose only field here is a private boolean, _wasShown.
 */
using RalnoVan.Winssider.ViewModels;
using System.Windows;

namespace RalnoVan.Winssider.Views
{
	public partial class SendFeedbackWindow : Window
	{
		#region Fields

		private bool _wasShown;

		#endregion Fields
	}
}
