/*
 * ColorScheme is a mutable set of drawing colors plus one on/off flag; each property reads or
 * writes its own field, and the field initializers are the defaults of a new instance.
 * ColorSchemes pairs a display scheme with a print scheme and offers a shared instance through
 * Instance, built by its static field initializer. Its constructor installs a GeekLoveColorScheme
 * for display and a PrintColorScheme for print. Because schemes are reference objects, a property
 * changed on a scheme reached through Instance is seen by every later reader of that scheme.
 */
using System.Drawing;

namespace RalnoVan.View
{
    public class ColorScheme
    {
        /// <summary>
        /// Colors made with three arguments are opaque; the four-argument ones put alpha first, so
        /// configFillColor, for example, is a gray at alpha 100 of 255 that lets what lies beneath
        /// show through.
        /// </summary>
        private Color averageLineColor = Color.FromArgb(100, 100, 100);
        private Color backColor = Color.Black;
        private Color configFillColor = Color.FromArgb(100, 100, 100, 100);
        private Color configOutlineColor = Color.Gray;
        private Color currentLineColor = Color.FromArgb(229, 198, 45);
        private Color deviceFinderOutlineColor = Color.DarkRed;
        private Color fastForwardColor = Color.FromArgb(255, 100, 0);
        private Color graphBackColor = Color.Black;
        private Color graphBorderColor = Color.DimGray;
        /// <summary>
        /// Alpha 200 of 255 makes this a mostly opaque black.
        /// </summary>
        private Color inspectorFillColor = Color.FromArgb(200, 0, 0, 0);
        private Color labelForeColor = Color.Lime;
        private Color labelMinorForeColor = Color.Gray;
        /// <summary>
        /// The grid colors share one light gray and differ only in alpha: 70 for the major grid,
        /// and 50 for the minor and vertical lines.
        /// </summary>
        private Color majorGridColor = Color.FromArgb(70, 155, 155, 155);
        private Color maxLineColor = Color.FromArgb(50, 50, 50);
        private Color minorGridColor = Color.FromArgb(50, 155, 155, 155);
        private Color overlayFillColor = Color.FromArgb(200, 54, 54, 54);
        private Color overlayTextColor = Color.White;
        private Color pauseColor = Color.FromArgb(255, 255, 0);
        private Color playbackOverlayColor = Color.FromArgb(150, 100, 100, 100);
        private Color playColor = Color.Lime;
        private Color tableForeColor = Color.Lime;
        private Color tickColor = Color.FromArgb(200, 200, 200);
        private Color timeSecondsColor = Color.FromArgb(150, 150, 150);
        /// <summary>
        /// The only setting that is not a color; it is exposed as TransmittersWhiteOnBlack and is
        /// true by default.
        /// </summary>
        private bool transmittersIsWhiteOnBlack = true;
        private Color verticalGridColor = Color.FromArgb(50, 155, 155, 155);
        private Color watermarkColor = Color.FromArgb(150, 150, 150);
        private Color xAxisColor = Color.FromArgb(100, 100, 100);
        private Color yAxisColor = Color.FromArgb(100, 100, 100);

        /// <summary>
        /// A new scheme has every default above. Setters accept any Color with no checks, and since
        /// Color is a struct, each property stores and returns a copy.
        /// </summary>
        public ColorScheme() { }

        public Color AverageLineColor
        {
            set { this.averageLineColor = value; }
            get { return this.averageLineColor; }
        }

        public Color BackColor
        {
            set { this.backColor = value; }
            get { return this.backColor; }
        }

        public Color ConfigFillColor
        {
            set { this.configFillColor = value; }
            get { return this.configFillColor; }
        }

        public Color ConfigOutlineColor
        {
            set { this.configOutlineColor = value; }
            get { return this.configOutlineColor; }
        }

        public Color CurrentLineColor
        {
            set { this.currentLineColor = value; }
            get { return this.currentLineColor; }
        }

        public Color DeviceFinderOutlineColor
        {
            set { this.deviceFinderOutlineColor = value; }
            get { return this.deviceFinderOutlineColor; }
        }

        public Color FastForwardColor
        {
            set { this.fastForwardColor = value; }
            get { return this.fastForwardColor; }
        }

