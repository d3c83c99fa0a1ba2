/*
 * Turns a DeviceCategories value into a readable label for WPF bindings. Most labels are the enum
 * name with spaces added, and Iot is written as IoT. Unlike the icon converter, the mapping sits
 * directly in Convert rather than in a reusable static method. Binding is one-way, because
 * ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class DeviceCategoryToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // DependencyProperty.UnsetValue can arrive while a binding has no value yet.
                // Skipping it keeps the next line from trying to unbox it.
                if (value != DependencyProperty.UnsetValue)
                {
                    DeviceCategories loDeviceCategory = (DeviceCategories)value;
                    switch (loDeviceCategory)
                    {
                        case DeviceCategories.Computer:
                            return "Computer";
                        case DeviceCategories.Phone:
                            return "Phone";
                        case DeviceCategories.Printer:
                            return "Printer";
                        case DeviceCategories.MediaStreaming:
                            return "Media Streaming";
                        case DeviceCategories.Iot:
                            return "IoT";
                        case DeviceCategories.NetworkStorage:
                            return "Network Storage";
                        case DeviceCategories.NetworkInfrastructure:
                            return "Network Infrastructure";
                        case DeviceCategories.Security:
                            return "Security";
                        case DeviceCategories.BroadcastClient:
                            return "Broadcast Client";
                        case DeviceCategories.GenericDevice:
                            return "Generic Device";
                    }
                }
            }
            // Null, the unset marker and any value not covered by the ten cases all show as an
            // empty label, so the bound text is blank rather than an error.
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
