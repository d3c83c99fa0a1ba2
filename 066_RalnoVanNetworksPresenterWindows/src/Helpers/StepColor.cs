using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    /// <summary>
    /// The step colouring the utilisation converters share, as the Mac colour factory does it: a
    /// fraction up to each upper bound (inclusive) takes that step's colour, anything above the last
    /// bound the last colour. A Color target gets the colour itself, any other target a brush of it;
    /// a missing value or one that is not a number gives no value.
    /// </summary>
    internal static class StepColor
    {
        public static object Convert(object value, Type targetType, CultureInfo culture, double[] upperBounds, Color[] colors)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            double number;
            try
            {
                number = System.Convert.ToDouble(value, culture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return DependencyProperty.UnsetValue;
            }
            int step = 0;
            while (step < upperBounds.Length && number > upperBounds[step])
            {
                step++;
            }
            Color color = colors[step];
            return targetType == typeof(Color) ? (object)color : new SolidColorBrush(color);
        }
    }
}
