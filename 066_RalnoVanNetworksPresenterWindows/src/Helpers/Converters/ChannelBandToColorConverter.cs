/*
 * Picks the channel-distribution foreground colour for a channel band from StaticColorService and
 * turns it into a media brush. The 2.4, 5 and 6 GHz bands each get their own colour. An unset
 * binding value, or a band value outside those three, yields a new SolidColorBrush with the
 * default colour.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.Infrastructure.Windows.UI;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    using StaticColorService = RalnoVan.NetworksPresenter.Windows.Services.StaticColorService;

    [ValueConversion(typeof(System.Enum), typeof(SolidColorBrush))]
    public class ChannelBandToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset binding value is skipped here because casting it to ChannelBand would
            // throw.
            if (value != DependencyProperty.UnsetValue)
            {
                switch (((ChannelBand)value))
                {
                    case ChannelBand.TWO_GHZ:
                        return StaticColorService.ItsChannelDistributionTwoGhzFgColor.ToMediaBrush();

                    case ChannelBand.FIVE_GHZ:
                        return StaticColorService.ItsChannelDistributionFiveGhzFgColor.ToMediaBrush();

                    case ChannelBand.SIX_GHZ:
                        return StaticColorService.ItsChannelDistributionSixGhzFgColor.ToMediaBrush();
                }                
            }
            // A new brush is created on each call; its default colour is transparent, so an
            // unmatched band draws nothing visible.
            return new SolidColorBrush();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
