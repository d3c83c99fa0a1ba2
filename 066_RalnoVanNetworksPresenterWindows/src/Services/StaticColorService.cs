/*
 * Supplies the WPF colors and brushes used to chart wireless network data, mapping adapters,
 * BSSIDs, frame types, frame subtypes and pie-chart categories to fixed palette entries. The
 * static constructor reads Application.Current.Resources, so the type must first be touched after
 * the WPF application and its resource dictionaries exist. Three palette arrays (adapter, BSSID
 * and sample colors) are built by InitializeColors the first time a method that needs them runs.
 * GetRandomColor keeps a running index into the sample palette across calls. A dark-mode flag
 * changes what two properties return at read time; the other colors are fixed once the type is
 * initialized.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using RalnoVan.NetworksPresenter.Windows.Enums;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
    public static partial class StaticColorService
    {
        /// <summary>
        /// GetColorForBssid compares RSSI against this with a strict less-than, so -76 counts as
        /// weak while exactly -75 does not.
        /// </summary>
        public const int SIGNAL_THRESHOLD = -75;
        public const int BACKGROUND_SIGNAL_THRESHOLD = -80;

        /// <summary>
        /// Palette colors are assigned once in the static constructor, some from fixed RGB values
        /// and the rest from application resources. InitializeColors copies several of them into
        /// the sample palette, which works because the static constructor always finishes before
        /// any static method body runs.
        /// </summary>
        private static Color BlueColor;
        private static Color GrapeColor;
        private static Color BrightBlueColor;
        private static Color RetryColor;
        private static Color GoldColor;
        private static Color YellowColor;
        private static Color GreenColor;
        private static Color Violet400Color;
        private static Color Amber500Color;
        private static Color Navy400Color;
        private static Color Navy450Color;
        private static Color Violet500Color;
        private static Color Violet600Color;
        private static Color Violet300Color;
        private static Color Violet200Color;
        private static Color Orange500Color;
        private static Color Amber400Color;
        private static Color Navy500Color;
        private static Color Navy600Color;
        private static Color Gray100Color;
        private static Color Gray300Color;
        private static Color Gray400Color;
        private static Color Gray500Color;
        private static Color Gray600Color;
        private static Color Cyan500Color;
        private static Color Green100Color;
        private static Color LimeGreen100Color;
        private static Color Yellow100Color;
        private static Color ErrorRed100Color;
        private static Color Turquoise500Color;
        private static Color WhiteColor;

        /// <summary>
        /// These arrays are null until InitializeColors runs. They are all assigned in the same
        /// call, so each lookup method only needs to test the one array it reads.
        /// </summary>
        private static Color[] bssidColors;
        private static Color[] chartingColors;
        private static Color[] sampleColors;
        /// <summary>
        /// colorIndex counts calls to GetRandomColor and is never reset, not even when
        /// InitializeColors runs again. numColors caches the sample palette length used as the
        /// modulus.
        /// </summary>
        private static int colorIndex;
        private static int numColors;

        /// <summary>
        /// Brushes for pie-chart segments and signal states. Most come from application resources;
        /// itsNonRetryBrush is created from Gray600Color in the static constructor.
        /// </summary>
        private static SolidColorBrush itsUnii8PieChartBrush;
        private static SolidColorBrush itsUnii7PieChartBrush;
        private static SolidColorBrush itsUnii6PieChartBrush;
        private static SolidColorBrush itsUnii5PieChartBrush;
        private static SolidColorBrush itsUnii3PieChartBrush;
        private static SolidColorBrush itsUnii2PieChartBrush;
        private static SolidColorBrush itsUnii1PieChartBrush;
        private static SolidColorBrush itsTwoFourPieChartBrush;
        private static SolidColorBrush itsBlackBrush;
        private static SolidColorBrush itsLowSignalYellowBrush;
        private static SolidColorBrush itsHighSignalRedBrush;
        private static SolidColorBrush itsNonRetryBrush;

        /// <summary>
        /// Each cast from the resource dictionary requires the key to hold a value of exactly that
        /// type. Any exception thrown here surfaces as a TypeInitializationException, and the whole
        /// class is then unusable for the rest of the process.
        /// </summary>
        static StaticColorService()
        {
            ItsSelectedEssidColor = (Color)Application.Current.Resources["_networkHighlightColor"];
            ItsHighlightedRadioColor = Color.FromRgb(0, 95, 159);
            ItsMediumUtilizationColor = Color.FromRgb(255, 136, 0);
            ItsHighUtilizationColor = Color.FromRgb(255, 0, 0);
            ItsDefaultAxisColor = Color.FromRgb(120, 120, 120);
            ItsGreatSignalColor = Color.FromRgb(38, 127, 0);
            ItsMediumSignalColor = Color.FromRgb(255, 136, 0);
            BlueColor = Color.FromRgb(0, 70, 134);
            GrapeColor = Color.FromRgb(98, 63, 140);
            BrightBlueColor = Color.FromRgb(26, 121, 185);
            RetryColor = Color.FromRgb(149, 114, 191);
            ItsDefaultStrongColor = Color.FromRgb(150, 150, 150);
            ItsDefaultWeakColor = Color.FromRgb(220, 220, 220);
            GoldColor = Color.FromRgb(211, 179, 82);
            YellowColor = Color.FromRgb(249, 197, 60);
            GreenColor = Color.FromRgb(21, 149, 82);
            Violet400Color = (Color)Application.Current.Resources["_monoViolet400"];
            Amber500Color = (Color)Application.Current.Resources["_monoAmber500"];
            Navy400Color = (Color)Application.Current.Resources["_monoNavy400"];
            Navy450Color = (Color)Application.Current.Resources["_monoNavy450"];
            Violet500Color = (Color)Application.Current.Resources["_monoViolet500"];
            Violet600Color = (Color)Application.Current.Resources["_monoViolet600"];
            Violet300Color = (Color)Application.Current.Resources["_monoViolet300"];
            Violet200Color = (Color)Application.Current.Resources["_monoViolet200"];
            Orange500Color = (Color)Application.Current.Resources["_monoOrange500"];
            Amber400Color = (Color)Application.Current.Resources["_monoAmber400"];
            Navy500Color = (Color)Application.Current.Resources["_monoNavy500"];
            Navy600Color = (Color)Application.Current.Resources["_monoNavy600"];
            Gray100Color = (Color)Application.Current.Resources["_monoGray100"];
            Gray300Color = (Color)Application.Current.Resources["_monoGray300"];
            Gray400Color = (Color)Application.Current.Resources["_monoGray400"];
            Gray500Color = (Color)Application.Current.Resources["_monoGray500"];
            Gray600Color = (Color)Application.Current.Resources["_monoGray600"];
            Cyan500Color = (Color)Application.Current.Resources["_monoCyan500"];
            Green100Color = (Color)Application.Current.Resources["_monoGreen100"];
            LimeGreen100Color = (Color)Application.Current.Resources["_monoLimeGreen100"];
            Yellow100Color = (Color)Application.Current.Resources["_monoYellow100"];
            ErrorRed100Color = (Color)Application.Current.Resources["_monoErrorRed100"];
            Turquoise500Color = (Color)Application.Current.Resources["_monoTurqouise500"];
            // This reads the same resource key as Gray400Color, so the low-signal color and
            // Gray400Color are always equal.
            ItsLowSignalColor = (Color)Application.Current.Resources["_monoGray400"];
            WhiteColor = (Color)Application.Current.Resources["_monoWhite"];
            ItsAirtimeBoxPlotLowUsageColor = (Color)Application.Current.Resources["_airtimeLowUsageBoxPlotFgColor"];
            ItsAirtimeBoxPlotMidUsageColor = (Color)Application.Current.Resources["_airtimeMidUsageBoxPlotFgColor"];
            ItsAirtimeBoxPlotHighUsageColor = (Color)Application.Current.Resources["_airtimeHighUsageBoxPlotFgColor"];
            ItsChannelDistributionTwoGhzFgColor = (Color)Application.Current.Resources["_channelDistributionTwoGhzFgColor"];
            ItsChannelDistributionFiveGhzFgColor = (Color)Application.Current.Resources["_channelDistributionFiveGhzFgColor"];
            ItsChannelDistributionSixGhzFgColor = (Color)Application.Current.Resources["_channelDistributionSixGhzFgColor"];
            // This property and the pie-chart brushes below keep the brush instances stored in the
            // resource dictionary. Any code that changes one of them affects every other user of
            // that resource.
            ItsCaptureTimeRangeSelectorBgBrush = (SolidColorBrush)Application.Current.Resources["_captureTimeRangeSelectorBgBrush"];
            itsUnii3PieChartBrush = (SolidColorBrush)Application.Current.Resources["_unii3PieChartBrush"];
            itsUnii2PieChartBrush = (SolidColorBrush)Application.Current.Resources["_unii2PieChartBrush"];
            itsUnii1PieChartBrush = (SolidColorBrush)Application.Current.Resources["_unii1PieChartBrush"];
            itsUnii5PieChartBrush = (SolidColorBrush)Application.Current.Resources["_unii5PieChartBrush"];
            itsUnii6PieChartBrush = (SolidColorBrush)Application.Current.Resources["_unii6PieChartBrush"];
            itsUnii7PieChartBrush = (SolidColorBrush)Application.Current.Resources["_unii7PieChartBrush"];
            itsUnii8PieChartBrush = (SolidColorBrush)Application.Current.Resources["_unii8PieChartBrush"];
            itsTwoFourPieChartBrush = (SolidColorBrush)Application.Current.Resources["_twoFourPieChartBrush"];
            itsBlackBrush = (SolidColorBrush)Application.Current.Resources["_blackBrush"];
            itsLowSignalYellowBrush = (SolidColorBrush)Application.Current.Resources["_lowImpactYellowBrush"];
            itsHighSignalRedBrush = (SolidColorBrush)Application.Current.Resources["_highImpactRedBrush"];
            // These three brushes are built from colors assigned earlier in this constructor.
            // YellowColor, GreenColor and Gray300Color must be set before this point, or the
            // brushes would be made from default (transparent black) colors.
            ItsSsidThresholdCoverageMediumSignalBrush = new SolidColorBrush(YellowColor);
            ItsSsidThresholdCoverageHighSignalBrush = new SolidColorBrush(GreenColor);
            ItsSsidThrsholdCoverageClientCountBrush = new SolidColorBrush(Gray300Color);
            // Gray600Color is already loaded at this point, which this brush needs for the same
            // reason.
            itsNonRetryBrush = new SolidColorBrush(Gray600Color);
        }

        /// <summary>
        /// The initializer runs before the static constructor body. The flag is read only by the
        /// two expression-bodied properties for utilization and retry over time, so changing it
        /// never affects colors that were already computed.
        /// </summary>
        public static bool UseDarkModeFlag { get; set; } = false;
        public static SolidColorBrush ItsCaptureTimeRangeSelectorBgBrush { get; }
        public static Color ItsSelectedEssidColor { get; }
        public static Color ItsHighlightedRadioColor { get; }
        public static Color ItsMediumUtilizationColor { get; }
        public static Color ItsHighUtilizationColor { get; }
        public static Color ItsDefaultAxisColor { get; }
        public static Color ItsGreatSignalColor { get; }
        /// <summary>
        /// Expression-bodied properties like this one return the current palette field on every
        /// read. Properties with only a getter keep the value assigned in the static constructor.
        /// </summary>
        public static Color ItsGoodSignalColor => WhiteColor;
        public static Color ItsMediumSignalColor { get; }
        public static Color ItsDefaultStrongColor { get; }
        public static Color ItsDefaultWeakColor { get; }
        public static Color ItsLowSignalColor { get; }
        /// <summary>
        /// Light mode gives BlueColor, (0, 70, 134). Dark mode gives the brighter (26, 121, 185).
        /// The result is evaluated on each read.
        /// </summary>
        public static Color ItsUtilizationOverTimeColor => UseDarkModeFlag ? BrightBlueColor : BlueColor;
        public static Color ItsRetryOverTimeColor => UseDarkModeFlag ? RetryColor : GrapeColor;
        public static Color ItsDensityCurrentTraceColor => WhiteColor;
        public static Color ItsEnableButtonForegroundColor => WhiteColor;
        public static Color ItsDisableButtonForegroundColor => Gray400Color;
        public static Color ItsOthersChannelUtilizationColor => Gray400Color;
        public static Color ItsAirtimeBoxPlotLowUsageColor { get; }
        public static Color ItsAirtimeBoxPlotMidUsageColor { get; }
        public static Color ItsAirtimeBoxPlotHighUsageColor { get; }
        public static Color ItsChannelDistributionTwoGhzFgColor { get; }
        public static Color ItsChannelDistributionFiveGhzFgColor { get; }
        public static Color ItsChannelDistributionSixGhzFgColor { get; }
        /// <summary>
        /// The low-signal and high-utilization brushes return the same red brush instance. In the
        /// same way, the medium pair share the yellow brush and the high-signal and low-utilization
        /// pair share the green brush.
        /// </summary>
        public static SolidColorBrush ItsSsidThresholdCoverageLowSignalBrush => itsHighSignalRedBrush;
        public static SolidColorBrush ItsSsidThresholdCoverageHighUtilizationBrush => ItsSsidThresholdCoverageLowSignalBrush;

        public static SolidColorBrush ItsSsidThresholdCoverageMediumSignalBrush { get; }
        public static SolidColorBrush ItsSsidThresholdCoverageMediumUtilizationBrush => ItsSsidThresholdCoverageMediumSignalBrush;

        public static SolidColorBrush ItsSsidThresholdCoverageHighSignalBrush { get; }
        public static SolidColorBrush ItsSsidThresholdCoverageLowUtilizationBrush => ItsSsidThresholdCoverageHighSignalBrush;
        public static SolidColorBrush ItsSsidThrsholdCoverageClientCountBrush { get; }

        /// <summary>
        /// Gets color for adapter based on index.
        /// </summary>
        /// <param name="index">Index of local adapter</param>
        /// <returns></returns>
        public static Color GetColorForAdapter(int index)
        {
            // The palette is created on the first call that needs it.
            if (chartingColors == null)
            {
                InitializeColors();
            }

            // Indexes past the end fall back to the first entry, so with three charting colors
            // index 3 or 7 both return chartingColors[0]. A negative index is not caught and
            // throws IndexOutOfRangeException.
            return index >= chartingColors.Length ? chartingColors[0] : chartingColors[index];
        }

        /// <summary>
        /// Gets a color for the BSSID, relative to the other BSSIDs broadcasting the same SSID (, if any).
        /// </summary>
        /// <param name="bssid">the BSSID to get the color for</param>
        public static Color GetColorForBssid(IBssidDetails bssid)
        {
            // The palette is created on the first call that needs it.
            if (bssidColors == null)
            {
                InitializeColors();
            }

            // first check channel band, then check for multiple AP with same SSID
            try
            {
                // A null BSSID or a BSSID with no access point skips the whole block and gets
                // Colors.Gray.
                if (bssid != null && bssid.ItsAccessPoint != null)
                {
                    // coloringOption is an offset into bssidColors, which holds three groups of
                    // four shades. Offset 0 is violet, 4 is lime green and 8 is turquoise.
                    int coloringOption = 0;
                    ChannelBand itsBssidBand = bssid.WiFiBand;
                    // The siblings are the access point's entries on the same band as this BSSID,
                    // ranked strongest first. With nullable RSSI values, nulls compare lowest and
                    // so sort last.
                    IBssidDetails[] apsWithSameSsidSortedBySignal = bssid.ItsAccessPoint.ItsClients
                        .Where(ap => ap.WiFiBand == itsBssidBand)
                        .OrderByDescending(ap => ap.ItsRssiValue)
                        .ToArray();

                    // Bands other than the two listed keep offset 0 and use the violet group.
                    switch (itsBssidBand)
                    {
                        case ChannelBand.TwoPointFourSixGhz:
                            // updates coloringOption color to green
                            coloringOption = 4;
                            break;
                        case ChannelBand.Unii1:
                            // updates coloringOption color to turquoise
                            coloringOption = 8;
                            break;
                    }

                    // these are sorted by signal strength first
                    int? rssi = bssid.ItsRssiValue;

                    // The threshold test comes before the ranking, so even the strongest sibling
                    // gets the weak shade when it is below -75. For example, a 2.4 GHz BSSID at
                    // -80 returns bssidColors[3 + 4], light lime green.
                    if (!rssi.HasValue || rssi < SIGNAL_THRESHOLD)
                    {
                        return bssidColors[3 + coloringOption];
                    }
                    else if (apsWithSameSsidSortedBySignal.Length >= 1 && bssid == apsWithSameSsidSortedBySignal[0])
                    {
                        // The match uses reference equality on the interface, so the BSSID must be
                        // the same object that appears in ItsClients. For example, the strongest
                        // Unii1 BSSID at -50 gets bssidColors[8].
                        return bssidColors[0 + coloringOption];
                    }
                    else if (apsWithSameSsidSortedBySignal.Length >= 2 && bssid == apsWithSameSsidSortedBySignal[1])
                    {
                        // The second-ranked sibling gets the next shade, for example
                        // bssidColors[1] for a violet-group BSSID.
                        return bssidColors[1 + coloringOption];
                    }
                    else
                    {
                        // Third and lower ranks, and a BSSID that does not appear in its own
                        // access point's list, get the weak shade of their group.
                        return bssidColors[3 + coloringOption];
                    }
                }
            }
            catch (NullReferenceException)
            {
            }

            // This is reached for a null BSSID or access point, and after a swallowed
            // NullReferenceException.
            return Colors.Gray;
        }

        /// <summary>
        /// Gets a color depending on the Frame Type. Will return a default color when frame type cannot be
        /// determined by string.
        /// </summary>
        /// <param name="frameType">canm proivde atleast "data", "management", "control", "extended network"</param>
        /// <returns>A Color usefull to use for showing interpretation of frame type</returns>
        public static Color GetColorForFrameType(string frameType)
        {
            // The input is not lowercased, and string.Contains(string) is ordinal and
            // case-sensitive. "Data frame" matches, but "data frame" falls through to Colors.Gray.
            // A null input throws NullReferenceException.
            string lowerCaseFrameType = frameType;
            // The first matching branch wins, so a string containing both "Data" and "Management"
            // gets the Data color.
            if (lowerCaseFrameType.Contains("Data"))
            {
                return Navy450Color;
            }
            else if (lowerCaseFrameType.Contains("Management"))
            {
                return Violet400Color;
            }
            else if (lowerCaseFrameType.Contains("Control"))
            {
                return Amber500Color;
            }
            else if (lowerCaseFrameType.Contains("Extended Network"))
            {
                return Gray100Color;
            }
            // THIS MUST GO BACK TO BE THE LAST ONE
            else if (System.Text.RegularExpressions.Regex.IsMatch(lowerCaseFrameType, @"\bNeighbors\b"))
            {
                return Gray300Color;
            }
            else
            {
                return Colors.Gray;
            }
        }

        /// <summary>
        /// Gets a color depending on the Frame Subtype. Will return a default color when frame type
        /// cannot be determined by frame subtype.
        /// </summary>
        /// <param name="frameSubtype">the frame subtype to get the color for</param>
        /// <returns>A Color usefull to use for showing interpretation of frame type</returns>
        public static Color GetColorForFrameSubtype(uint frameSubtype)
        {
            // Gray is the result for any subtype that no case lists and that is outside the
            // action-frame range.
            Color color = Colors.Gray;
            // Each case compares the exact full value, so values that share low bits but differ in
            // higher bits, such as 0x300D0 and 0x302D0, can map to different colors.
            switch (frameSubtype)
            {
                case 0x00:
                case 0x10:
                    color = Violet400Color;
                    break;
                case 0x08:
                case 0x88:
                    color = Navy500Color;
                    break;
                case 0x20:
                case 0x30:
                    color = Violet600Color;
                    break;
                case 0x40:
                case 0x50:
                case 0x80:
                    color = Violet500Color;
                    break;
                case 0x48:
                case 0x54:
                case 0xA4:
                case 0xC8:
                    color = Navy600Color;
                    break;
                case 0x84:
                case 0xE4:
                case 0x300D0:
                case 0x301D0:
                    color = Amber400Color;
                    break;
                case 0x94:
                case 0xD4:
                    color = Amber500Color;
                    break;
                case 0xA0:
                case 0xB0:
                case 0xC0:
                    color = Violet300Color;
                    break;
                case 0xB4:
                case 0xC4:
                    color = Orange500Color;
                    break;
                case 0xF188:
                case 0xF288:
                case 0xF388:
                case 0xF488:
                    color = Gray500Color;
                    break;
                case 0xFA88:
                case 0xFB88:
                case 0xFC88:
                    color = GoldColor;
                    break;
                case 0xFF08:
                    color = Navy400Color;
                    break;
                case 0x44:
                case 0xD0:
                case 0xE0:
                case 0x2D0:
                case 0x3D0:
                case 0x4D0:
                case 0x100D0:
                case 0x101D0:
                case 0x102D0:
                case 0x103D0:
                case 0x104D0:
                case 0x302D0:
                case 0x504D0:
                case 0x505D0:
                case 0x701D0:
                case 0x1500E0:
                    color = Violet200Color;
                    break;
                default:
                    // Unlisted values go through the range check. For example, 0x20005 lies in
                    // 0x20000–0x2FFFF and gets Violet200, while the unlisted 0x30000 stays gray.
                    color = IsActionFrames(frameSubtype) ? Violet200Color : color;
                    break;
            }

            return color;

        }

        /// <summary>
        /// segmentValue and retryThreshold matter only for the Retry category. Every other category
        /// returns a fixed brush, and categories without a case get the black brush.
        /// </summary>
        public static SolidColorBrush GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories category, double segmentValue = 0, int retryThreshold=0)
        {
            switch (category)
            {
                case (ClientStatsPieChartSegmentCategories.TwoFourGHzBand):
                    return itsTwoFourPieChartBrush;
                case (ClientStatsPieChartSegmentCategories.Unii1Band):
                    return itsUnii1PieChartBrush;
                case (ClientStatsPieChartSegmentCategories.Unii2Band):
                    return itsUnii2PieChartBrush;
                case (ClientStatsPieChartSegmentCategories.Unii3Band):
                    return itsUnii3PieChartBrush;
                case (ClientStatsPieChartSegmentCategories.Retry):
                    // The boundary is inclusive. With the default threshold 0, a value of 0 gives
                    // the yellow brush and 0.5 gives the red brush.
                    return segmentValue <= retryThreshold ? itsLowSignalYellowBrush : itsHighSignalRedBrush;
                case (ClientStatsPieChartSegmentCategories.NonRetry):
                    return itsNonRetryBrush;
                case (ClientStatsPieChartSegmentCategories.Unii5Band):
                    return itsUnii5PieChartBrush;
                case (ClientStatsPieChartSegmentCategories.Unii6Band):
                    return itsUnii6PieChartBrush;
                case (ClientStatsPieChartSegmentCategories.Unii7Band):
                    return itsUnii7PieChartBrush;
                case (ClientStatsPieChartSegmentCategories.Unii8Band):
                    return itsUnii8PieChartBrush;
                default:
                    return itsBlackBrush;
            }
        }

        /// <summary>
        /// Returns whether the provided frame subtype is an action frame.
        /// </summary>
        /// <param name="frameSubtype">the frame subtype to check</param>
        /// <returns>true if is an action frame, else false.</returns>
        public static bool IsActionFrames(uint frameSubtype)
        {
            // Both bounds are inclusive, covering 0x20000 through 0x2FFFF (131072 to 196607). For
            // example, 0x2ABCD returns true and 0x30000 returns false.
            uint firstActionFramesValue = 0x0002_0000;
            uint lastActionFramesValue = 0x0002_FFFF;

            return firstActionFramesValue <= frameSubtype && frameSubtype <= lastActionFramesValue;
        }

        /// <summary>
        /// Returns the next color of the sample palette, cycling through it.
        /// </summary>
        public static Color GetRandomColor()
        {
            // The palette is created on the first call that needs it.
            if (sampleColors == null)
            {
                InitializeColors();
            }

            // Colors are handed out in strict round-robin order, not randomly. With ten sample
            // colors, the eleventh call has colorIndex 10, so 10 % 10 = 0 returns Violet500 again.
            Color color = sampleColors[colorIndex % numColors];
            colorIndex++;

            return color;
        }

        static void InitializeColors()
        {
            // The sample palette is built from colors already loaded by the static constructor.
            // Its order sets the order in which GetRandomColor returns them.
            sampleColors = new[]
            {
                Violet500Color,
                Navy500Color,
                Cyan500Color,
                Turquoise500Color,
                Green100Color,
                LimeGreen100Color,
                Yellow100Color,
                Amber400Color,
                Orange500Color,
                ErrorRed100Color
            };

            // Caching the length keeps the modulus in GetRandomColor in step with the array that
            // was just built.
            numColors = sampleColors.Length;

            // The layout is three groups of four, one group per coloringOption offset. Within each
            // group, slot 0 is used for the strongest sibling, slot 1 for the second and slot 3
            // for weak or lower-ranked ones.
            bssidColors = new[]
            {
                Color.FromRgb(119,  76, 170), // strongest signal, Violet
                Color.FromRgb(151, 116, 193), // second strongest signal, Medium Violet
                Color.FromRgb(151, 116, 193), // Medium Violet
                Color.FromRgb(192, 162, 229), // weak or other signal, Light Violet

                Color.FromRgb(143, 193,  25), // strongest signal, Lime Green
                Color.FromRgb(165, 196,  92), // second strongest signal, Medium Lime Green
                Color.FromRgb(165, 196,  92), // Medium Lime Green
                Color.FromRgb(204, 226, 147), // weak or other signal, light lime green

                Color.FromRgb(122, 192, 205), // strongest signal, Medium Turquoise
                Color.FromRgb(149, 217, 218), // second strongest signal, turquoise
                Color.FromRgb(149, 217, 218), // turquoise
                Color.FromRgb(190, 231, 232), // weak or other signal, pale turquoise
            };

            // GetColorForAdapter indexes this array by adapter index. Any adapter at index 3 or
            // above reuses the first color.
            chartingColors = new[]
            {
                Color.FromRgb(169, 217, 68),
                Color.FromRgb(149, 114, 191),
                Color.FromRgb(26, 121, 185)
            };
        }
    }
}
