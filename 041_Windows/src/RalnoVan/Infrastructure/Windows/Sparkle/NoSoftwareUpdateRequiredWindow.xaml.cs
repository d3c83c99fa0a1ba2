/*
 * Backs a window saying no software update is needed. The message and title setters keep their
 * values in fields and copy them onto the window's controls only while _isLoaded is true.
 */
using System.Media;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.Infrastructure.Windows.Sparkle
{
	/// <summary>
	/// Interaction logic for NoSoftwareUpdateRequiredWindow.xaml
	/// </summary>
	public partial class NoSoftwareUpdateRequiredWindow : Window
	{
		#region Instance Attributes
		/// <summary>
		/// Decides whether the setters touch the controls; while it is false, values wait in the
		/// backing fields.
		/// </summary>
		private bool _isLoaded;
		private string _noUpdateAvailableMessage;
		private string _noUpdateAvailableTitle;
		#endregion // Instance Attributes

		#region Instance Properties
		public string OkText { set => OkButton.Content = value; }
		public string NoUpdateAvailableMessage
		{
			get => _noUpdateAvailableMessage;
			set
			{
				_noUpdateAvailableMessage = value;
				if (_isLoaded)
				{
					Title = value;
					displayTextBlock.Text = value;
				}
			}
		}
		public string NoUpdateAvailableTitle
		{
			get => _noUpdateAvailableTitle;
			set
			{
				_noUpdateAvailableTitle = value;
				if (_isLoaded)
				{
					Title = value;
				}
			}
		}
		#endregion // Instance Properties
	}
}
