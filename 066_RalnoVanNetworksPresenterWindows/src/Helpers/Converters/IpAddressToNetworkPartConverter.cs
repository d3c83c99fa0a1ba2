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
                    string loSsid = (string)value;

                    if(!String.IsNullOrEmpty(loSsid))
                    {
                        var loOptIndex = loSsid.LastIndexOf('.');

                        if (loOptIndex != -1)
                            return loSsid.Substring(0, loOptIndex);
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
