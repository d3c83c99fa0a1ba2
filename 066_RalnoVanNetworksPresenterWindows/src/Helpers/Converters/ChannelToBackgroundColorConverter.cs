/*
 * Picks a background brush for a Wi-Fi channel number so that channels are shaded by group.
 * Convert parses the bound value as an integer and returns one of four brushes held in settable
 * properties. Numbers outside every list get a brush built from a shared non-standard colour, and
 * a value that can't be read as a number gets a transparent brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public class ChannelToBackgroundColorConverter : IValueConverter
    {
        /// <summary>
        /// Used for channels 2–5, 7–10, 12–14 and 165; if never assigned, these channels convert to
        /// null.
        /// </summary>
        private SolidColorBrush _itsNonStandard24Brush;
        public SolidColorBrush ItsNonStandard24Brush
        {
            get { return _itsNonStandard24Brush; }
            set { _itsNonStandard24Brush = value; }
        }

        /// <summary>
        /// Used only for channels 1, 6 and 11.
        /// </summary>
        private SolidColorBrush _itsStandard24Brush;
        public SolidColorBrush ItsStandard24Brush
        {
            get { return _itsStandard24Brush; }
            set { _itsStandard24Brush = value; }
        }

        /// <summary>
        /// Used for 36–48 and 100–112 in steps of four, and for 132–144 likewise.
        /// </summary>
        private SolidColorBrush _itsDefaultAcBrush;
        public SolidColorBrush ItsDefaultAcBrush
        {
            get { return _itsDefaultAcBrush; }
            set { _itsDefaultAcBrush = value; }
        }

        /// <summary>
        /// Used for 52–64 and 116–128 in steps of four, and for 149–161 likewise.
        /// </summary>
        private SolidColorBrush _itsAlternateAcBrush;
        public SolidColorBrush ItsAlternateAcBrush
        {
            get { return _itsAlternateAcBrush; }
            set { _itsAlternateAcBrush = value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int channel;
            // Result for null, unset or non-numeric input; a new transparent brush is made on each
            // call.
            SolidColorBrush convertedColor = new SolidColorBrush(Colors.Transparent);

            // Parsing ToString accepts a boxed int and a numeric string alike, e.g. 6 and "6" both
            // return ItsStandard24Brush.
            if (value != null && value != DependencyProperty.UnsetValue && int.TryParse(value.ToString(), out channel))
            {
                switch (channel)
                {
                    case 1:
                    case 6:
                    case 11:
                        return ItsStandard24Brush;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 14:
                        return ItsNonStandard24Brush;
                    case 36:
                    case 40:
                    case 44:
                    case 48:
                    case 100:
                    case 104:
                    case 108:
                    case 112:
                    case 132:
                    case 136:
                    case 140:
                    case 144:
                        return ItsDefaultAcBrush;
                    case 52:
                    case 56:
                    case 60:
                    case 64:
                    case 116:
                    case 120:
                    case 124:
                    case 128:
                    case 149:
                    case 153:
                    case 157:
                    case 161:
                        return ItsAlternateAcBrush;
                    case 165:
                        return ItsNonStandard24Brush;
                    default:
                        // Numbers in no list, such as 0 or 15, get a fresh brush from
                        // BackgroundVisualizations.ItsNonStandardChannelColor.
                        convertedColor = new SolidColorBrush(BackgroundVisualizations.ItsNonStandardChannelColor);
                        break;
                }
            }
            return convertedColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
