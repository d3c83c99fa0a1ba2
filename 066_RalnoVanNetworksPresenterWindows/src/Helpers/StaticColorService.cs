/*
 * Holds the presenter's shared colour palette and signal thresholds as static state, so every
 * caller reads the same values without creating an instance. Each public ItsXxx property is a
 * plain getter over its private field and returns whatever the field holds at the time of the
 * read. Fields with no property, such as the per-band colour arrays, the two index counters, the
 * Random and the init flag, can be reached only from inside this class. UseDarkModeFlag is the
 * only public member with a setter.
 */
using RalnoVan.WiFi.Core;
using System;
using System.Windows;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public static class StaticColorService
    {
        /// <summary>
        /// BACKGROUND_SIGNAL_THRESHOLD sits 5 below this value, so a reading of -78 is under
        /// SIGNAL_THRESHOLD (-75) but above BACKGROUND_SIGNAL_THRESHOLD (-80). As const values they
        /// are compiled into every referencing assembly, so changing either one means rebuilding
        /// its callers.
        /// </summary>
        public const int SIGNAL_THRESHOLD = -75;
        public const int BACKGROUND_SIGNAL_THRESHOLD = -80;
        private static Random itsRandom;

        /// <summary>
        /// Default axis color
        /// </summary>
        private static Color itsDefaultAxisColor;

        private static Color itsSelectedEssidColor;
        private static Color itsHighlightedRadioColor;

        private static Color itsMediumUtilizationColor;

        private static Color itsHighUtilizationColor;

        private static Color itsGreatSignalColor;
        private static Color itsGoodSignalColor;
        private static Color itsMediumSignalColor;
        private static Color itsDefaultStrongColor;
        private static Color itsDefaultWeakColor;
        private static Color itsLowSignalColor;
        private static Color itsUtilizationOverTimeColor;
        private static Color itsRetryOverTimeColor;
        private static Color itsDensityCurrentTraceColor;
        private static Color itsEnableButtonForegroundColor;
        private static Color itsDisableButtonForegroundColor;

        /// <summary>
        /// Colour lists kept per band group and reached only inside the class; Color is a value
        /// type, so each element is its own copy and replacing one entry leaves every other colour
        /// field unchanged.
        /// </summary>
        private static Color[] itsChannel24ColorList;
        private static Color[] itsChannel5ColorList;
        private static Color[] itsChannel69ColorList;

        /// <summary>
        /// Kept separate from itsDashboardColorIndex, so the general and dashboard palettes can
        /// each advance without moving the other.
        /// </summary>
        private static int itsColorIndex;

        private static Color itsAirtimeBoxPlotLowUsageColor;
        private static Color itsAirtimeBoxPlotMidUsageColor;
        private static Color itsAirtimeBoxPlotHighUsageColor;

        private static Color itsChannel96ColorList;

        #region Dashboard-y Colours

        /// <summary>
        /// None of the dashboard colours has a public accessor, so only members of this class read
        /// them.
        /// </summary>
        private static Color itsDashboardButtonBackgroundColor;
        private static Color itsDashboardErrorButtonColor;
        private static Color itsDashboardOpenSecurityButtonColor;
        private static Color itsDashboardRestrictiveSecurityButtonColor;
        private static Color itsDashboardMostlySecuredTextColor;
        private static Color itsDashboardMostlySecuredBackground;
        private static Color itsDashboardNotSecuredTextColor;
        private static Color itsDashboardNotSecuredBackground;
        private static Color itsDashboardNotSecuredGraphColors;
        private static Color itsDashboardNotSecuredPercentageButtonTextColor;
        private static Color itsDashboardExcellentSignalColor;
        private static Color itsDashboardGoodSignalColor;
        private static Color itsDashboardPoorSignalColor;
        private static Color itsDashboardWeakSignalColor;
        private static Color itsDashboardHighInterferenceColor;
        private static Color itsDashboardMediumInterferenceColor;
        private static Color itsDashboardLowInterferenceColor;
        private static Color itsDashboardSecuredTextColor;
        private static Color itsDashboardSecuredBackground;

        private static int itsDashboardColorIndex;

        #endregion Dashboard-y Colours

        /// <summary>
        /// Starts false when the class is first loaded and, being static, is shared by every caller
        /// in the AppDomain.
        /// </summary>
        private static bool itsInitFlag = false;

        // Used for switching UI color modes
        public static bool UseDarkModeFlag
        {
            // Backed by a static field that defaults to false; any code can set it, and every
            // later reader sees the change.
            get;
            set;
        }

        /// <summary>
        /// Color is a struct, so each getter hands out a copy and callers cannot change the shared
        /// palette through it; a field that was never assigned reads as default(Color).
        /// </summary>
        public static Color ItsSelectedEssidColor
        {
            get { return itsSelectedEssidColor; }
        }

        public static Color ItsHighlightedRadioColor
        {
            get { return itsHighlightedRadioColor; }
        }

        public static Color ItsMediumUtilizationColor
        {
            get { return itsMediumUtilizationColor; }
        }

        public static Color ItsHighUtilizationColor
        {
            get { return itsHighUtilizationColor; }
        }

        public static Color ItsDefaultAxisColor
        {
            get { return itsDefaultAxisColor; }
        }

        public static Color ItsGreatSignalColor
        {
            get { return itsGreatSignalColor; }
        }

        public static Color ItsGoodSignalColor
        {
            get { return itsGoodSignalColor; }
        }

        public static Color ItsMediumSignalColor
        {
            get { return itsMediumSignalColor; }
        }

        public static Color ItsDefaultStrongColor
        {
            get { return itsDefaultStrongColor; }
        }

        public static Color ItsDefaultWeakColor
        {
            get { return itsDefaultWeakColor; }
        }

        public static Color ItsLowSignalColor
        {
            get { return itsLowSignalColor; }
        }

        public static Color ItsUtilizationOverTimeColor
        {
            get { return itsUtilizationOverTimeColor; }
        }

        public static Color ItsRetryOverTimeColor
        {
            get { return itsRetryOverTimeColor; }
        }

        public static Color ItsDensityCurrentTraceColor
        {
            get { return itsDensityCurrentTraceColor; }
        }

        public static Color ItsEnableButtonForegroundColor
        {
            get { return itsEnableButtonForegroundColor; }
        }

        public static Color ItsDisableButtonForegroundColor
        {
            get { return itsDisableButtonForegroundColor; }
        }

        public static Color ItsAirtimeBoxPlotLowUsageColor
        {
            get { return itsAirtimeBoxPlotLowUsageColor; }
        }

        public static Color ItsAirtimeBoxPlotMidUsageColor
        {
            get { return itsAirtimeBoxPlotMidUsageColor; }
        }

        public static Color ItsAirtimeBoxPlotHighUsageColor
        {
            get { return itsAirtimeBoxPlotHighUsageColor; }
        }
    }
}
