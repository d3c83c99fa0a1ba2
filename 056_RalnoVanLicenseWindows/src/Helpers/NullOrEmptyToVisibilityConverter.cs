using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RalnoVan.Constants.Windows;

namespace RalnoVan.License.Windows.Helpers
{
    //Set value of FrameworkElement (attached to string) Visibility depending on if string is empty,
    //if inverted was called in XAML, the logic of this Convert and ConvertBack methods will be reversed 
    //(ie: Visibility = collapsed when not empty and vice-versa)
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class NullOrEmptyToVisibilityConverter : IValueConverter
    {
        // Converts a string to a Visibility
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any exception lands in the catch and gives Collapsed. A non-null parameter that is
            // not a string makes the 'as' cast yield null, so Equals throws here.
            try
            {
                string aValue = value as string;

                // The Inverted constant is matched ignoring case; any other parameter keeps the
                // normal mapping.
                if (parameter != null && (parameter as string).Equals(StringConstants.Inverted, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Inverted: null or "" shows the element, and any text hides it.
                    // Whitespace-only counts as text.
                    return (aValue == null || string.IsNullOrEmpty(aValue)) ? Visibility.Visible : Visibility.Collapsed;
                }

                // Null, "" or a non-string value collapses the element, while " " stays visible.
                return (aValue == null || string.IsNullOrEmpty(aValue)) ? Visibility.Collapsed : Visibility.Visible;
            }
            catch
            {
                //this probably shouldn't fail, but just in case.
                return Visibility.Collapsed;
            }
        }

        // Converts a Visibility back to a string
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Unboxing throws for anything that is not a Visibility, and the catch then
                // returns Empty.
                Visibility aValue = (Visibility)value;

                if (parameter != null && (parameter as string).Equals(StringConstants.Inverted, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Only Collapsed maps back to Text here, so Hidden gives Empty in both
                    // branches.
                    return (aValue == Visibility.Collapsed) ? StringConstants.Text : StringConstants.Empty;
                }

                return (aValue == Visibility.Visible) ? StringConstants.Text : StringConstants.Empty;
            }
            catch
            {
                //this probably shouldn't fail, but just in case.
                return StringConstants.Empty;
            }
        }
    }
}
