namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    using System.Linq;
    using System.Windows.Media;
    using RalnoVan.WiFi.Core.Interfaces;

    /// <summary>
    /// Service that handles colors for graphs.
    /// </summary>
    public static class GraphColorService
    {
        /// <summary>
        /// Any signal at or above this threshold is colored GreatSignalColor
        /// </summary>
        public const int SIGNAL_THRESHOLD = -75;

        /// <summary>
        /// Any signal at or above this threshold is colored MediumSignalColor
        /// </summary>
        public const int BACKGROUND_SIGNAL_THRESHOLD = -80;

        private static Color _selectedEssidColor = new Color() { A = 255, R = 0, G = 95, B = 159 };
        private static Color _highlightedRadioColor = new Color() { A = 255, R = 0, G = 95, B = 159 };
        private static Color _mediumUtilizationColor = new Color() { A = 255, R = 255, G = 136, B = 0 };
        private static Color _highUtilizationColor = new Color() { A = 255, R = 255, G = 0, B = 0 };
        private static Color _defaultAxisColor = new Color() { A = 255, R = 120, G = 120, B = 120 };
        private static Color _greatSignalColor = new Color() { A = 255, R = 38, G = 127, B = 0 };
        private static Color _goodSignalColor = new Color() { A = 255, R = 52, G = 173, B = 0 };
        private static Color _mediumSignalColor = new Color() { A = 255, R = 255, G = 136, B = 0 };
        private static Color _lowSignalColor = new Color() { A = 255, R = 237, G = 101, B = 101 };
        private static Color _utilizationOverTimeColor = new Color() { A = 255, R = 0, G = 70, B = 134 };
        private static Color _retryOverTimeColor = new Color() { A = 255, R = 98, G = 63, B = 140 };
        private static Color _darkUtilizationOverTimeColor = new Color() { A = 255, R = 26, G = 121, B = 185 };
        private static Color _darkRetryOverTimeColor = new Color() { A = 255, R = 149, G = 114, B = 191 };
        private static Color[] s_colorsForBandsChannels;
        private static bool _useDarkMode;

        /// <summary>
        /// Gets or sets a value indicating whether to use dark mode or not.
        /// </summary>
        public static bool UseDarkModeFlag
        {
            get { return _useDarkMode; }
            set { _useDarkMode = value; }
        }

        /// <summary>
        /// Gets the color of the selected ESSID.
        /// </summary>
        public static Color ItsSelectedEssidColor { get { return _selectedEssidColor; } }

        /// <summary>
        /// Gets the highlight color of the radio.
        /// </summary>
        public static Color ItsHighlightedRadioColor { get { return _highlightedRadioColor; } }

        /// <summary>
        /// Gets the medium utilization color.
        /// </summary>
        public static Color ItsMediumUtilizationColor { get { return _mediumUtilizationColor; } }

        /// <summary>
        /// Gets the high utilization color.
        /// </summary>
        public static Color ItsHighUtilizationColor { get { return _highUtilizationColor; } }

        /// <summary>
        /// Gets the default axis color.
        /// </summary>
        public static Color ItsDefaultAxisColor { get { return _defaultAxisColor; } }

        /// <summary>
        /// Gets the great signal color.
        /// </summary>
        public static Color ItsGreatSignalColor { get { return _greatSignalColor; } }

        /// <summary>
        /// Gets the good signal color.
        /// </summary>
        public static Color ItsGoodSignalColor { get { return _goodSignalColor; } }

        /// <summary>
        /// Gets the medium signal color.
        /// </summary>
        public static Color ItsMediumSignalColor { get { return _mediumSignalColor; } }

        /// <summary>
        /// Gets the low signal color.
        /// </summary>
        public static Color ItsLowSignalColor { get { return _lowSignalColor; } }

        /// <summary>
        /// Gets the utilization over time color.
        /// </summary>
        public static Color ItsUtilizationOverTimeColor
        {
            get { return (UseDarkModeFlag) ? _darkUtilizationOverTimeColor : _utilizationOverTimeColor; }
        }

        /// <summary>
        /// Gets the retry over time color.
        /// </summary>
        public static Color ItsRetryOverTimeColor
        {
            get { return (UseDarkModeFlag) ? _darkRetryOverTimeColor : _retryOverTimeColor; }
        }

        /// <summary>
        /// Gets a color for a bssid.
        /// </summary>
        /// <param name="bssid">The bssid to get the color for.</param>
        /// <returns>A color for the bssid.</returns>
        public static Color GetColorForBssid(IBssidDetails bssid)
        {
            if (s_colorsForBandsChannels == null)
            {
                InitializeColorsForBandsChannels();
            }

            try
            {
                if (bssid != null && bssid.Essid != null)
                {
                    const int TwoPointFourChannelLimit = 30;
                    const int FiveGhzIndex = 4;

                    IBssidDetails[] bssids;
                    int index;

                    if (bssid.Channel.Number < TwoPointFourChannelLimit)
                    {
                        bssids = bssid.Essid.Network.AccessPoints
                            .Where(a => a.Channel.Number < TwoPointFourChannelLimit)
                            .OrderByDescending(a => a.Signal)
                            .ToArray();

                        index = 0;
                    }
                    else
                    {
                        bssids = bssid.Essid.Network.AccessPoints
                            .Where(a => a.Channel.Number > TwoPointFourChannelLimit)
                            .OrderByDescending(a => a.Signal)
                            .ToArray();

                        index = FiveGhzIndex;
                    }

                    if (!bssid.Signal.HasValue || bssid.Signal < SIGNAL_THRESHOLD)
                    {
                        return s_colorsForBandsChannels[index + 3];
                    }

                    if (bssids.Length >= 1 && bssid == bssids[0])
                    {
                        return s_colorsForBandsChannels[index];
                    }

                    if (bssids.Length >= 2 && bssid == bssids[1])
                    {
                        return s_colorsForBandsChannels[index + 1];
                    }

                    return s_colorsForBandsChannels[index + 3];
                }
            }
            catch (System.NullReferenceException)
            {
            }

            return Colors.Gray;
        }

        private static void InitializeColorsForBandsChannels()
        {
            s_colorsForBandsChannels = new Color[8];
            s_colorsForBandsChannels[0] = new Color { A = 255, R = 119, G = 76, B = 170 };
            s_colorsForBandsChannels[1] = new Color { A = 255, R = 151, G = 116, B = 193 };
            s_colorsForBandsChannels[2] = new Color { A = 255, R = 151, G = 116, B = 193 };
            s_colorsForBandsChannels[3] = new Color { A = 255, R = 192, G = 162, B = 229 };
            s_colorsForBandsChannels[4] = new Color { A = 255, R = 143, G = 193, B = 25 };
            s_colorsForBandsChannels[5] = new Color { A = 255, R = 165, G = 196, B = 92 };
            s_colorsForBandsChannels[6] = new Color { A = 255, R = 165, G = 196, B = 92 };
            s_colorsForBandsChannels[7] = new Color { A = 255, R = 204, G = 226, B = 147 };
        }
    }
}
