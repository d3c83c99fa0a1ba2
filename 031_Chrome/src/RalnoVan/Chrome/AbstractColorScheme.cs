/*
 * Holds one color scheme's colors as properties that derived types assign through protected
 * setters, except the three default line colors, which have public setters and may be overridden.
 * Five of the colors also have WPF SolidColorBrush properties that build their brush on first read
 * from the color's value at that moment and cache it in a private field. Each later read returns
 * the cached brush, so the brush keeps the color it was built from, even if the color property
 * changes afterwards.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace RalnoVan.Chrome
{
    public partial class AbstractColorScheme
    {
        protected Color _defaultAverageLineColor;

        protected Color _defaultCurrentLineColor;

        protected Color _defaultMaxLineColor;

        /// <summary>
        /// Cache for ItsBackgroundBrush; null until that property is first read.
        /// </summary>
        private SolidColorBrush _itsBackgroundBrush;

        private SolidColorBrush _itsForegroundBrush;

        private SolidColorBrush _itsBorderBrush;

        private SolidColorBrush _itsSelectedItemBackgroundBrush;

        private SolidColorBrush _itsDetailTraceBrush;

        public List<Color> ItsApColors { get; protected set; }

        public Color ItsAxisLabelColor { get; protected set; }

        public Color ItsBackColor { get; protected set; }

        public Color ItsBluetoothInterfererColor { get; protected set; }

        public Color ItsBorderColor { get; protected set; }

        public Color ItsContrastingFilterColor { get; protected set; }

        public Color ItsDarkerForeColor { get; protected set; }

        /// <summary>
        /// Unlike most colors here, these three have public setters and are virtual, so callers can
        /// reassign them and derived types can override them.
        /// </summary>
        public virtual Color ItsDefaultAverageLineColor { get; set; }

        public virtual Color ItsDefaultCurrentLineColor { get; set; }

        public virtual Color ItsDefaultMaxLineColor { get; set; }

        public Color ItsDetailTraceColor { get; protected set; }

        public Color ItsFilterBarBackColor { get; protected set; }

        public Color ItsFilterBarForeColor { get; protected set; }

        public Color ItsFilterBarSeparatorColor { get; protected set; }

        public Color ItsFilterControlsBackColor { get; protected set; }

        public Color ItsFilterControlsForeColor { get; protected set; }

        public Color ItsForeColor { get; protected set; }

        public Color ItsGraphBackColor { get; protected set; }

        public Color ItsGraphGridColor { get; protected set; }

        public Color ItsHighlightColor { get; protected set; }

        public Color ItsInactiveItemForeColor { get; protected set; }

        public Color ItsInspectorFillColor { get; protected set; }

        /// <summary>
        /// Gradient stops whose Colors and Positions arrays have the shape that
        /// ColorCalculator.GetColorUsingAlgorithm interpolates across.
        /// </summary>
        public ColorBlend ItsKeyColors { get; protected set; }

        public Color ItsModalBackgroundColor { get; protected set; }

        public Color ItsMouseHoverBackColor { get; protected set; }

        public Color ItsOverlayColor { get; protected set; }

        public Color ItsOverlayFillColor { get; protected set; }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public bool ItsSaturationDensityFlag { get; protected set; }

        public Color ItsSelectedItemBackColor { get; protected set; }

        public Color ItsSignalHighColor { get; protected set; }

        public Color ItsSignalLowColor { get; protected set; }

        public Color ItsSignalMediumColor { get; protected set; }

        public Color ItsTickColor { get; protected set; }

        public Color ItsTimespanFastForwardColor { get; protected set; }

        public Color ItsTimespanInactiveColor { get; protected set; }

        public Color ItsTimespanPauseColor { get; protected set; }

        public Color ItsTimespanPlayColor { get; protected set; }

        public Color ItsWatermarkColor { get; protected set; }

        /// <summary>
        /// The brush is built once from ItsBackColor and then reused, so assigning ItsBackColor
        /// later does not change the brush returned.
        /// </summary>
        public SolidColorBrush ItsBackgroundBrush
        {
            get
            {
                // The null check makes creation lazy: the conversion runs only the first time, and
                // every later read takes the early return.
                if (_itsBackgroundBrush == null)
                {
                    // ItsBackColor is a System.Drawing.Color; the ToMedia().ToBrush() chain must
                    // yield a System.Windows.Media.SolidColorBrush to fit the field.
                    var wpfColor = ItsBackColor;
                    _itsBackgroundBrush = wpfColor.ToMedia().ToBrush();
                }

                return _itsBackgroundBrush;
            }
        }

        /// <summary>
        /// Same build-once pattern, seeded from ItsForeColor at first read.
        /// </summary>
        public SolidColorBrush ItsForegroundBrush
        {
            get
            {
                if (_itsForegroundBrush == null)
                {
                    var wpfColor = ItsForeColor;
                    _itsForegroundBrush = wpfColor.ToMedia().ToBrush();
                }

                return _itsForegroundBrush;
            }
        }

        public SolidColorBrush ItsBorderBrush
        {
            get
            {
                if (_itsBorderBrush == null)
                {
                    var wpfColor = ItsBorderColor;
                    _itsBorderBrush = wpfColor.ToMedia().ToBrush();
                }

                return _itsBorderBrush;
            }
        }

        /// <summary>
        /// Same build-once pattern, seeded from ItsSelectedItemBackColor.
        /// </summary>
        public SolidColorBrush ItsSelectedItemBackgroundBrush
        {
            get
            {
                if (_itsSelectedItemBackgroundBrush == null)
                {
                    var wpfColor = ItsSelectedItemBackColor;
                    _itsSelectedItemBackgroundBrush = wpfColor.ToMedia().ToBrush();
                }

                return _itsSelectedItemBackgroundBrush;
            }
        }

        /// <summary>
        /// Same build-once pattern, seeded from ItsDetailTraceColor; later changes to that color
        /// are not reflected.
        /// </summary>
        public SolidColorBrush ItsDetailTraceBrush
        {
            get
            {
                if (_itsDetailTraceBrush == null)
                {
                    var wpfColor = ItsDetailTraceColor;
                    _itsDetailTraceBrush = wpfColor.ToMedia().ToBrush();
                }

                return _itsDetailTraceBrush;
            }
        }
    }
}
