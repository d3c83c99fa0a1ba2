/*
 * Supplies brushes for drawing networks, signal quality and channel activity by looking up keyed
 * brushes in the running WPF application's resources. Network colors go through GetColorFromKey,
 * which falls back to hard-coded colors when no application is available. Quality and channel
 * colors sort an RSSI value into one of four resource keys. The class keeps no state, and its
 * returned brushes are frozen except the gray brush for an access point with no RSSI.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class ColorHelper
    {
        public static SolidColorBrush GetNetworkColorFromAp(IBssidDetails bssid)
        {
            return GetNetworkColorFromBssid();
        }

        /// <summary>
        /// Every network currently gets the _drawingFgColor brush, so GetNetworkColorFromAp and
        /// this method return the same color.
        /// </summary>
        public static SolidColorBrush GetNetworkColorFromBssid()
        {
            return GetColorFromKey("_drawingFgColor");
        }

        /// <summary>
        /// Returns the resource brush for colorKey, or white when the resource is missing or is not
        /// a SolidColorBrush, because the as-cast then yields null. The result is frozen before it
        /// is returned, so callers cannot modify it and it can be shared across threads.
        /// </summary>
        public static SolidColorBrush GetColorFromKey(string colorKey)
        {
            SolidColorBrush toReturn;
            try
            {
                toReturn = Application.Current.TryFindResource(colorKey) as SolidColorBrush;
                if (toReturn == null)
                {
                    toReturn = Brushes.White;
                }
            }
            catch (NullReferenceException)
            {
                // With no running WPF Application, Application.Current is null and the lookup
                // throws. Each known key then gets a fixed color, and any other key stays white.
                toReturn = Brushes.White;

                switch (colorKey)
                {
                    case "_axisLabelColor":
                        toReturn = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        break;
                    case "_apBoundingBoxColor":
                        toReturn = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                        break;
                    case "_nonOverlappingColor":
                        toReturn = new SolidColorBrush(Color.FromRgb(80, 80, 80));
                        break;
                    case "_drawingFgColor":
                        toReturn = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                        break;
                    case "_listFgColor":
                        // _listFgColor and _textFgColor fall back to white at alpha 153 out of
                        // 255, about 60% opacity.
                        toReturn = new SolidColorBrush(Color.FromArgb(153, 255, 255, 255));
                        break;
                    case "_overlappingColor":
                        toReturn = new SolidColorBrush(Color.FromRgb(205, 20, 33));
                        break;
                    case "_selectedNetworkColor":
                        toReturn = new SolidColorBrush(Color.FromRgb(255, 227, 5));
                        break;
                    case "_textFgColor":
                        toReturn = new SolidColorBrush(Color.FromArgb(153, 255, 255, 255));
                        break;
                    case "_coChannelColor":
                        toReturn = new SolidColorBrush(Color.FromRgb(251, 140, 0));
                        break;
                    case "_darkTextFgColor":
                        toReturn = new SolidColorBrush(Color.FromRgb(187, 187, 187));
                        break;
                }
            }

            toReturn.Freeze();
            return toReturn;
        }

        public static SolidColorBrush GetQualityColorFromAp(IBssidDetails bssid)
        {
            // GetCurrentRssi may have no value, and then a plain gray brush (187,187,187) is used
            // instead of a signal bucket.
            int? rssi = bssid.GetCurrentRssi();
            if (rssi.HasValue)
            {
                return GetQualityColorFromRssi(rssi.Value);
            }
            else
            {
                return new SolidColorBrush(Color.FromRgb(187, 187, 187));
            }
        }

        public static SolidColorBrush GetQualityColorFromRssi(int rssi)
        {
            string resourceKey;

            // The thresholds are inclusive and are checked from strongest down, so -65 is
            // Excellent, -70 Good, -85 Fair and -86 Poor.
            if (rssi >= -65)
            {
                resourceKey = "_signalStrengthExcellentColor";
            }
            else if (rssi >= -75)
            {
                resourceKey = "_signalStrengthGoodColor";
            }
            else if (rssi >= -85)
            {
                resourceKey = "_signalStrengthFairColor";
            }
            else
            {
                resourceKey = "_signalStrengthPoorColor";
            }

            // The resource must exist and be a SolidColorBrush: FindResource throws for an absent
            // key, and the direct cast throws for any other type.
            SolidColorBrush brush = (SolidColorBrush)Application.Current.FindResource(resourceKey);
            if (brush == null)
            {
                brush = Brushes.White;
            }

            brush.Freeze();
            return brush;
        }

        public static SolidColorBrush GetChannelQualityColorFromRssi(int rssi, bool overlappingFlag)
        {
            string resourceKey;

            // This uses the same inclusive RSSI buckets as GetQualityColorFromRssi, mapped to
            // channel-activity keys.
            if (rssi >= -65)
            {
                resourceKey = "_strongChannelActivityColor";
            }
            else if (rssi >= -75)
            {
                resourceKey = "_heavyChannelActivityColor";
            }
            else if (rssi >= -85)
            {
                resourceKey = "_moderateChannelActivityColor";
            }
            else
            {
                // Only the weakest bucket separates overlapping from on-channel activity. For
                // example, -90 with overlappingFlag true gives
                // _overlappingLowChannelActivityColor.
                resourceKey = overlappingFlag ? "_overlappingLowChannelActivityColor" : "_onChannelLowChannelActivityColor";
            }

            SolidColorBrush brush = (SolidColorBrush)Application.Current.FindResource(resourceKey);
            if (brush == null)
            {
                brush = Brushes.White;
            }

            brush.Freeze();
            return brush;
        }
    }
}
