/*
 * Draws a spectrum plot as a Windows Forms control and turns mouse selections on it into zoom
 * requests, retuning and markers. Each paint caches a graph rectangle, then draws background, data
 * (a no-op here, overridable), border with axes, and markers, in that order. Pixel positions map
 * to MHz, RSSI and sweep step indices using that rectangle and the device model held by the
 * IncomingSweepCollection singleton. A selected span (two config points) drives retuning through
 * WiSpyDeviceManager or raises events with step indices. Frequency markers live in static lists
 * shared by every instance and keyed by the active device's description.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Text;
using RalnoVan.Controller;
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy;
using log4net;
using log4net.Config;
using RalnoVan.Model.TimeWindow;
namespace RalnoVan.View
{
    // This is the class for all base-level SA window functionality.
    /// <summary>
    /// The base class for the SpectrumAnalyzerView.  It overrides the OnPaint
    /// event so that the control does just what you want it to.
    /// </summary>
	public partial class SpectrumAnalyzerView : UserControl, IReportable
    {
        /// <summary>
        /// Gap in pixels between the graph edge and axis labels; the bottom margin reserves two of
        /// these around the label row.
        /// </summary>
        protected const int MySpacing = 4;
        private const int TickLength = 3;

        #region events

        #region declarations

        /// <summary>
        /// Raised with the selected span's start and stop step indices, but only when both indices
        /// are non-zero.
        /// </summary>
        public RegisteredEventHandler<StartStopIndicesEventArgs> CreateClassifierEvent =
            new RegisteredEventHandler<StartStopIndicesEventArgs>();
        /// <summary>
        /// Raised by the device-finder menu item with the same start/stop step indices and the same
        /// non-zero rule as CreateClassifierEvent.
        /// </summary>
        public RegisteredEventHandler<StartStopIndicesEventArgs> DeviceFinderZoomEvent =
            new RegisteredEventHandler<StartStopIndicesEventArgs>();

        public RegisteredEventHandler<EventArgs> ReturnTo24GhzEvent = new RegisteredEventHandler<EventArgs>();
        /// <summary>
        /// Raised with the clicked menu item's Text as the sender argument, not this control, so
        /// subscribers must read the label text to learn the chosen axis style.
        /// </summary>
        public RegisteredEventHandler<EventArgs> XAxisLabelChangedEvent = new RegisteredEventHandler<EventArgs>();
        /// <summary>
        /// Raised after every Zoom In click, whether or not a span was selected and retuning
        /// happened.
        /// </summary>
        public RegisteredEventHandler<EventArgs> ZoomRequestedEvent = new RegisteredEventHandler<EventArgs>();

        #endregion declarations

        #endregion events

        protected enum ClickEnum { LeftClick, RightClick }
        private IContainer components;
        private ToolStripMenuItem _returnTo24MenuItem;
        private ToolStripMenuItem _aggressiveColorsMenuItem;
        private ToolStripMenuItem _classicColorsMenuItem;
        /// <summary>
        /// Frequency markers take colours from this nine-entry palette by marker count modulo its
        /// length, so the tenth marker (count 9) reuses the first colour.
        /// </summary>
        private static Color[] _markerColors = new Color[]
        {
            Color.FromArgb(255, 0, 0),
            Color.FromArgb(255, 140, 68),
            Color.FromArgb(224, 224, 0),
            Color.FromArgb(251, 170, 208),
            Color.FromArgb(158, 243, 173),
            Color.FromArgb(0, 165, 165),
            Color.FromArgb(150, 40, 255),
            Color.Blue,
            Color.FromArgb(67, 135, 99)
        };
        private ToolStripMenuItem _placeAmplitudeMarkerMenuItem;
        private ToolStripMenuItem _placeFreqMarkerMenuItem;
        private ToolStripMenuItem _freqScopeMenuItem;
        private ContextMenuStrip _zoomMenu;
        private ToolStripMenuItem _frequencyLabelMenuItem;
        private static ILog _log;
        /// <summary>
        /// Static, so all instances share it; placing a frequency marker replaces it with the
        /// active device's list from _markersDictionary, after which both names refer to the same
        /// list.
        /// </summary>
        private static List<Marker> _markerCollection = new List<Marker>();
        /// <summary>
        /// Keyed by the active device's Description; the marker handler indexes it directly, so an
        /// entry for that device must already exist before a marker can be placed.
        /// </summary>
        private static Dictionary<string, List<Marker>> _markersDictionary = new Dictionary<string, List<Marker>>();
        /// <summary>
        /// Lower RSSI bound of the vertical scale and an index into the device's RSSI-to-amplitude
        /// table; its setter drops negative values.
        /// </summary>
        private int _noiseFloor;
        private ToolStripMenuItem _clearMarkersMenuItem;
        /// <summary>
        /// Saved by ClearDeviceFinderOverlays and written back by
        /// ResetDeviceFinderOverlaysToLastConfig.
        /// </summary>
        private int _lastDevFinderStartIndex;
        private int _lastDevFinderStopIndex;
        private ToolStripSeparator _labelSeparator;
        private ToolStripSeparator _markerSeparator;
        private ContextMenuStrip _contextMenu;
        private ToolStripMenuItem _wifiLabelMenuItem;
        private ToolStripMenuItem _zigbeeLabelMenuItem;
        private ToolStripMenuItem _zoomInMenuItem;
        /// <summary>
        /// Edges of the selected span in control pixel coordinates, ordered left to right by
        /// UpdateConfigPoints; Point.Empty on either one means no selection.
        /// </summary>
        private Point _configPoint1;
        private Point _configPoint2;
        /// <summary>
        /// Step indices of the device-finder overlay; the overlay is drawn only while the stop
        /// index is greater than the start index.
        /// </summary>
        private int _devFinderStartFreqIndex;
        private int _devFinderStopFreqIndex;
        private bool _displayInspectorFlag;
        /// <summary>
        /// RSSI values drawn as horizontal amplitude markers; placing a marker replaces this with
        /// the active device's list from _amplitudesDictionary.
        /// </summary>
        private List<int> _amplitudeMarkerRssiList;
        private Cursor _configCursor;
        private Bitmap _gridBitmap;
        private Collection<Channel> _wifiChannels;
        private Collection<Channel> _zigbeeChannels;
        private XAxisStylesEnum _xAxisStyle = XAxisStylesEnum.Frequency;
        protected Point FirstConfigPoint = Point.Empty;
        private Dictionary<string, List<int>> _amplitudesDictionary = new Dictionary<string, List<int>>();
        /// <summary>
        /// Upper RSSI bound of the vertical scale (default 256); it indexes the device's
        /// RSSI-to-amplitude table, so that table must have an entry at this index.
        /// </summary>
        private int _dataCeiling = 0x100;
        /// <summary>
        /// RSSI index whose amplitude is the top of the colour scale used for Y-axis labels when
        /// classic colours are off.
        /// </summary>
        public int MyMaxColorRssi = 0xa8;
        /// <summary>
        /// The marker handlers read element 1 as the point the user clicked to open the context
        /// menu.
        /// </summary>
        protected Point[] MyMostRecentMouseClicks = new Point[2];
        protected int MyMovingAmplitudeMarkerIndex = -1;
        protected int MyMovingFrequencyMarkerIndex = -1;
        /// <summary>
        /// Cached plot area; Rectangle.Empty makes the next OnPaint recompute it, and OnResize sets
        /// it back to Empty.
        /// </summary>
        private Rectangle _graphRect = Rectangle.Empty;
        /// <summary>
        /// Serialises OnPaint so two paints never draw with the shared state at once.
        /// </summary>
        private object _paintLock = new Object();
        [Category("Appearance")]
        private bool _xAxisVisible = true;
        /// <summary>
        /// Held while the Wi-Fi axis enumerates WifiChannels; code that changes the collection must
        /// take the same lock to avoid enumerating it while it changes.
        /// </summary>
        public readonly object MyWifiChannelsLock = new object();
        public readonly object MyZigbeeChannelsLock = new object();

        /// <summary>
        /// Constructor for the SpectrumAnalyzerView class.  
        /// </summary>
        /// <param name="showContextMenu">Whether to show the context menu of the SA, which pops up when the user right-clicks on it.</param>
        public SpectrumAnalyzerView(bool showContextMenu)
        {
            InitializeComponent();
            InitializeAmplitudeMarkers();
            // The context menu is attached only on request; without it, right-click shows nothing
            // and the marker and axis-label items cannot be reached.
            if (showContextMenu)
            {
                ContextMenuStrip = _contextMenu;
            }
            // The return item, marker separator and both place-marker items start hidden, so the
            // default context menu offers only axis-label and colour choices.
            _returnTo24MenuItem.Visible = false;
            _markerSeparator.Visible = false;
            _placeAmplitudeMarkerMenuItem.Visible = false;
            _placeFreqMarkerMenuItem.Visible = false;
        }

        /// <summary>
        /// True only when both span edges are set; a point exactly at (0,0) equals Point.Empty and
        /// counts as unset.
        /// </summary>
        public bool ConfigIsDisplayed
        {
            get
            {
                if (ConfigPoint1 != Point.Empty && ConfigPoint2 != Point.Empty)
                {
                    return true;
                }
                return false;
            }
        }

        protected Point ConfigPoint1
        {
            get { return _configPoint1; }
            private set { _configPoint1 = value; }
        }

        protected Point ConfigPoint2
        {
            get { return _configPoint2; }
            private set { _configPoint2 = value; }
        }

        [Browsable(false)]
        public virtual float DataCeilingAmplitude
        {
            get
            {
                // Converts the ceiling RSSI index to an amplitude through the active device
                // model's lookup table.
                return IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable[MyDataCeiling];
            }
        }

        public virtual string DefaultReportText
        {
            get
            {
                return String.Empty;
            }
        }

        public int DevFinderStartFreqIndex
        {
            get { return _devFinderStartFreqIndex; }
            set { _devFinderStartFreqIndex = value; }
        }

        public int DevFinderStopFreqIndex
        {
            get { return _devFinderStopFreqIndex; }
            set { _devFinderStopFreqIndex = value; }
        }

        public virtual string DisplayedName
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool DisplayInspectorFlag
        {
            get
            {
                return _displayInspectorFlag;
            }
            set
            {
                _displayInspectorFlag = value;
            }
        }

        public Dictionary<string, List<int>> MyAmplitudesDictionary
        {
            get { return _amplitudesDictionary; }
            set { _amplitudesDictionary = value; }
        }

        public List<int> MyAmplituedMarkerRssiList
        {
            get { return _amplitudeMarkerRssiList; }
            set { _amplitudeMarkerRssiList = value; }
        }

        private Cursor ConfigCursor
        {
            get
            {
                return _configCursor;
            }
            set
            {
                _configCursor = value;
            }
        }

        [Browsable(false)]
        public virtual int MyDataCeiling
        {
            get
            {
                return _dataCeiling;
            }
            set
            {
                _dataCeiling = value;
            }
        }

        protected Rectangle MyGraphRect
        {
            get { return _graphRect; }
            set { _graphRect = value; }
        }

        protected Bitmap MyGridBitmap
        {
            get { return _gridBitmap; }
            set { _gridBitmap = value; }
        }

        /// <summary>
        /// Created lazily: the first access configures log4net from the application's XML
        /// configuration and then fetches the "spma" logger.
        /// </summary>
        private static ILog Log
        {
            get
            {
                if (_log == null)
                {
                    log4net.Config.XmlConfigurator.Configure();
                    _log = log4net.LogManager.GetLogger("spma");
                }
                return _log;
            }
        }

        public List<Marker> MyMarkerCollection
        {
            get { return _markerCollection; }
            set { _markerCollection = value; }
        }

        public Dictionary<string, List<Marker>> MyMarkersDictionary
        {
            get { return _markersDictionary; }
            set { _markersDictionary = value; }
        }

        [Browsable(false)]
        public virtual float MyMaxColorAmplitude
        {
            get
            {
                return IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable[MyMaxColorRssi];
            }
        }

        [Browsable(false)]
        public virtual int MyNoiseFloor
        {
            get
            {
                return _noiseFloor;
            }
            set
            {
                // Negative values are ignored and the previous floor is kept, since the floor is
                // used as a table index; for example, setting -5 leaves the value unchanged.
                if (value >= 0)
                {
                    _noiseFloor = value;
                }
            }
        }

        [Browsable(false)]
        public virtual float NoiseFloorAmplitude
        {
            get
            {
                // Amplitude of the noise-floor RSSI; the Y axis and label colours run from here up
                // to DataCeilingAmplitude and MyMaxColorAmplitude.
                return IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable[MyNoiseFloor];
            }
        }

        [Browsable(false)]
        public float PixelsPerMHz
        {
            get
            {
                // Horizontal scale of the cached graph rectangle; for example, a 500-pixel width
                // over 2400–2500 MHz gives 5 pixels per MHz.
                return MyGraphRect.Width / (IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz - IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz);
            }
        }


        public virtual DateTime ReportHeadTime
        {
            get
            {
                return DataWindow.Instance.MyHeadTime;
            }
        }

        public virtual DateTime ReportTailTime
        {
            get
            {
                return DataWindow.Instance.MyTailTime;
            }
        }

        public virtual string ReportText
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public virtual string ReportTimeStamp
        {
            get
            {
                // Tail time first, then head time, each in the current culture's general short
                // date/time format ("g"), joined by a hyphen.
                return ReportTailTime.ToString("g") + "-" + ReportHeadTime.ToString("g");
            }
        }

        public virtual TableType TableType
        {
            get { throw new NotImplementedException(); }
        }

        [Browsable(false)]
        public Collection<Channel> WifiChannels
        {
            get { return _wifiChannels; }
            set { _wifiChannels = value; }
        }

        [Category("Appearance"), DefaultValue(XAxisStylesEnum.Frequency), Description("X-Axis label types (Wi-Fi, MHz, etc)")]
        public XAxisStylesEnum XAxisStyle
        {
            get
            {
                return _xAxisStyle;
            }
            set
            {
                // Repaints only on a real change, but always resyncs the menu checks so the menu
                // matches even when the same style is set again.
                if (_xAxisStyle != value)
                {
                    _xAxisStyle = value;
                    Invalidate();
                }
                UpdateXAxisMenuItems(_xAxisStyle);
            }
        }

        public bool XAxisVisible
        {
            get
            {
                return _xAxisVisible;
            }
            set
            {
                _xAxisVisible = value;
            }
        }

        [Browsable(false)]
        public Collection<Channel> ZigbeeChannels
        {
            get { return _zigbeeChannels; }
            set { _zigbeeChannels = value; }
        }


        public void ClearDeviceFinderOverlays()
        {
            // Saves the indices before zeroing them; with stop equal to start the overlay is no
            // longer drawn, and ResetDeviceFinderOverlaysToLastConfig can restore it.
            _lastDevFinderStartIndex = DevFinderStartFreqIndex;
            _lastDevFinderStopIndex = DevFinderStopFreqIndex;
            DevFinderStopFreqIndex = DevFinderStartFreqIndex = 0;
        }

        public void ConfigureHardware(float startFreqMHz, float stopFreqMHz)
        {
            // Spans narrower than 1 MHz (including reversed ranges, which give a negative width)
            // leave the hardware unchanged.
            if ((stopFreqMHz - startFreqMHz) < 1.0f)
            {
                return;
            }
            // Span divided into 250 bins, scaled by 1000; for example, 2400–2500 MHz gives 100 /
            // 250 * 1000 = 400.
            float binResolutionHz = ((stopFreqMHz - startFreqMHz) / (250)) * 1000;
            float ResBwMhz = 1.25f;

            //turn on the RBW filter for 2.45Ghz band
            if ((2300.0f < startFreqMHz) && (2600.0f > startFreqMHz))
            {
                // Inside the 2300–2600 MHz start range the value is forced to 1000 divided by a
                // whole number: 400 becomes 1000 / (int)2.5 = 1000 / 2 = 500.
                binResolutionHz = 1000.0f / (int)(1000 / binResolutionHz);
                ResBwMhz = 0.65f;
            }

            // Caps the product of bin resolution and ResBwMhz at 375: continuing the example, 500
            // gives ResBwMhz = 375 / 500 = 0.75. This replaces the 0.65 set for that band.
            if (binResolutionHz > 375.0f)
            {
                ResBwMhz = 375.0f / binResolutionHz;
            }
            // With the example numbers, 500 * 0.75 = 375.
            float interferometryBinResolutionHz = binResolutionHz * ResBwMhz;

            //Commiting the new config
            string boolCode = startFreqMHz.ToString("f0") + "-" + stopFreqMHz.ToString("f0") + " 2,JY";
            // Builds settings for the currently active device; ChangeSettings below applies them.
            RalnoVan.Model.ISweepSettings newSettings = RalnoVan.Model.SweepSettingsFactory.CreateSettingsFromPresetConfig(
                WiSpyDeviceManager.Instance.MyActiveDevice,
                boolCode,
                startFreqMHz,
                stopFreqMHz,
                binResolutionHz,
                interferometryBinResolutionHz);

            // update library settings and request new sweeps

            WiSpyDeviceManager.Instance.ChangeSettings(newSettings);
        }

        public virtual void DisplayInspector(int mouseX, int mouseY, int tipX, int tipY)
        {
            // The base version only records that the inspector is showing; HideInspector clears
            // the flag.
            DisplayInspectorFlag = true;
        }

        public static void DrawWatermark(ColorScheme scheme, Graphics graphics, int width, int height, Font f)
        {
            // Two lines centred horizontally: the large first line centred vertically, the smaller
            // second line placed below it.
            string displayString = "WiSpy Trial";
            Font hharial = new Font(f.FontFamily, 40f);
            SolidBrush watermarkBrush = new SolidBrush(scheme.WatermarkColor);
            SizeF stringSize = graphics.MeasureString(displayString, hharial);
            float nextStringY = (height - stringSize.Height) / 2;
            graphics.DrawString(displayString, hharial, watermarkBrush, (width - stringSize.Width) / 2, nextStringY);
            // The next line's Y position is the first font's point size plus 5, treated as pixels.
            nextStringY += hharial.SizeInPoints + 5;

            displayString = "Unregistered Version";
            //Create the font here to make it a "smaller font" then used in the past
            hharial = new Font(f.FontFamily, 20f);
            stringSize = graphics.MeasureString(displayString, hharial);
            graphics.DrawString(displayString, hharial, watermarkBrush, (width - stringSize.Width) / 2, nextStringY);
        }

        /// <summary>
        /// Assembles a table of any kind of spectrum analyzer data, to be implemented by derived classes.
        /// </summary>
        /// <returns>An HTML-formatted table.</returns>
        public virtual string[][] GetReportHtmlTable()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets an image of the AmpltudeSpectrum at size w,h
        /// </summary>
        public virtual Image GetReportImage(bool xAxisVisible, ColorScheme colorScheme, int w, int h)
        {
            // Changes XAxisVisible on the control itself, so the setting stays in force for later
            // on-screen paints.
            XAxisVisible = xAxisVisible;

            Bitmap bitmap = new Bitmap(w, h);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// Passes onScreen false so the bottom label row is always reserved, and uses a
				// fresh rectangle sized to the bitmap rather than the cached on-screen one.
				Rectangle rect = CalculateGraphRect(g, bitmap.Width, bitmap.Height, false);
				ViewContext context = new ViewContext(g, colorScheme, rect);
				Draw(context);
				if (ApplicationProperties.IsTrial)
				{	// write the watermark
					DrawWatermark(colorScheme, g, bitmap.Width, bitmap.Height, this.Font);
				}
			}

            // The caller owns the returned bitmap and is responsible for disposing it.
            return bitmap;
        }

        public virtual void HideInspector()
        {
            DisplayInspectorFlag = false;
        }

        public virtual bool IsReportable()
        {
            throw new NotImplementedException();
        }

        public ReportType MyReportType()
        {
            return ReportType.PDF;
        }

        public void ResetDeviceFinderOverlaysToLastConfig()
        {
            DevFinderStartFreqIndex = _lastDevFinderStartIndex;
            DevFinderStopFreqIndex = _lastDevFinderStopIndex;
        }

        public virtual void UpdateConfigPoints(Point point1, Point point2)
        {
            // Sorts by X so ConfigPoint1 is always the left edge; on equal X both end up as
            // point2. Passing two empty points clears the selection.
            ConfigPoint1 = point1.X < point2.X ? point1 : point2;
            ConfigPoint2 = point1.X < point2.X ? point2 : point1;
        }

        /// <summary>
        /// Returns -1 outside the device range. For example, with min 2400 MHz, 5 px/MHz and graph
        /// left at 60, 2437 MHz gives 60 + 37 * 5 = 245.
        /// </summary>
        protected int AbsolutePixelAtMhz(float mhz)
        {
            DeviceModel deviceModel = IncomingSweepCollection.Instance.MyDeviceModel;
            if (mhz < deviceModel.MyMinFrequencyMhz || mhz > deviceModel.MyMaxFrequencyMhz)
            {
                return -1;
            }

            var MHzOffset = (mhz - deviceModel.MyMinFrequencyMhz);
            var pixels = (int)(MHzOffset * PixelsPerMHz);
            var x = MyGraphRect.Left + pixels;

            return x;
        }

        /// <summary>
        /// Ceiling maps to the top and noise floor to the bottom; -1 outside that range. For
        /// example, with ceiling 256, floor 0, height 256 and top 10, RSSI 200 maps to 56 + 10 =
        /// 66.
        /// </summary>
        protected int AbsolutePixelAtRssi(int rssi)
        {
            if (rssi > MyDataCeiling || rssi < MyNoiseFloor)
            {
                return -1;
            }
            return (int)((MyDataCeiling - rssi) * ((float)MyGraphRect.Height / (MyDataCeiling - MyNoiseFloor))) + MyGraphRect.Top;
        }

        protected virtual Rectangle CalculateGraphRect(Graphics g, int width, int height, bool onScreen)
        {
            // Calculate size of Rect
            float margin = GetLeftMargin(g);
            // The left margin leaves room for the rotated title and the Y labels; the bottom
            // margin may add the label row. The right padding is taken out of the width.
            float margins = GetBottomMargin(onScreen);
            Rectangle graphRect = new Rectangle((int)margin, Padding.Top, width - (int)margin - Padding.Right, height - Padding.Top - (int)margins);
            return graphRect;
        }

        protected virtual void Draw(ViewContext context)
        {
            // Background clears first, grid is drawn over the data, and markers go last so they
            // are not hidden. Config, device-finder and inspector overlays are not part of this
            // base sequence; an override must add them.
            DrawBackground(context);
            DrawData(context);
            DrawGrid(context);
            DrawMarkers(context);
        }

        protected virtual void DrawBackground(ViewContext context)
        {
			using (SolidBrush brush = new SolidBrush(context.MyColorScheme.GraphBackColor))
			{
				// Clears the whole surface to BackColor, then fills only the graph area with
				// GraphBackColor, so the margins keep the outer colour.
				context.MyGraphics.Clear(context.MyColorScheme.BackColor);
				context.MyGraphics.FillRectangle(brush, context.MyGraphRectangle);
			}
        }

        protected virtual void DrawConfigOverlays(ViewContext context)
        {
            if (Point.Empty != ConfigPoint1 && Point.Empty != ConfigPoint2)
            {
                // Shows a split cursor while the zoom menu is open, and resets it to Default once
                // the menu closes, but only if this method set the split cursor.
                if (_zoomMenu.Visible)
                {
                    ConfigCursor = Cursors.VSplit;
                    Cursor = ConfigCursor;
                }
                else if (ConfigCursor == Cursors.VSplit)
                {
                    ConfigCursor = Cursors.Default;
                    Cursor = ConfigCursor;
                }
                DrawConfigFill(context);
                DrawConfigOutline(context);
            }
        }

        protected virtual void DrawData(ViewContext context) { return; }

        protected virtual void DrawDataInspector(ViewContext context) { return; }

        protected virtual void DrawDeviceFinderOverlays(ViewContext context)
        {
            if (DevFinderStopFreqIndex > DevFinderStartFreqIndex)
            {
                // Converts step indices to X positions. For example, width 500 with 250 readings
                // per sweep gives 2 px per step, so indices 50..100 map to left+100..left+200.
                float pixelsPerStep = (float)context.MyGraphRectangle.Width / IncomingSweepCollection.Instance.MyDeviceModel.MyReadingsPerSweep;
                float startFreqXPos = context.MyGraphRectangle.Left + (DevFinderStartFreqIndex * pixelsPerStep);
                float stopFreqXPos = context.MyGraphRectangle.Left + (DevFinderStopFreqIndex * pixelsPerStep);
                Pen borderPen = new Pen(context.MyColorScheme.GraphBorderColor, 1.0f);
                borderPen.DashStyle = DashStyle.Dash;
                context.MyGraphics.DrawLine(borderPen,
                    startFreqXPos, context.MyGraphRectangle.Top,
                    startFreqXPos, context.MyGraphRectangle.Bottom);
                context.MyGraphics.DrawLine(borderPen,
                    stopFreqXPos, context.MyGraphRectangle.Top,
                    stopFreqXPos, context.MyGraphRectangle.Bottom);
                
                // The same pen is reused: dashed border-coloured verticals first, then solid
                // 2-pixel outline-coloured bars along the top and bottom of the range.
                borderPen.Color = context.MyColorScheme.DeviceFinderOutlineColor;
                borderPen.Width = 2.0f;
                borderPen.DashStyle = DashStyle.Solid;
                context.MyGraphics.DrawLine(borderPen,
                    startFreqXPos, context.MyGraphRectangle.Top,
                    stopFreqXPos, context.MyGraphRectangle.Top);
                context.MyGraphics.DrawLine(borderPen,
                    startFreqXPos, context.MyGraphRectangle.Bottom,
                    stopFreqXPos, context.MyGraphRectangle.Bottom);
            }
        }

        protected virtual void DrawGrid(ViewContext context)
        {
			using (Pen borderPen = new Pen(context.MyColorScheme.GraphBorderColor))
			{
				// The border sits one pixel outside the graph area on each side, so the data fill
				// is not covered by it.
				context.MyGraphics.DrawRectangle(borderPen, context.MyGraphRectangle.Left - 1,
                context.MyGraphRectangle.Top - 1, context.MyGraphRectangle.Width + 1,
                context.MyGraphRectangle.Height + 1);
			}
            DrawYAxis(context);
            DrawXAxis(context);
        }

        protected virtual void DrawMarkers(ViewContext context)
        {
            // Only the frequency list is null-checked; the amplitude list is created in the
            // constructor.
            if (MyMarkerCollection == null)
            {
                return;
            }
            DrawFrequencyMarkers(context);
            DrawAmplitudeMarkers(context);
        }

        protected virtual void DrawXAxis(ViewContext context)
        {
            // Any style other than these three draws no X axis.
            switch (_xAxisStyle)
            {
                case XAxisStylesEnum.Wifi:
                    DrawWifiAxis(context);
                    break;
                case XAxisStylesEnum.Zigbee:
                    DrawZigbeeAxis(context);
                    break;
                case XAxisStylesEnum.Frequency:
                    DrawFrequencyAxis(context);
                    break;
            }
        }

        protected virtual void DrawYAxis(ViewContext context)
        {
            // Pixels per amplitude unit, which also decides the label step through
            // GetAmplitudeIncrement.
            float yscale = context.MyGraphRectangle.Height / (DataCeilingAmplitude - NoiseFloorAmplitude);
            int amplitudeIncrement = GetAmplitudeIncrement(yscale);
            // The loop stops one third of an increment below the ceiling. For example, with
            // ceiling -10 and step 10 the limit is about -13.3, so the top line is -20.
            float extraSpace = DataCeilingAmplitude - amplitudeIncrement / 3.0f;
            // Snaps to a multiple of the increment. C# % keeps the sign, so a floor of -110.5 with
            // step 10 gives -110.5 - (-0.5) = -110, which lies just above the floor.
            int startingAmplitude = (int)(NoiseFloorAmplitude - NoiseFloorAmplitude % amplitudeIncrement);

            // Lines alternate, starting with a dashed major line, then a dotted minor line, and so
            // on.
            bool alternate = true;
            DrawYAxisTitle(context);
            for (int i = startingAmplitude; i < extraSpace; i += amplitudeIncrement, alternate = !alternate)
            {
                float yPixel = context.MyGraphRectangle.Top + context.MyGraphRectangle.Height - (i - NoiseFloorAmplitude) * yscale;
                DrawYAxisLabel(context, i, yPixel);
                DrawHorizontalGridLine(context, yPixel, alternate);
                DrawYAxisTick(context, yPixel);
            }
        }

        /// <summary>
        /// Gets the frequency associated with an x-axis location.  X in window space, left = 0.
        /// </summary>
        /// <param name="x">The integer X-axis location to inspect.</param>
        /// <returns>The frequency in MHz which can be directly investigated or passed along to other objects.</returns>
        protected float MhzAtAbsolutePixel(int x)
        {
            // Inverse of AbsolutePixelAtMhz with no clamping; pixels outside the graph give
            // frequencies outside the device range.
            return IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz + (x - MyGraphRect.Left) / PixelsPerMHz;
        }

        /// <summary>
        /// Gets the frequency associated with an x-axis location.  X in graph rect space, left = 0.
        /// </summary>
        /// <param name="pixel">The integer X-axis location to inspect.</param>
        /// <returns>The frequency in MHz which can be directly investigated or passed along to other objects.</returns>
        protected float MhzAtRelativePixel(int pixel)
        {
            return IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz + pixel / PixelsPerMHz;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is drawn until the sweep collection is initialized, because every scale
            // reads its device model.
            if (IncomingSweepCollection.Instance.IsInitialized)
            {
				lock (_paintLock)
				{
					try
					{
						if (MyGraphRect == Rectangle.Empty)
						{
							// Recomputed only after a resize has set the cache to Empty; onScreen
							// true lets a hidden X axis give its label row back to the plot.
							MyGraphRect = CalculateGraphRect(e.Graphics, Width, Height, true);
						}
						var context = new ViewContext(e.Graphics, ColorSchemes.Instance.MyDisplayScheme, MyGraphRect);
						Draw(context);
					}
					catch (System.InvalidOperationException ex)
					{
						// An InvalidOperationException during drawing is logged as a warning and
						// ends this paint without being rethrown.
						Log.Warn(ex.ToString());
					}
				}
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Forces the next paint to recompute the graph area for the new size.
            MyGraphRect = Rectangle.Empty;
        }

        /// <summary>
        /// Gets the rssi associated with a Y-axis pixel
        /// </summary>
        /// <param name="y">
        /// The Y-axis location to inspect in screen space, where y = 0 is the top of the control.</param>
        protected int RssiAtAbsolutePixel(float y)
        {
            // Inverse of AbsolutePixelAtRssi, rounded and unclamped. With the same numbers (top
            // 10, height 256, ceiling 256, floor 0), y = 66 gives 256 - 56 = 200.
            return MyDataCeiling - (int)Math.Round((y - MyGraphRect.Top) / ((float)MyGraphRect.Height / (MyDataCeiling - MyNoiseFloor)));
        }

        /// <summary>
        /// Gets the sweep step index associated with an X-axis pixel
        /// </summary>
        /// <param name="x">The X-axis location to inspect.</param>
        protected int StepIndexAtRelativePixel(int x)
        {
            // Subtracts the graph's left edge, so it takes control X coordinates such as the
            // config points. For example, left 60, width 500 and 250 readings: x = 160 gives 100 /
            // 2 = 50.
            return (int)Math.Round((x - MyGraphRect.Left) / ((float)MyGraphRect.Width / IncomingSweepCollection.Instance.MyDeviceModel.MyReadingsPerSweep));
        }

        protected string TimeToReallyShortTimeString(DateTime time)
        {
            // On whole minutes it strips ":00" and " AM" from the culture's short time, so "10:00
            // AM" becomes "10" and "3:00 PM" becomes "3 PM". Otherwise it returns "00:00:" plus
            // the unpadded second, for example "00:00:5".
            if (time.Second == 0)
            {
                string hh = time.ToShortTimeString();
                hh = hh.Replace(":00", "");
                hh = hh.Replace(" AM", "");
                hh = hh.Trim();

                return hh;
            }
            else
                return "00:00:" + time.Second;
        }

        private int GetAmplitudeIncrement(float yScale)
        {
            // More than 3 px per unit gives a step of 5, more than 1.5 gives 10, otherwise 20. For
            // example, 200 px over 100 units is 2, so the step is 10.
            var amplitudeIncrement = 20;
            if (yScale > 3.0f)
            {
                amplitudeIncrement = 5;
            }
            else if (yScale > 1.5f)
            {
                amplitudeIncrement = 10;
            }
            return amplitudeIncrement;
        }

        private void CreateClassifierMenuItem_Click(object sender, EventArgs e)
        {
            long startIndex = 0;
            long stopIndex = 0;
            // The step indices are taken before the selection is cleared below; without a
            // selection both stay 0 and no event is raised.
            if (ConfigIsDisplayed)
            {
                startIndex = StepIndexAtRelativePixel(ConfigPoint1.X);
                stopIndex = StepIndexAtRelativePixel(ConfigPoint2.X);
            }
            FirstConfigPoint = Point.Empty;
            UpdateConfigPoints(Point.Empty, Point.Empty);
            // A span starting at step index 0 also suppresses the event, because both indices must
            // be non-zero.
            if (startIndex != 0 && stopIndex != 0)
            {
                CreateClassifierEvent.Raise(this, new StartStopIndicesEventArgs((int)startIndex, (int)stopIndex));
            }
            // Repaints so the shading of the cleared selection disappears.
            Invalidate();
        }

        private void AggressiveColorsMenuItem_Click(object sender, EventArgs e)
        {
            _aggressiveColorsMenuItem.Checked = true;
            _classicColorsMenuItem.Checked = false;

            // Stores the choice in user settings, then fires DataWindow's time-span-altered event
            // so that event's listeners pick up the new colour style.
            Properties.Settings.Default.DensityClassicColorStyle = _classicColorsMenuItem.Checked;
            DataWindow.Instance.InvokeTimeSpanAlteredEvent();
        }

        private void ClassicColorsMenuItem_Click(object sender, EventArgs e)
        {
            _aggressiveColorsMenuItem.Checked = false;
            _classicColorsMenuItem.Checked = true;

            Properties.Settings.Default.DensityClassicColorStyle = _classicColorsMenuItem.Checked;
            DataWindow.Instance.InvokeTimeSpanAlteredEvent();
        }

        private void PlaceAmplitudeMarkerMenuItem_Click(object sender, EventArgs e)
        {
            Log.Info("Adding an amplitude marker");
            // Converts the clicked Y to an RSSI and appends it to the active device's list; the
            // next line makes that list the one drawn.
            MyAmplitudesDictionary[WiSpyDeviceManager.Instance.MyActiveDevice.Description].Add(RssiAtAbsolutePixel(MyMostRecentMouseClicks[1].Y));
            MyAmplituedMarkerRssiList = MyAmplitudesDictionary[WiSpyDeviceManager.Instance.MyActiveDevice.Description];
        }

        private void PlaceFreqMarkerMenuItem_Click(object sender, EventArgs e)
        {
            Log.Info("Adding a frequency marker");

            // Offset from the graph's left edge, which MhzAtRelativePixel expects.
            int vertTickIndex = (MyMostRecentMouseClicks[1].X - MyGraphRect.Left);

            // The colour index uses the count of the current MyMarkerCollection, read before it is
            // reassigned; for example, a third marker (count 2) gets palette entry 2.
            MyMarkersDictionary[WiSpyDeviceManager.Instance.MyActiveDevice.Description].Add(new Marker(MhzAtRelativePixel(vertTickIndex),
                _markerColors[MyMarkerCollection.Count % _markerColors.Length]));

            MyMarkerCollection = MyMarkersDictionary[WiSpyDeviceManager.Instance.MyActiveDevice.Description];
        }

        private void ReleaseFrequencyItem()
        {
            // Unchecks the item and re-enables it so the user can pick it again.
            _frequencyLabelMenuItem.Checked = false;
            _frequencyLabelMenuItem.Enabled = true;
        }

        private void ReleaseWifiItem()
        {
            _wifiLabelMenuItem.Checked = false;
            _wifiLabelMenuItem.Enabled = true;
        }

        private void ReleaseZigbeeItem()
        {
            _zigbeeLabelMenuItem.Checked = false;
            _zigbeeLabelMenuItem.Enabled = true;
        }

        private void ZoomMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Only a click elsewhere in the application drops the selection; closing through a
            // menu item leaves clearing to that item's handler.
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                FirstConfigPoint = Point.Empty;
                UpdateConfigPoints(Point.Empty, Point.Empty);
            }
        }

        private void DrawYAxisLabel(ViewContext context, int amplitude, float yPixel)
        {
            SolidBrush brush = new SolidBrush(context.MyColorScheme.YAxisColor);

            // With classic colours off, each label is tinted by the same colour algorithm from the
            // noise floor to the max colour amplitude.
            if (!Properties.Settings.Default.DensityClassicColorStyle)
            {
                brush.Color = ColorCalculator.GetColorUsingAlgorithm(amplitude, NoiseFloorAmplitude, MyMaxColorAmplitude, false);
            }

            SizeF labelSize = context.MyGraphics.MeasureString(amplitude.ToString(), this.Font);
            // Right-aligned one spacing left of the graph and vertically centred on its grid line.
            context.MyGraphics.DrawString(amplitude.ToString(), this.Font, brush, context.MyGraphRectangle.Left - MySpacing - labelSize.Width, yPixel - labelSize.Height / 2);
        }

        private void DrawAmplitudeMarkers(ViewContext context)
        {
            // Draws one red line across the full graph width for each stored RSSI.
            foreach (var rssi in MyAmplituedMarkerRssiList)
            {
                var y = AbsolutePixelAtRssi(rssi);
				using (Pen borderPen = new Pen(Color.Red, 1.0f))
				{
					context.MyGraphics.DrawLine(borderPen,
					context.MyGraphRectangle.Left, y,
					context.MyGraphRectangle.Right, y);
				}
            }
        }

        private void DrawChannelLabel(ViewContext context, Channel channel, SolidBrush brush)
        {
            float pixelsPerMhz = context.MyGraphRectangle.Width / (IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz - IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz);
            float labelY = context.MyGraphRectangle.Bottom + MySpacing;

            // Centres the channel number under the channel's mid-frequency. For example, 2401–2423
            // MHz centres at 2412; with min 2400 and 5 px/MHz that is left+60, minus half the text
            // width.
            float centerMhz = (channel.MaxFreqMhz + channel.MinFreqMhz) / 2;
            float labelX = context.MyGraphRectangle.Left + (centerMhz - IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz) * pixelsPerMhz;
            labelX -= context.MyGraphics.MeasureString(channel.ChannelNumber.ToString(), this.Font).Width / 2;

            context.MyGraphics.DrawString(channel.ChannelNumber.ToString(), this.Font, brush, labelX, labelY);
        }

        private void DrawConfigFill(ViewContext context)
        {
			using (SolidBrush ConfigBrush = new SolidBrush(context.MyColorScheme.ConfigFillColor))
			{
				// Shades everything outside the selection, from the graph's left edge to
				// ConfigPoint1 and from ConfigPoint2 to the right edge, leaving the chosen span
				// unshaded.
				context.MyGraphics.FillRectangle(ConfigBrush, context.MyGraphRectangle.Left, context.MyGraphRectangle.Top, ConfigPoint1.X - context.MyGraphRectangle.Left, context.MyGraphRectangle.Height - 1);
				context.MyGraphics.FillRectangle(ConfigBrush, ConfigPoint2.X, context.MyGraphRectangle.Top, context.MyGraphRectangle.Right - ConfigPoint2.X, context.MyGraphRectangle.Height - 1);
			}
        }

        private void DrawConfigOutline(ViewContext context)
        {
			using (Pen ConfigPen = new Pen(context.MyColorScheme.ConfigOutlineColor, 1.0f))
			{
				context.MyGraphics.DrawLine(ConfigPen, ConfigPoint1.X, context.MyGraphRectangle.Top, ConfigPoint1.X, context.MyGraphRectangle.Bottom - 1);
				context.MyGraphics.DrawLine(ConfigPen, ConfigPoint2.X, context.MyGraphRectangle.Top, ConfigPoint2.X, context.MyGraphRectangle.Bottom - 1);
			}
        }

        private void DrawVerticalGridLine(ViewContext context, Pen pen, float x)
        {
            // Changes the caller's pen colour and dash style; DrawXAxisTick sets them again, so
            // the order of those two calls decides how each line looks.
            pen.Color = context.MyColorScheme.MinorGridColor;
            pen.DashStyle = DashStyle.Dot;

            context.MyGraphics.DrawLine(pen, x,
                context.MyGraphRectangle.Top + 1, x,
                context.MyGraphRectangle.Bottom + 1);
        }

        private void DrawFrequencyMarkers(ViewContext context)
        {
            foreach (var n in MyMarkerCollection)
            {
                var markerFrequency = n.Frequency; 
                // Despite its name, y holds an X pixel; markers outside the device range return -1
                // and are skipped.
                var y = AbsolutePixelAtMhz(markerFrequency);
                if (y == -1)
                {
                    continue;
                }
				using (Pen borderPen = new Pen(n.MyColor, 1.0f))
				{
					context.MyGraphics.DrawLine(borderPen, y, context.MyGraphRectangle.Top, y, context.MyGraphRectangle.Bottom - 1);
				}
            }
        }

        private void DrawFrequencyAxis(ViewContext context)
        {
            int labelCount = 0;
            float pixelsPerMhz = context.MyGraphRectangle.Width / (IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz - IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz);

            int step = 1;
            // Picks the label step from label density; for example, 5 px/MHz falls below 7 and
            // gives a step of 10 MHz.
            if (pixelsPerMhz < 2.0f)
            {
                step = 50;
            }
            else if (pixelsPerMhz < 4.0f)
            {
                step = 20;
            }
            else if (pixelsPerMhz < 7.0f)
            {
                step = 10;
            }
            else if (pixelsPerMhz < 15.0f)
            {
                step = 5;
            }
            else if (pixelsPerMhz < 30.0f)
            {
                step = 2;
            }
            // First label is the next step multiple above the minimum, skipped if within half a
            // step of it. With step 10: min 2402 gives 2410 (8 ≥ 5, kept); min 2407 gives 2410,
            // then 3 < 5 moves it to 2420.
            int freq = (int)(IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz - (IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz % step) + step);
            if ((freq - IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz) < (step / 2.0f))
            {
                freq += step;
            }
            SolidBrush brush = new SolidBrush(context.MyColorScheme.XAxisColor);
            Pen pen = new Pen(context.MyColorScheme.MinorGridColor);
            
            // Stops half a step before the maximum so the last label does not sit on the right
            // border.
            for (; freq <= IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz - step / 2.0f; freq += step, labelCount++)
            {
                float x = MyGraphRect.Left + (freq - IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz) * pixelsPerMhz;
                DrawVerticalGridLine(context, pen, x);
                DrawXAxisTick(context, pen, x);

                if (XAxisVisible)
                {
                    float labelY = context.MyGraphRectangle.Bottom + MySpacing;
                    x -= context.MyGraphics.MeasureString(freq.ToString(), this.Font).Width / 2;
                    context.MyGraphics.DrawString(freq.ToString(), this.Font, brush, x, labelY);
                }
            }

            // The caption shares the label row and is written only when fewer than five numeric
            // labels were produced.
            if (XAxisVisible && labelCount < 5)
            {
                context.MyGraphics.DrawString("Freq (MHz)", this.Font, brush, MyGraphRect.Left, context.MyGraphRectangle.Bottom + MySpacing);
            }
        }

        private void DrawHorizontalGridLine(ViewContext context, float y, bool alternate)
        {
            Pen pen = new Pen(context.MyColorScheme.MinorGridColor);
            // Major lines are dashed and minor lines dotted, following the alternation set in
            // DrawYAxis.
            pen.Color = alternate ? context.MyColorScheme.MajorGridColor : context.MyColorScheme.MinorGridColor;
            pen.DashStyle = alternate ? DashStyle.Dash : DashStyle.Dot;

            context.MyGraphics.DrawLine(pen, context.MyGraphRectangle.Left, y,
                context.MyGraphRectangle.Right, y);
        }

        private void DrawYAxisTick(ViewContext context, float y)
        {
            Pen pen = new Pen(context.MyColorScheme.MinorGridColor);
            pen.Color = context.MyColorScheme.TickColor;
            pen.DashStyle = DashStyle.Solid;

            // Tick from 3 pixels left of the graph edge to 1 pixel inside it.
            context.MyGraphics.DrawLine(pen, context.MyGraphRectangle.Left - 3, y,
                context.MyGraphRectangle.Left + 1, y);
        }

        private void DrawYAxisTitle(ViewContext context)
        {
            SolidBrush brush = new SolidBrush(context.MyColorScheme.YAxisColor);

            // Half of the graph height plus the title's width: after the 270-degree turn the text
            // runs upward from this point, which centres it vertically.
            float titleY = (context.MyGraphRectangle.Height + context.MyGraphics.MeasureString(ResourceService.GetString("idc_SpectrumAnalyzerView_AmplitudeLabel"), this.Font).Width) / 2 + context.MyGraphRectangle.Top;
            {
                var padding = Padding;
                PointF origin = new PointF(padding.Left, titleY);
                Matrix BgMatrix = new Matrix();
                BgMatrix.RotateAt(270, origin);
                context.MyGraphics.Transform = BgMatrix;

                context.MyGraphics.DrawString(ResourceService.GetString("idc_SpectrumAnalyzerView_AmplitudeLabel"), this.Font, brush, Padding.Left, titleY);
                // A further 90 degrees on the same matrix makes a full turn, so drawing after this
                // is unrotated.
                BgMatrix.RotateAt(90, origin);
                context.MyGraphics.Transform = BgMatrix;
            }
        }

        private void DrawXAxisTick(ViewContext context, Pen pen, float x)
        {
            pen.Color = context.MyColorScheme.TickColor;
            pen.DashStyle = DashStyle.Solid;

            // Tick spans 2 pixels above and below the bottom edge.
            context.MyGraphics.DrawLine(pen, x, context.MyGraphRectangle.Bottom - 2, x, context.MyGraphRectangle.Bottom + 2);
        }

        private void DrawWifiAxis(ViewContext context)
        {
            int labelCount = 0;
            // Draws only channel labels, with no grid lines or ticks; when the axis is hidden
            // nothing is drawn.
            if (WifiChannels != null && XAxisVisible)
            {
                lock (MyWifiChannelsLock)
                {
                    SolidBrush brush = new SolidBrush(context.MyColorScheme.XAxisColor);
                    foreach (Channel channel in WifiChannels)
                    {
                        DrawChannelLabel(context, channel, brush);
                        labelCount++;
                    }
                    
                    if (XAxisVisible && labelCount < 5)
                    {
                        context.MyGraphics.DrawString("WiFi", this.Font, brush, MyGraphRect.Left, context.MyGraphRectangle.Bottom + MySpacing);
                    }
                }

            }
        }

        private void DrawZigbeeAxis(ViewContext context)
        {
            float pixelsPerMhz = context.MyGraphRectangle.Width / (IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz - IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz);
            int channelsDrawn = 0;
            if (ZigbeeChannels != null)
            {
                lock (MyZigbeeChannelsLock)
                {
                    SolidBrush brush = new SolidBrush(context.MyColorScheme.XAxisColor);
                    Pen pen = new Pen(context.MyColorScheme.MinorGridColor);
                    if (ZigbeeChannels.Count > 0)
                    {
                        foreach (Channel channel in ZigbeeChannels)
                        {
                            // Grid line and tick sit at each channel's upper edge, while the label
                            // is centred on the channel.
                            float x = context.MyGraphRectangle.Left + (channel.MaxFreqMhz - IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz) * pixelsPerMhz;

                            DrawVerticalGridLine(context, pen, x);
                            DrawXAxisTick(context, pen, x);

                            if (XAxisVisible)
                            {
                                DrawChannelLabel(context, channel, brush);
                            }
                            channelsDrawn++;
                        }
                    }

                    // The caption threshold here is seven drawn channels, unlike five on the other
                    // axes.
                    if (XAxisVisible && channelsDrawn < 7)
                    {
                        context.MyGraphics.DrawString("ZigBee", this.Font, brush, MyGraphRect.Left, context.MyGraphRectangle.Bottom + MySpacing);
                    }
                }
            }
        }

        private void SelectFrequencyItem()
        {
            // The current choice is checked and disabled so it cannot be clicked again.
            _frequencyLabelMenuItem.Checked = true;
            _frequencyLabelMenuItem.Enabled = false;
        }

        private void SelectWifiItem()
        {
            _wifiLabelMenuItem.Checked = true;
            _wifiLabelMenuItem.Enabled = false;
        }

        private void SelectZigbeeItem()
        {
            _zigbeeLabelMenuItem.Checked = true;
            _zigbeeLabelMenuItem.Enabled = false;
        }

        private void FreqScopeMenuItem_Click(object sender, EventArgs e)
        {
            long startIndex = 0;
            long stopIndex = 0;
            if (ConfigIsDisplayed)
            {
                startIndex = StepIndexAtRelativePixel(ConfigPoint1.X);
                stopIndex = StepIndexAtRelativePixel(ConfigPoint2.X);
            }
            // Same flow as CreateClassifierMenuItem_Click: read the indices, clear the selection,
            // raise the event only when both indices are non-zero, then repaint.
            FirstConfigPoint = Point.Empty;
            UpdateConfigPoints(Point.Empty, Point.Empty);
            if (startIndex != 0 && stopIndex != 0)
            {
                DeviceFinderZoomEvent.Raise(this, new StartStopIndicesEventArgs((int)startIndex, (int)stopIndex));
            }
            Invalidate();
        }

        private float GetBottomMargin(bool onScreen)
        {
            float margin = Padding.Bottom;
            // Reserves the label row when the axis is visible or when rendering off-screen for
            // reports; its height is the font's point size plus two spacings.
            if (XAxisVisible || !onScreen)
            {
                margin += this.Font.SizeInPoints + MySpacing * 2;
            }
            return margin;
        }

        private float GetLeftMargin(Graphics g)
        {
            // Room for the rotated title (about one line of font height) plus the measured width
            // of the word "Amplitude", with two spacings.
            return Padding.Left + this.Font.SizeInPoints + g.MeasureString("Amplitude", this.Font).Width + MySpacing * 2;
        }
        private void InitializeAmplitudeMarkers()
        {
            // Starts empty so DrawAmplitudeMarkers can iterate it before any marker is placed.
            MyAmplituedMarkerRssiList = new List<int>();
        }

        /// <summary>
        /// Builds both menus. _zoomMenu is not attached as this control's ContextMenuStrip here;
        /// DrawConfigOverlays reads its Visible state to pick the cursor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._zoomMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._zoomInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._freqScopeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._returnTo24MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._frequencyLabelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._wifiLabelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zigbeeLabelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._labelSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._aggressiveColorsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._classicColorsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._markerSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._placeFreqMarkerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._placeAmplitudeMarkerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._clearMarkersMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomMenu.SuspendLayout();
            this._contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // _zoomMenu
            // 
            this._zoomMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._zoomInMenuItem,
            this._freqScopeMenuItem,
            this._returnTo24MenuItem});
            this._zoomMenu.Name = "WifiMenu";
            this._zoomMenu.Size = new System.Drawing.Size(237, 70);
            this._zoomMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.ZoomMenu_Closed);
            // 
            // _zoomInMenuItem
            // 
            this._zoomInMenuItem.Name = "mnuZoomIn";
            this._zoomInMenuItem.Size = new System.Drawing.Size(236, 22);
            this._zoomInMenuItem.Text = "idc_SpectrumAnalyzerView_ZoomInMenuItem";
            this._zoomInMenuItem.Click += new System.EventHandler(this.ZoomInMenuItem_Click);
            // 
            // _freqScopeMenuItem
            // 
            this._freqScopeMenuItem.Name = "_freqScopeMenuItem";
            this._freqScopeMenuItem.Size = new System.Drawing.Size(236, 22);
            this._freqScopeMenuItem.Text = "Enter Device Finder";
            this._freqScopeMenuItem.Visible = false;
            this._freqScopeMenuItem.Click += new System.EventHandler(this.FreqScopeMenuItem_Click);
            // 
            // _returnTo24MenuItem
            // 
            this._returnTo24MenuItem.Name = "_returnTo24MenuItem";
            this._returnTo24MenuItem.Size = new System.Drawing.Size(236, 22);
            this._returnTo24MenuItem.Text = "idc_SpectrumAnalyzerView_ReturnFullViewMenuItem";
            this._returnTo24MenuItem.Click += new System.EventHandler(this.CreateClassifierMenuItem_Click);
            // 
            // _contextMenu
            // 
            this._contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._frequencyLabelMenuItem,
            this._wifiLabelMenuItem,
            this._zigbeeLabelMenuItem,
            this._labelSeparator,
            this._aggressiveColorsMenuItem,
            this._classicColorsMenuItem,
            this._markerSeparator,
            this._placeFreqMarkerMenuItem,
            this._placeAmplitudeMarkerMenuItem,
            this._clearMarkersMenuItem});
            this._contextMenu.Name = "SAContextMenu";
            this._contextMenu.Size = new System.Drawing.Size(208, 214);
            this._contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_Opening);
            // 
            // _frequencyLabelMenuItem
            // 
            this._frequencyLabelMenuItem.CheckOnClick = true;
            this._frequencyLabelMenuItem.Name = "mnuIndicateFrequency";
            this._frequencyLabelMenuItem.Size = new System.Drawing.Size(207, 22);
            this._frequencyLabelMenuItem.Text = "Freq (MHz)";
            this._frequencyLabelMenuItem.Click += new System.EventHandler(this.XAxisLabelMenuItem_Click);
            // 
            // _wifiLabelMenuItem
            // 
            this._wifiLabelMenuItem.Name = "mnuViewZigbee";
            this._wifiLabelMenuItem.Size = new System.Drawing.Size(207, 22);
            this._wifiLabelMenuItem.Text = "WiFi";
            this._wifiLabelMenuItem.Click += new System.EventHandler(this.XAxisLabelMenuItem_Click);
            // 
            // _zigbeeLabelMenuItem
            // 
            this._zigbeeLabelMenuItem.Name = "mnuViewFreqMHz";
            this._zigbeeLabelMenuItem.Size = new System.Drawing.Size(207, 22);
            this._zigbeeLabelMenuItem.Text = "ZigBee";
            this._zigbeeLabelMenuItem.Click += new System.EventHandler(this.XAxisLabelMenuItem_Click);
            // 
            // _labelSeparator
            // 
            this._labelSeparator.Name = "toolStripMenuItem3";
            this._labelSeparator.Size = new System.Drawing.Size(204, 6);
            // 
            // _aggressiveColorsMenuItem
            // 
            this._aggressiveColorsMenuItem.Checked = true;
            this._aggressiveColorsMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this._aggressiveColorsMenuItem.Name = "_aggressiveColorsMenuItem";
            this._aggressiveColorsMenuItem.Size = new System.Drawing.Size(207, 22);
            this._aggressiveColorsMenuItem.Text = "idc_SpectrumAnalyzerView_AggressiveColorsMenuItem";
            this._aggressiveColorsMenuItem.Click += new System.EventHandler(this.AggressiveColorsMenuItem_Click);
            // 
            // _classicColorsMenuItem
            // 
            this._classicColorsMenuItem.Name = "_classicColorsMenuItem";
            this._classicColorsMenuItem.Size = new System.Drawing.Size(207, 22);
            this._classicColorsMenuItem.Text = "Classic Colors";
            this._classicColorsMenuItem.Click += new System.EventHandler(this.ClassicColorsMenuItem_Click);
            // 
            // _markerSeparator
            // 
            this._markerSeparator.Name = "toolStripMenuItem2";
            this._markerSeparator.Size = new System.Drawing.Size(204, 6);
            // 
            // _placeFreqMarkerMenuItem
            // 
            this._placeFreqMarkerMenuItem.Name = "mnuPlaceFreqMarker";
            this._placeFreqMarkerMenuItem.Size = new System.Drawing.Size(207, 22);
            this._placeFreqMarkerMenuItem.Text = "Adding a frequency marker";
            this._placeFreqMarkerMenuItem.Click += new System.EventHandler(this.PlaceFreqMarkerMenuItem_Click);
            // 
            // _placeAmplitudeMarkerMenuItem
            // 
            this._placeAmplitudeMarkerMenuItem.Name = "mnuPlaceAmplitudeMarker";
            this._placeAmplitudeMarkerMenuItem.Size = new System.Drawing.Size(207, 22);
            this._placeAmplitudeMarkerMenuItem.Text = "Adding an amplitude marker";
            this._placeAmplitudeMarkerMenuItem.Click += new System.EventHandler(this.PlaceAmplitudeMarkerMenuItem_Click);
            // 
            // _clearMarkersMenuItem
            // 
            this._clearMarkersMenuItem.Name = "mnuDeleteMarker";
            this._clearMarkersMenuItem.Size = new System.Drawing.Size(207, 22);
            this._clearMarkersMenuItem.Text = "idc_SpectrumAnalyzerView_ClearMarkersMenu";
            this._clearMarkersMenuItem.Visible = false;
            this._clearMarkersMenuItem.Click += new System.EventHandler(this.ClearMarkersMenuItem_Click);
            // 
            // SpectrumAnalyzerView
            // 
            this.Name = "SpectrumAnalyzerView";
            this._zoomMenu.ResumeLayout(false);
            this._contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void UpdateXAxisMenuItems(XAxisStylesEnum style)
        {
            // Exactly one of the three items ends up checked and disabled; any other style value
            // leaves the menu as it was.
            switch (style)
            {
                case XAxisStylesEnum.Wifi:
                    SelectWifiItem();
                    ReleaseFrequencyItem();
                    ReleaseZigbeeItem();
                    break;
                case XAxisStylesEnum.Zigbee:
                    SelectZigbeeItem();
                    ReleaseWifiItem();
                    ReleaseFrequencyItem();
                    break;
                case XAxisStylesEnum.Frequency:
                    SelectFrequencyItem();
                    ReleaseWifiItem();
                    ReleaseZigbeeItem();
                    break;
            }
        }

        private void ClearMarkersMenuItem_Click(object sender, EventArgs e)
        {
            // Empties the lists in place; since MyMarkerCollection can be the same list as a
            // dictionary entry, that device's stored markers are emptied too.
            while (MyMarkerCollection.Count > 0)
            {
                MyMarkerCollection.RemoveAt(0);
            }
            while (MyAmplituedMarkerRssiList.Count > 0)
            {
                MyAmplituedMarkerRssiList.RemoveAt(0);
            }
        }

        private void ZoomToPixels(int startPixel, int stopPixel)
        {
            // Orders the pixels so the lower frequency comes first; equal pixels give a zero span,
            // which ConfigureHardware ignores.
            if (startPixel < stopPixel)
            {
                ConfigureHardware(MhzAtAbsolutePixel(startPixel), MhzAtAbsolutePixel(stopPixel));
            }
            else
            {
                ConfigureHardware(MhzAtAbsolutePixel(stopPixel), MhzAtAbsolutePixel(startPixel));
            }
        }

        private void XAxisLabelMenuItem_Click(object sender, EventArgs e)
        {
            // Subscribers receive the item's Text, such as "Freq (MHz)", "WiFi" or "ZigBee", as
            // the sender.
            XAxisLabelChangedEvent.Raise(((ToolStripMenuItem)sender).Text, e);
        }

        private void UpdateColorMenuChecks(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Makes the two colour items match the saved setting so exactly one of them is
            // checked.
            _aggressiveColorsMenuItem.Checked = !Properties.Settings.Default.DensityClassicColorStyle;
            _classicColorsMenuItem.Checked = Properties.Settings.Default.DensityClassicColorStyle;
        }

        private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The clear item is shown only when frequency markers exist; amplitude markers alone
            // do not show it.
            _clearMarkersMenuItem.Visible = MyMarkerCollection.Count > 0;
        }

        private void ZoomInMenuItem_Click(object sender, EventArgs e)
        {
            // Retunes the hardware to the selected span, then clears the selection and raises
            // ZoomRequestedEvent in every case.
            if (ConfigIsDisplayed)
            {
                ZoomToPixels(ConfigPoint1.X, ConfigPoint2.X);
            }
            UpdateConfigPoints(Point.Empty, Point.Empty);
            FirstConfigPoint = Point.Empty;
            ZoomRequestedEvent.Raise(this, EventArgs.Empty);
        }
    }
}
