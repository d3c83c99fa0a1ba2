using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RalnoVan.Infrastructure.Windows.UI
{
	/// <summary>
	/// Turns Visible into Collapsed and any other visibility into Visible (used by WatermarkAdorner).
	/// </summary>
	public sealed class VisibilityToInverseVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is Visibility && (Visibility)value == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Convert(value, targetType, parameter, culture);
		}
	}
}