        public Color GraphBackColor
        {
            set { this.graphBackColor = value; }
            get { return this.graphBackColor; }
        }

        public Color GraphBorderColor
        {
            set { this.graphBorderColor = value; }
            get { return this.graphBorderColor; }
        }

        public Color InspectorFillColor
        {
            set { this.inspectorFillColor = value; }
            get { return this.inspectorFillColor; }
        }

        public Color LabelForeColor
        {
            set { this.labelForeColor = value; }
            get { return this.labelForeColor; }
        }

        public Color LabelMinorForeColor
        {
            set { this.labelMinorForeColor = value; }
            get { return this.labelMinorForeColor; }
        }

        public Color MajorGridColor
        {
            set { this.majorGridColor = value; }
            get { return this.majorGridColor; }
        }

        public Color MaxLineColor
        {
            set { this.maxLineColor = value; }
            get { return this.maxLineColor; }
        }

        public Color MinorGridColor
        {
            set { this.minorGridColor = value; }
            get { return this.minorGridColor; }
        }

        public Color OverlayFillColor
        {
            set { this.overlayFillColor = value; }
            get { return this.overlayFillColor; }
        }

        public Color OverlayTextColor
        {
            set { this.overlayTextColor = value; }
            get { return this.overlayTextColor; }
        }

        public Color PauseColor
        {
            set { this.pauseColor = value; }
            get { return this.pauseColor; }
        }

        public Color PlaybackOverlayColor
        {
            set { this.playbackOverlayColor = value; }
            get { return this.playbackOverlayColor; }
        }

        public Color PlayColor
        {
            set { this.playColor = value; }
            get { return this.playColor; }
        }

        public Color TableForeColor
        {
            set { this.tableForeColor = value; }
            get { return this.tableForeColor; }
        }

        public Color TickColor
        {
            set { this.tickColor = value; }
            get { return this.tickColor; }
        }

        public Color TimeSecondsColor
        {
            set { this.timeSecondsColor = value; }
            get { return this.timeSecondsColor; }
        }

        public bool TransmittersWhiteOnBlack
        {
            set { this.transmittersIsWhiteOnBlack = value; }
            get { return this.transmittersIsWhiteOnBlack; }
        }

        public Color VerticalGridColor
        {
            set { this.verticalGridColor = value; }
            get { return this.verticalGridColor; }
        }

        public Color WatermarkColor
        {
            set { this.watermarkColor = value; }
            get { return this.watermarkColor; }
        }

        public Color XAxisColor
        {
            set { this.xAxisColor = value; }
            get { return this.xAxisColor; }
        }

        public Color YAxisColor
        {
            set { this.yAxisColor = value; }
            get { return this.yAxisColor; }
        }
    }

    public class ColorSchemes
    {
        private ColorScheme theDisplayScheme;
        private ColorScheme thePrintScheme;
        /// <summary>
        /// Created when the type is initialized, before Instance can be read, so Instance returns
        /// this same object on every call.
        /// </summary>
        private static ColorSchemes theColorSchemes = new ColorSchemes();
        /// <summary>
        /// Public, so further independent instances can be built, each with its own fresh display
        /// and print schemes.
        /// </summary>
        public ColorSchemes()
        {
            this.ItsDisplayScheme = new GeekLoveColorScheme();
            this.ItsPrintScheme = new PrintColorScheme();
        }

        /// <summary>
        /// Hands out the shared object itself, so any change to it or to its schemes is visible to
        /// every caller.
        /// </summary>
        public static ColorSchemes Instance
        {
            get
            {
                return theColorSchemes;
            }
        }

        /// <summary>
        /// Replacing a scheme affects only reads made afterwards; code that already took the old
        /// ColorScheme keeps using that object. A null is stored as given.
        /// </summary>
        public ColorScheme ItsDisplayScheme
        {
            set
            {
                this.theDisplayScheme = value;
            }
            get
            {
                return this.theDisplayScheme;
            }
        }

        /// <summary>
        /// Same rules as ItsDisplayScheme: the assigned value is not checked, and the scheme object
        /// is shared with every caller that reads it, not copied.
        /// </summary>
        public ColorScheme ItsPrintScheme
        {
            set
            {
                this.thePrintScheme = value;
            }
            get
            {
                return this.thePrintScheme;
            }
        }
    }
}
