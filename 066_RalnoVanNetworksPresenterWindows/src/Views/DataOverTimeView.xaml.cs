/*
 * Passes the control's size to the imported DataOverTimeViewModel, which becomes the DataContext.
 * Setting ControlSize stores the size and runs the view model's redrawing size command.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.WiFi.Extensions;
using Microsoft.Win32;
using Size = System.Windows.Size;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	/// <summary>
	/// Interaction logic for DataOverTimeView.xaml
	/// </summary>
	[Export]
	public partial class DataOverTimeView
	{
		public static readonly DependencyProperty ControlSizeProperty =
				DependencyProperty.Register(
					"ControlSize",
					typeof(Size),
					typeof(DataOverTimeView),
					new PropertyMetadata(ControlSizePropertyChangedCallback)
				);

		[Import]
		public DataOverTimeViewModel ItsViewModel
		{
			set
			{
				DataContext = value;
			}
		}

		/// <summary>
		/// Bindings, styles and animations write through SetValue and skip this setter, so on those
		/// paths only the registered change callback runs.
		/// </summary>
		public Size ControlSize
		{
			get { return (Size)GetValue(ControlSizeProperty); }
			set
			{
				SetValue(ControlSizeProperty, value);
				// Until MEF sets the view model, a size is stored but not passed on.
				if (DataContext != null)
				{
					((DataOverTimeViewModel)DataContext).ItsSizeChangedCommand.Execute(value);
				}
			}
		}
	}
}
