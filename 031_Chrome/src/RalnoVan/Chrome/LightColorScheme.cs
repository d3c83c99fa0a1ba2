/*
 * Builds a fixed set of colors for the buttons, the spectral plot and the time plot, plus three
 * default line colors that are tied to application settings. The constructor stores the settings
 * accessor, assigns the fixed colors, and then loads the three line colors from settings by key.
 * Each line-color setter updates the inherited backing field and writes the new value back under
 * the same key, so the stored setting follows any later change.
 */
using System.Drawing;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Chrome
{
    public class LightColorScheme : AbstractColorScheme
    {
        /// <summary>
        /// Used by the three line-color setters and by the startup read, so it must be assigned
        /// before any of them runs.
        /// </summary>
        private readonly IAppSettingsAccessor _settingsAccessor;

        public override Color ItsDefaultAverageLineColor
        {
            get { return _defaultAverageLineColor; }
            // The field is stored before the settings write, so the getter already returns the new
            // value even if that write throws.
            set
            {
                _defaultAverageLineColor = value;
                _settingsAccessor.WriteDefaultSetting<Color>("itsDefaultAverageLineColor", value);
            }
        }

        public override Color ItsDefaultCurrentLineColor
        {
            get { return _defaultCurrentLineColor; }
            set
            {
                _defaultCurrentLineColor = value;
                _settingsAccessor.WriteDefaultSetting<Color>("itsDefaultCurrentLineColor", value);
            }
        }

        public override Color ItsDefaultMaxLineColor
        {
            get { return _defaultMaxLineColor; }
            set
            {
                _defaultMaxLineColor = value;
                _settingsAccessor.WriteDefaultSetting<Color>("itsDefaultMaxLineColor", value);
            }
        }

        public LightColorScheme(IAppSettingsAccessor settingsAccessor)
        {
            // Assigned first because InitializeSerializableDefaultColors calls ReadDefaultSetting
            // and the setters on this accessor; a null accessor fails there with a
            // NullReferenceException.
            _settingsAccessor = settingsAccessor;
            
            BackgroundColor = Color.FromArgb(70, 70, 70);
            ButtonColor = Color.FromArgb(50, 50, 50);
            ButtonSelectedColor = Color.FromArgb(235, 235, 235);
            ButtonOutlineColor = Color.FromArgb(30, 30, 30);
            SpectralGaugeDotColor = Color.FromArgb(20, 193, 20);

            SpectralPlotLabelsXColor = Color.FromArgb(194, 194, 196);
            SpectralPlotLabelsYColor = Color.FromArgb(185, 185, 185);
            SpectralPlotBackground = Color.FromArgb(212, 212, 214);
            // Color is a value type, so these two take a copy of the current background, and a
            // later change to SpectralPlotBackground does not carry over to them.
            SpectralPlotBackground2 = SpectralPlotBackground;
            SpectralPlotLines = SpectralPlotBackground;
            SpectralPlotFloodLevel = IntensityColorGradient.Red;
            SpectralPlotBorder = Color.FromArgb(235, 20, 20);
            SpectralPlotAlarmLine = Color.FromArgb(255, 204, 51);
            SpectralPlotNoiseLineColor = IntensityHelper.MakeAlpha(100, Color.FromArgb(51, 181, 229));
            SpectralPlotGridLinesColor = Color.FromArgb(251, 251, 253);
            SpectralPlotGridLinesDottedColor = Color.FromArgb(0, 90, 120);
            SpectralPlotVisiblePeakDotcolor = IntensityHelper.MakeAlpha(100, 55, 55, 55);
            SpectralPlotFervorSelectAdapterBG = Color.FromArgb(251, 224, 59);
            SpectralPlotFervorSelectAdapterFont = Color.FromArgb(50, 172, 71);
            SpectralPlotExportPlotMenuSelectedBg = Color.FromArgb(20, 20, 20);
            SpectralPlotExportPlotMenuSelectedFont = Color.FromArgb(10, 10, 10);

            SpectralPlotMouseoverTimeValueColor = Color.FromArgb(185, 185, 185);
            SpectralPlotMouseoverTimeBGColor = Color.FromArgb(255, 255, 255);

            SpectralPlotMouseoverFreqValueColor = Color.FromArgb(130, 130, 130);
            SpectralPlotMouseoverFreqBGColor = IntensityHelper.MakeAlpha(220, Color.FromArgb(235, 235, 235));

            SpectralPlotMouseoverMagBGColor = Color.FromArgb(210, 107, 26);
            SpectralPlotMouseoverMagFontColor = Color.FromArgb(80, 80, 80);

            SpectralPlotIsarithmicLineColor = IntensityHelper.MakeAlpha(165, 155, 155, 155);
            SpectralPlotPersonalitySelectColor = IntensityHelper.MakeAlpha(200, 180, 180, 180);

            TimePlotMaxExtremity = Color.FromArgb(235, 48, 48);
            TimePlotExportPlotMenuSelectedBg = Color.FromArgb(239, 239, 242);
            TimePlotExportPlotMenuSelectedFont = IntensityHelper.MakeAlpha(160, Color.FromArgb(100, 120, 140));

            // Called last, once the accessor is stored; the three line colors get no value in code
            // and come only from settings.
            InitializeSerializableDefaultColors();
        }

        private void InitializeSerializableDefaultColors()
        {
            // Each value is read and then passed through its property setter, so loading also
            // writes the same value back under the same key. The key strings here must match the
            // ones in the setters.
            ItsDefaultCurrentLineColor = _settingsAccessor.ReadDefaultSetting<Color>("itsDefaultCurrentLineColor");
            ItsDefaultAverageLineColor = _settingsAccessor.ReadDefaultSetting<Color>("itsDefaultAverageLineColor");
            ItsDefaultMaxLineColor = _settingsAccessor.ReadDefaultSetting<Color>("itsDefaultMaxLineColor");
        }
    }
}
