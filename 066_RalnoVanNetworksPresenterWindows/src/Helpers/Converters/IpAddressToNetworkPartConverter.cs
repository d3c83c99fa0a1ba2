using System;
using System.Windows;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class IpAddressToNetworkPartConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value != DependencyProperty.UnsetValue)
                {
                    string ipAddress = (string)value;

                    if(!String.IsNullOrEmpty(ipAddress))
                    {
                        var lastDotIndex = ipAddress.LastIndexOf('.');

                        // Substring(0, index) leaves the dot out. Joining this result with the
                        // host part's output therefore gives back the full address.
                        if (lastDotIndex != -1)
                            return ipAddress.Substring(0, lastDotIndex);
                    }
                }
            }
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
