/*
 * Turns a bound send-report status into a Visibility: the element shows only when the bound value
 * and the converter parameter both parse, ignoring case, to the same SendReportStatusEnum member,
 * and is hidden in every other case. Conversion runs one way only.
 */
using System;
using System.Windows.Data;
using RalnoVan.Technician.Windows.Enums;
using System.Windows;

namespace RalnoVan.Technician.Windows.Views
{
    public class SendReportStatusToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If there's no parameter, show nothing
            if (parameter == null)
            {
                // Hidden rather than Collapsed keeps the element's layout space, so surrounding
                // controls do not shift as the status changes.
                return Visibility.Hidden;
            }

            // Figure out what the current value is and the enum that that coresponds to
            SendReportStatusEnum evalStatus;
            // Enum.TryParse also accepts numeric strings, so a parameter such as "1" matches the
            // member whose value is 1.
            bool isEvalStatusParsed = System.Enum.TryParse(parameter.ToString(), true, out evalStatus);
            SendReportStatusEnum valueStatus;
            if (!isEvalStatusParsed || !System.Enum.TryParse(value.ToString(), true, out valueStatus))
            {
                return Visibility.Hidden;
            }

            // Determine visibility state based off enums
            Visibility response = Visibility.Hidden;
            if (evalStatus == valueStatus)
            {
                response = Visibility.Visible;
            }
            return response;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A status cannot be rebuilt from a Visibility, so bindings using this converter must
            // be one-way.
            throw new NotSupportedException();
        }
    }
}
