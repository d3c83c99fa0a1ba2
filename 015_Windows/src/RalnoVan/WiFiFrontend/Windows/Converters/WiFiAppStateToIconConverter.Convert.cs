using System;
using System.Globalization;
using RalnoVan.WiFiFrontend.Enums;

namespace RalnoVan.WiFiFrontend.Windows.Converters
{
    public partial class WiFiAppStateToIconConverter
    {
        /// <summary>
        /// An adapter search error shows the error icon; no adapter, a registration or a subscription adapter awaited
        /// show the stopped icon; every other state (data shown, awaited, filtered, recording, synching) scans.
        /// Anything that is no Wi-Fi app state shows nothing.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is WiFiAppStateType))
                return null;

            switch ((WiFiAppStateType)value)
            {
                case WiFiAppStateType.AdapterSearchError:
                    return Error;
                case WiFiAppStateType.NoAdapters:
                case WiFiAppStateType.AwaitingRegistration:
                case WiFiAppStateType.SubscriptionWiFiAdapterWaiting:
                    return Stopped;
                default:
                    return Scanning;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
