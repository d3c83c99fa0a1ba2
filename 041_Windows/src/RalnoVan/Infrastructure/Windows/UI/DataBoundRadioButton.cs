/*
 * A radio button that adds two brush dependency properties for templates or styles to bind, and
 * turns off the built-in checking behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RalnoVan.Infrastructure.Windows.UI
{
	public class DataBoundRadioButton : RadioButton
	{
		/// <summary>
		/// Registered without metadata, so both brushes default to null.
		/// </summary>
		public static readonly DependencyProperty CheckedFillBrushProperty = DependencyProperty.Register(StringLookup.Get(21430), typeof(SolidColorBrush), typeof(DataBoundRadioButton));

		public static readonly DependencyProperty CheckedStrokeBrushProperty = DependencyProperty.Register(StringLookup.Get(20918), typeof(SolidColorBrush), typeof(DataBoundRadioButton));

		public SolidColorBrush CheckedFillBrush
		{
			get
			{
				return (SolidColorBrush)GetValue(CheckedFillBrushProperty);
			}
			set
			{
				SetValue(CheckedFillBrushProperty, value);
			}
		}

		public SolidColorBrush CheckedStrokeBrush
		{
			get
			{
				return (SolidColorBrush)GetValue(CheckedStrokeBrushProperty);
			}
			set
			{
				SetValue(CheckedStrokeBrushProperty, value);
			}
		}

		/// <summary>
		/// Left empty, this neither raises Checked nor unchecks the other buttons in the group.
		/// </summary>
		protected override void OnChecked(RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Left empty, so a click never sets IsChecked; only code or a binding changes it.
		/// </summary>
		protected override void OnToggle()
		{
		}
	}
}
