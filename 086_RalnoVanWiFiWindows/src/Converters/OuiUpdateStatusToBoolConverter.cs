using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.WiFi.Windows.Enums;

namespace RalnoVan.WiFi.Windows.Converters
{
    public class OuiUpdateStatusToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a parameter the result is always false, whatever the status.
            if (parameter == null)
            {
                return false;
            }

            // A parameter that is not "true" or "false" leaves trueWhenDownloading false, so it acts as
            // "false". A null value throws at the next line.
            Boolean.TryParse(parameter.ToString(), out var trueWhenDownloading);
            // An unparsable status leaves the enum at its default value, not an error.
            System.Enum.TryParse<OuiUpdateStatusEnum>(value.ToString(), false, out var updateStatusEnum);
            return trueWhenDownloading
                ? updateStatusEnum == OuiUpdateStatusEnum.Downloading
                : updateStatusEnum != OuiUpdateStatusEnum.Downloading;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
