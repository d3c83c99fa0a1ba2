using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.Inssider.Windows.Enums;
using RalnoVan.WiFiScanner.Windows.Enums;

namespace RalnoVan.Inssider.Windows.Converters
{
    [ValueConversion(typeof(OuiUpdateStatusEnum), typeof(bool))]
    public class OuiUpdateStatusToBoolConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Without a parameter, the bound control is always disabled.
            if (parameter == null)
                return false;

            bool returnInvert;
            // A parameter that does not parse as a boolean counts as false.
            bool.TryParse(parameter.ToString(), out returnInvert);

            OuiUpdateStatusEnum val;
            // Case-insensitive. An unparsable value leaves val at the enum default.
            System.Enum.TryParse(value.ToString(), true, out val);

            if (returnInvert)
                return val == OuiUpdateStatusEnum.Updating; //Used for closing buttons on dialog so user cant close in middle of update
            else
                return val != OuiUpdateStatusEnum.Updating; //Used for Update Button to disable when the process is running
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
