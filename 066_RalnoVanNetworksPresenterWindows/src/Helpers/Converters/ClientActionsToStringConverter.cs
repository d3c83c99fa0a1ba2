/*
 * Turns a ClientActions flags value into display text for a one-way WPF binding, with one label
 * per line.
 */
using System;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class ClientActionsToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
          object parameter, System.Globalization.CultureInfo culture)
        {
            string converted = string.Empty;

            // A null value or DependencyProperty.UnsetValue, which a binding passes before it
            // resolves, yields an empty string and skips the enum cast.
            if (value != null)
            {
                if (value != System.Windows.DependencyProperty.UnsetValue)
                {
                    // Flags are tested in the fixed order Associated, Roamed, Beamforming Report,
                    // Power Report. A newline is inserted only when text already exists, so
                    // Associated plus PowerMgmtReport gives "Associated\nPower Report" with no
                    // leading or trailing break.
                    ClientActions actions = (ClientActions)value;

                    // Each check masks the whole member, so it matches only when all of that
                    // member's bits are set. Flags outside these four add no text.
                    if ((actions & ClientActions.Associated) == ClientActions.Associated)
                    {
                        converted += "Associated";
                    }
                    if ((actions & ClientActions.Roamed) == ClientActions.Roamed)
                    {
                        if (converted.Length > 0)
                        {
                            converted += "\n";
                        }

                        converted += "Roamed";
                    }
                    if ((actions & ClientActions.BeamforRepMeasurementReport) == ClientActions.BeamforRepMeasurementReport)
                    {
                        if (converted.Length > 0)
                        {
                            converted += "\n";
                        }

                        converted += "Beamforming Report";
                    }
                    if ((actions & ClientActions.PowerMgmtReport) == ClientActions.PowerMgmtReport)
                    {
                        if (converted.Length > 0)
                        {
                            converted += "\n";
                        }

                        converted += "Power Report";
                    }
                }
            }

            return converted;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way, and binding a value back throws.
            throw new NotSupportedException();
        }
    }
}
