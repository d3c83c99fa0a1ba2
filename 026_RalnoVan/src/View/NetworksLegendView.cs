/*
 * Legend view that takes its view model from the Ninject kernel and recolors itself from a
 * ColorScheme dependency property. Setting that property runs a static change callback. For a
 * NetworksLegendView, the callback writes the scheme's brushes into the control background and
 * into named entries of its resource dictionary.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Ninject;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.ViewModel;

namespace RalnoVan.View
{
	/// <summary>
	/// Interaction logic for NetworksLegendView.xaml
	/// </summary>
	public partial class NetworksLegendView : UserControl
	{

		/// <summary>
		/// The default is null, and the callback fires only when the value changes, not for the
		/// initial default.
		/// </summary>
		public static readonly DependencyProperty ColorSchemeProperty = DependencyProperty.Register(nameof(ColorScheme), typeof(AbstractColorScheme), typeof(NetworksLegendView), new PropertyMetadata(null, OnColorSchemeChanged));

		public NetworksLegendViewModel ItsViewModel
		{
			set
			{
				DataContext = value;
			}
		}

		public AbstractColorScheme ColorScheme
		{
			get
			{
                return (AbstractColorScheme)GetValue(ColorSchemeProperty);
			}
			set
			{
				SetValue(ColorSchemeProperty, value);
			}
		}

		public NetworksLegendView()
		{
			InitializeComponent();
            ItsViewModel = DependencyInjection.Instance.ItsKernel.Get<NetworksLegendViewModel>(Array.Empty<Ninject.Parameters.IParameter>());
		}

		private static void OnColorSchemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is NetworksLegendView networksLegendView)
			{
                networksLegendView.ApplyColorScheme();
			}
		}


		private void ApplyColorScheme()
		{
			base.Background = ColorScheme.ItsBackgroundBrush;
			// Replacing entries in the resource dictionary updates DynamicResource references to
			// these keys while the control is shown.
			base.Resources["LegendBackground"] = ColorScheme.ItsBackgroundBrush;
			base.Resources["LegendRowForeground"] = ColorScheme.ItsForegroundBrush;
            base.Resources["SelectedRowBackgroundColor"] = ColorScheme.ItsSelectedItemBackgroundBrush;
            base.Resources["LegendColorPickerBackground"] = ColorScheme.ItsDetailTraceBrush;
			// The color picker highlight reuses the background brush, the same brush as the legend
			// background.
			base.Resources["LegendColorPickerHighlightBrush"] = ColorScheme.ItsBackgroundBrush;
		}

	}
}
