/*
 * Draws a spectrum density graph and handles mouse input on it. The graph layers are a colour
 * density bitmap, current, average and max traces, an outline, network shapes with SSID boxes, a
 * hover signature and an inspector box. Other code sets the data through public properties. Draw
 * paints the background, grid and axes, then takes the density map's data lock and paints the data
 * layers from bottom to top. A left press sets a fixed anchor, and every move or press updates a
 * free point clamped to the graph. Once the two are more than 10 pixels apart, mouse-up opens a
 * context menu whose items turn that span into step indices or frequencies and raise events. RSSI
 * and dBm are linked linearly here, with two RSSI units per dBm.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.View.Classifier;
using RalnoVan.View.DataContext;
using RalnoVan.Wifi.IeParser;

#endregion

namespace RalnoVan.View
{
  /// <summary>
  /// Extends FrequencyGraphView, which supplies the axis builders, the grid and line painters, the
  /// mouse-args field, ItsViewContext and the classifier event. This class adds the
  /// density-specific layers and the range-selection menu.
  /// </summary>
  public class DensityView : FrequencyGraphView
  {
    #region Instance Variables

    #region Public

    /// <summary>
    /// Raised by zoomToDeviceFinder with the start and stop sweep-step indices of the selected
    /// span. It is raised only when stop is greater than start.
    /// </summary>
    public RegisteredEventHandler<StartStopIndicesEventArgs> DeviceFinderZoomEvent =
      new RegisteredEventHandler<StartStopIndicesEventArgs>();

    /// <summary>
    /// Raised by zoomToNewConfig with the minimum and maximum frequencies in MHz under the left and
    /// right overlay edges.
    /// </summary>
    public RegisteredEventHandler<FrequencySpanEventArgs> ZoomToNewConfigEvent =
      new RegisteredEventHandler<FrequencySpanEventArgs>();

    #endregion Public

    /// <summary>
    /// Composite format string for the device-search menu text. SetClassifierToolStripEnableFlag
    /// fills its placeholder with an empty string when the item is enabled, and with another
    /// settings string when it is disabled.
    /// </summary>
    private readonly string fItsSearchForDeviceTextFormat = my.Settings.ag(1830);
    private AmplitudeDefinition fItsAmplitudeDefinition;
    private bool fItsBluetoothIsUsableWithGraphFlag;

    private ConfigDataDefinition fItsConfigDataDefinition;
    private DensityMapDefinition fItsDensityMapDefinition;
    private readonly Logger fItsDensityViewLogger;
    private IContainer fItsIContainer;
    private ContextMenuStrip fItsMenuStrip;
    private ToolStripMenuItem fItsOverlayCreationToolStripMenuItem;
    private ToolStripMenuItem fItsDeviceFinderZoomToolStripMenuItem;
    private ToolStripMenuItem fItsSearchForDeviceToolStripMenuItem;
    private Color fItsAverageLineColor;
    private BluetoothDataDefinition fItsBluetoothDataDefinition;
    /// <summary>
    /// Anchor of the drag selection, taken from the location of a left press inside the graph.
    /// Point.Empty means no anchor is set.
    /// </summary>
    private Point fItsConfigOverlayFixed = Point.Empty;
    /// <summary>
    /// Moving end of the drag selection, clamped to the graph rectangle on every mouse move and
    /// press. Point.Empty means it has been cleared.
    /// </summary>
    private Point fItsConfigOverlayFree = Point.Empty;
    private Color fItsCurrentLineColor;
    private DensityTraceDefinition fItsDensityTraceDefinition;
    /// <summary>
    /// Start of the device-finder span as a sweep-step index. It is filled from the overlay's left
    /// edge, or it keeps its last value when no overlay exists.
    /// </summary>
    private int fItsDeviceFinderStartFreqIndex;
    private int fItsDeviceFinderStopFreqIndex;
    private bool fItsDisplayAverageOverlayFlag;
    private bool fItsDisplayAverageTraceFlag;
    private bool fItsDisplayCurrentOverlayFlag;
    private bool fItsDisplayCurrentTraceFlag;
    private bool fItsDisplayDensityFlag;
    private bool fItsDisplayDeviceFinderOverlayFlag;
    private bool fItsDisplayMaxOverlayFlag;
    private bool fItsDisplayMaxTraceFlag;
    private bool fItsDisplayNetworksFlag;
    private bool fItsDisplayOutlineFlag;
    private bool fItsDisplayTransmittersFlag;
    private int fItsDrawSignatureHeight;
    private int fItsInspectorLeftBorder;
    private int fItsInspectorRightBorder;
    private int fItsInspectorXMid;
    private Color fItsMaxLineColor;
    private int fItsNumDbmLabels;
    /// <summary>
    /// Outline heights in RSSI units above the graph bottom, one per sweep step. Null means
    /// drawOutline skips the outline.
    /// </summary>
    private List<int> fItsOutlineLine;
    /// <summary>
    /// MHz-per-entry factor for the signature tick line, received from the classifier event.
    /// drawSelectedSignatures multiplies it by pixels per MHz to space the signature points.
    /// </summary>
    private float fItsPixelsPerFreqRes;
    /// <summary>
    /// Signature height received from the classifier event. drawSelectedSignatures uses it as the
    /// reference RSSI for the visibility threshold and the vertical padding.
    /// </summary>
    private int fItsRssiMaxIndex;
    private bool fItsSignatureInBounds;
    private bool fItsSignatureIsSelected;
    /// <summary>
    /// RSSI value per entry of the selected signature. drawSelectedSignatures trims it to the
    /// entries above a threshold before drawing it.
    /// </summary>
    private int[] fItsSignatureTickLine;
    private List<TransmitterDataDefinition> fItsTransmitterDataDefinitions;
    private object fItsWifiTableDataLock;
    /// <summary>
    /// Spacing of the Y-axis labels in dBm, chosen by computeIntervals from the sequence 1, 2, 5,
    /// 10, 20, 50 and so on.
    /// </summary>
    private float fItsDbmInterval;
    private IEnumerable<WifiTableRow> fItsWifiTableData;
    #endregion Instance Variables

    #region Constructors

    public DensityView()
    {
      // Must run first, because InitDensityView sets Visible on a menu item that
      // InitializeComponent creates.
      InitializeComponent();
      // The lock object exists before any caller can take it through ItsWifiTableDataLock, so
      // drawNetworks never locks on null.
      ItsWifiTableDataLock = new object();
      fItsDensityViewLogger = new Logger(this);
      InitDensityView();
    }

    #endregion Constructors

    #region Instance Properties (Public)
    /// <summary>
    /// The Bluetooth hover shape and the selected-signature drawing exclude each other. Setting
    /// this flag clears the signature selection, and the classifier handler clears this flag.
    /// </summary>
    public bool ItsHasBluetoothSignatureFlag
    {
      private get { return fItsBluetoothIsUsableWithGraphFlag;}
      set
      {
        fItsBluetoothIsUsableWithGraphFlag = value;
        fItsSignatureIsSelected = false;
      }
    }

    public AmplitudeDefinition ItsAmplitudeDefinition
    {
      get { return fItsAmplitudeDefinition;}
      set
        {
        fItsAmplitudeDefinition = value;
        // Sets the graph's top value from the maximum RSSI. For example, RSSI 228 gives 228 / 2 −
        // 134 = −20 dBm. Setting ItsRequestYAxisRedraw makes the next Draw rebuild the labels.
        ItsMaxYValue = convertRssiToDbm(value.ItsMaxRssi);
        ItsRequestYAxisRedraw = true;
        }
    }

    /// <summary>
    /// Span in dBm from the noise floor up to the trace maximum, which computeIntervals spreads
    /// over the graph height. For example, −20 − (−110) gives 90.
    /// </summary>
    protected float ItsAmplitudeDelta
    {
      get
        {
        return ItsDensityTraceDefinition.ItsMaxAmplitudeDbm - ItsConfigDataDefinition.ItsNoiseFloorDbm;
        }
    }

    public Color ItsAverageLineColor
    {
      get { return fItsAverageLineColor; }
      set { fItsAverageLineColor = value; }
    }

    public BluetoothDataDefinition ItsBluetoothDataDefinition
    {
      private get { return fItsBluetoothDataDefinition; }
      set { fItsBluetoothDataDefinition = value; }
    }

    public ConfigDataDefinition ItsConfigDataDefinition
    {
      get { return fItsConfigDataDefinition; }
      set
      {
        fItsConfigDataDefinition = value;
        // The graph's bottom value always follows the configuration's noise floor, so a null value
        // here throws.
        ItsMinYValue = ItsConfigDataDefinition.ItsNoiseFloorDbm;
      }
    }

    public Color ItsCurrentLineColor
    {
      get { return fItsCurrentLineColor; }
      set { fItsCurrentLineColor = value; }
    }

    /// <summary>
    /// Swaps the density map while holding the outgoing map's data lock. Draw holds that same lock
    /// while it paints, so the map cannot change halfway through a frame. When no map is set yet,
    /// there is nothing to wait for.
    /// </summary>
    public DensityMapDefinition ItsDensityMapDefinition
    {
      get { return fItsDensityMapDefinition; }
      set
        {
        if (ItsDensityMapDefinition != null)
          {
          lock (ItsDensityMapDefinition.ItsDataLock)
            {
            fItsDensityMapDefinition = value;
            }
          }
        else
          {
          fItsDensityMapDefinition = value;
          }
        }
    }

    public DensityTraceDefinition ItsDensityTraceDefinition
    {
      get { return fItsDensityTraceDefinition; }
      set { fItsDensityTraceDefinition = value; }
    }

    public int ItsDeviceFinderStartFreqIndex
    {
      get { return fItsDeviceFinderStartFreqIndex; }
      set { fItsDeviceFinderStartFreqIndex = value; }
    }

    public int ItsDeviceFinderStopFreqIndex
    {
      get { return fItsDeviceFinderStopFreqIndex; }
      set { fItsDeviceFinderStopFreqIndex = value; }
    }

    public bool ItsDisplayAverageOverlayFlag
    {
      get { return fItsDisplayAverageOverlayFlag; }
      set { fItsDisplayAverageOverlayFlag = value; }
    }

    public bool ItsDisplayAverageTraceFlag
    {
      get { return fItsDisplayAverageTraceFlag; }
      set { fItsDisplayAverageTraceFlag = value; }
    }

    public bool ItsDisplayCurrentOverlayFlag
    {
      get { return fItsDisplayCurrentOverlayFlag; }
      set { fItsDisplayCurrentOverlayFlag = value; }
    }

    public bool ItsDisplayCurrentTraceFlag
    {
      get { return fItsDisplayCurrentTraceFlag; }
      set { fItsDisplayCurrentTraceFlag = value; }
    }

    public bool ItsDisplayDensityFlag
    {
      get { return fItsDisplayDensityFlag; }
      set { fItsDisplayDensityFlag = value; }
    }

    public bool ItsDisplayDeviceFinderOverlayFlag
    {
      get { return fItsDisplayDeviceFinderOverlayFlag; }
      set { fItsDisplayDeviceFinderOverlayFlag = value; }
    }

    public bool ItsDisplayMaxOverlayFlag
    {
      get { return fItsDisplayMaxOverlayFlag; }
      set { fItsDisplayMaxOverlayFlag = value;}
    }

    public bool ItsDisplayMaxTraceFlag
    {
      get { return fItsDisplayMaxTraceFlag; }
      set { fItsDisplayMaxTraceFlag = value; }
    }

    public bool ItsDisplayNetworksFlag
    {
      get { return fItsDisplayNetworksFlag; }
      set { fItsDisplayNetworksFlag = value; }
    }

    public bool ItsDisplayOutlineFlag
    {
      get { return fItsDisplayOutlineFlag; }
      set { fItsDisplayOutlineFlag = value;}
    }

    public bool ItsDisplayTransmittersFlag
    {
      get { return fItsDisplayTransmittersFlag; }
      set { fItsDisplayTransmittersFlag = value;}
    }

    /// <summary>
    /// A drag counts as a selection only when both points are set and they are more than 10 pixels
    /// apart horizontally. Shorter drags are discarded on mouse-up.
    /// </summary>
    protected bool ItsHasConfigOverlay
    {
      get
        {
        return ItsConfigOverlayFixed != Point.Empty 
          && ItsConfigOverlayFree != Point.Empty 
          && ItsConfigWidth > 10;
        }
    }

    internal int DrawSignatureHeight
    {
      get
        {
        return fItsDrawSignatureHeight;
        }
      set
        {
        fItsDrawSignatureHeight = value;
        }
    }

    internal int InspectorLeftBorder
    {
      get
        {
        return fItsInspectorLeftBorder;
        }
      set
        {
        fItsInspectorLeftBorder = value;
        }
    }

    internal int InspectorRightBorder
    {
      get
        {
        return fItsInspectorRightBorder;
        }
      set
        {
        fItsInspectorRightBorder = value;
        }
    }

    internal int InspectorXMid
    {
      get
        {
        return fItsInspectorXMid;
        }
      set
        {
        fItsInspectorXMid = value;
        }
    }
    #endregion Instance Properties (Public)

    #region Instance Properties (Private)

    private Logger DensityViewLogger
    {
      get
        {
        return fItsDensityViewLogger;
        }
    }

    public Color ItsMaxLineColor
    {
      get { return fItsMaxLineColor; }
      set { fItsMaxLineColor = value; }
    }

    private int ItsNumDbmLabels
    {
      get
        {
        return fItsNumDbmLabels;
        }
      set
        {
        fItsNumDbmLabels = value;
        }
    }

    public List<int> ItsOutlineLine
    {
      get
        {
        return fItsOutlineLine;
        }
      set
        {
        fItsOutlineLine = value;
        }
    }

    private float ItsPixelsPerFreqRes
    {
      get
        {
        return fItsPixelsPerFreqRes;
        }
      set
        {
        fItsPixelsPerFreqRes = value;
        }
    }

    private int ItsRssiMaxIndex
    {
      get
        {
        return fItsRssiMaxIndex;
        }
      set
        {
        fItsRssiMaxIndex = value;
        }
    }

    private bool ItsSignatureInBounds
    {
      get
        {
        return fItsSignatureInBounds;
        }
      set
        {
        fItsSignatureInBounds = value;
        }
    }

    private bool ItsSignatureIsSelected
    {
      get
        {
        return fItsSignatureIsSelected;
        }
      set
        {
        fItsSignatureIsSelected = value;
        }
    }

    private int[] ItsSignatureTickLine
    {
      get
        {
        return fItsSignatureTickLine;
        }
      set
        {
        fItsSignatureTickLine = value;
        }
    }

    public List<TransmitterDataDefinition> ItsTransmitterDataDefinitions
    {
      get
        {
        return fItsTransmitterDataDefinitions;
        }
      set
        {
        fItsTransmitterDataDefinitions = value;
        }
    }

    /// <summary>
    /// Exposed so that code which replaces or changes ItsWifiTableData can lock the same object
    /// that drawNetworks holds while it enumerates.
    /// </summary>
    public object ItsWifiTableDataLock
    {
      get
        {
        return fItsWifiTableDataLock;
        }
      private set
        {
        fItsWifiTableDataLock = value;
        }
    }

    private float ItsDbmInterval
    {
      get
        {
        return fItsDbmInterval;
        }
      set
        {
        fItsDbmInterval = value;
        }
    }

    public IEnumerable<WifiTableRow> ItsWifiTableData
    {
      get
        {
        return fItsWifiTableData;
        }
      set
        {
        fItsWifiTableData = value;
        }
    }

    #endregion Instance Properties (Private)

    #region Instance Methods (Public)

    /// <summary>
    /// Stores the selected classifier signature for drawSelectedSignatures, which draws it at the
    /// cursor. Clearing the Bluetooth flag here keeps the two hover drawings exclusive.
    /// </summary>
    public void ClassifierManagerView_ClassifierSelectedStateChangedEvent(
      object sender, ClassifierSignatureChangedEventArgs e)
    {
      ItsSignatureTickLine = e.ItsSignatureRssiLine;
      ItsRssiMaxIndex = e.ItsSignatureHeight;
      ItsPixelsPerFreqRes = e.ItsFreqRes;
      ItsSignatureInBounds = e.ItsInBoundsFlag;
      ItsSignatureIsSelected = e.ItsSelectedFlag;
      fItsBluetoothIsUsableWithGraphFlag = false;
    }

    /// <summary>
    /// Converts the float average powers to pixels with convertPowerPerStepToTrace, because the
    /// averages are not whole RSSI values. The overlay is drawn only when the trace itself is
    /// shown.
    /// </summary>
    public void DrawAverageTrace(ViewContext context)
    {
      if (!ItsDisplayAverageTraceFlag)
        {
        return;
        }
      var points = convertPowerPerStepToTrace(
        context.ItsRectangle, ItsDensityTraceDefinition.ItsAveragePowerInRssiPerStep);
      DrawLineUsingPen(context, points, ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep, ItsAverageLineColor);
      if (ItsDisplayAverageOverlayFlag)
        {
        DrawOverlayForLine(context, points, ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep, ItsAverageLineColor);
        }
    }

    /// <summary>
    /// Draws the current sweep as a line from the per-step RSSI values. The overlay follows only
    /// when the trace flag is set.
    /// </summary>
    public void DrawCurrentTrace(ViewContext context)
    {
      if (!ItsDisplayCurrentTraceFlag)
        {
        return;
        }
      var points = convertRssiPerStepToTrace(
        context.ItsRectangle, ItsDensityTraceDefinition.ItsCurrentRssiPerStep);
      DrawLineUsingPen(context, points, ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep, ItsCurrentLineColor);
      if (ItsDisplayCurrentOverlayFlag)
        {
        DrawOverlayForLine(context, points, ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep, ItsCurrentLineColor);
        }
    }

    /// <summary>
    /// Shows a box under the cursor with the frequency, amplitude, normalized density and current,
    /// average and max readings at the step and RSSI under the mouse. Nothing is drawn when the
    /// mouse is outside the graph or the inspector is off.
    /// </summary>
    public void DrawInspector(ViewContext context)
    {
      if (ItsMouseEventArgs == null
        || !IsMouseInGraphRect(ItsMouseEventArgs)
        || !DisplayInspectorFlag)
        {
        return;
        } 
      // Converts the cursor to a sweep-step column and an RSSI row. These index the density map
      // and the RSSI-to-amplitude lookup table.
      var stepIndex = StepIndexAtRelativePixel(context.ItsRectangle, ItsMouseEventArgs.X);
      var rssi = RssiAtAbsolutePixel(context.ItsRectangle, ItsMouseEventArgs.Y);
      try
      {
        var strFreq = my.Settings.ag(138) + Math.Round((decimal)MhzAtAbsolutePixel(context.ItsRectangle, ItsMouseEventArgs.X), 1);
        var strAmplitude = my.Settings.ag(174) + ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[rssi];
        // Shows the normalized density as a percentage with two decimals. For example, 0.12345
        // becomes 12.35.
        var strDensity = my.Settings.ag(1325) + Math.Round((ItsDensityMapDefinition.ItsNormalizedDensityMap[stepIndex, rssi]*100f), 2) + my.Settings.ag(1346);
        var strCurrent = my.Settings.ag(1349) + ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[ItsDensityTraceDefinition.ItsCurrentRssiPerStep[stepIndex]];
        // The average is a float, and the cast truncates it to an RSSI index for the lookup table.
        var strAverage = my.Settings.ag(1372) + ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[(int)ItsDensityTraceDefinition.ItsAveragePowerInRssiPerStep[stepIndex]];
        var strMax = my.Settings.ag(1393) + ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[ItsDensityTraceDefinition.ItsMaxRssiPerStep[stepIndex]];
        var strInspector = strFreq + my.Settings.ag(1408) + strAmplitude + my.Settings.ag(1408) + strDensity+ my.Settings.ag(1408) + strCurrent
          + my.Settings.ag(1408) + strAverage + my.Settings.ag(1408) + strMax;
        // Measures the joined text so the box fits it with a 5-pixel padding on each side.
        var size = context.ItsGraphics.MeasureString(strInspector, Font);
        // The box starts 20 pixels right of and below the cursor. The checks below pull it back
        // inside the graph with a 10-pixel margin. For example, with right edge 800, cursor x 750
        // and box width 120, 870 > 790, so x becomes 670.
        float x = ItsMouseEventArgs.X + 20;
        float y = ItsMouseEventArgs.Y + 20;
        var boxWidth = size.Width + 10;
        var boxHeight = size.Height + 10;
        if (x + boxWidth > context.ItsRectangle.Right - 10)
          {
          x = context.ItsRectangle.Right - boxWidth - 10;
          }
        if (y + boxHeight > context.ItsRectangle.Bottom - 10)
          {
          y = context.ItsRectangle.Bottom - boxHeight - 10;
          }
        context.ItsGraphics.FillRectangle(new SolidBrush(context.ItsColorScheme.InspectorFillColor), x, y, boxWidth, boxHeight);
        context.ItsGraphics.DrawRectangle(Pens.White, x, y, boxWidth, boxHeight);
        context.ItsGraphics.DrawString(strInspector, Font, Brushes.White, x + 5, y + 5);
      }
      catch (IndexOutOfRangeException e)
      {
        // Raised when the cursor maps to a step or RSSI outside the arrays. The frame then shows
        // no inspector, and a warning is logged.
        fItsDensityViewLogger.Warn(e.ToString());
      }
    }

    /// <summary>
    /// Draws the per-step maximum RSSI line, followed by its overlay only when both flags are set.
    /// </summary>
    public void DrawMaxTrace(ViewContext context)
    {
      if (!ItsDisplayMaxTraceFlag)
        {
        return;
        }
      var points = convertRssiPerStepToTrace(context.ItsRectangle, ItsDensityTraceDefinition.ItsMaxRssiPerStep);
      DrawLineUsingPen(context, points, ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep, ItsMaxLineColor);
      if (ItsDisplayMaxOverlayFlag)
        {
        DrawOverlayForLine(context, points, ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep, ItsMaxLineColor);
        }
    }

    /// <summary>
    /// When a selection exists, shows the menu at the free point. The zoom-to-new-config item is
    /// visible only for live data. Otherwise both points are cleared, so the next left press starts
    /// a new anchor.
    /// </summary>
    public void HandleMouseUp(MouseEventArgs e)
    {
      if (ItsHasConfigOverlay)
        {
        fItsOverlayCreationToolStripMenuItem.Visible = fItsConfigDataDefinition.ItsIsLiveData;
        fItsMenuStrip.Show(this, fItsConfigOverlayFree);
        }
      else
        {
        fItsConfigOverlayFixed = Point.Empty;
        fItsConfigOverlayFree = Point.Empty;
        }
    }

    /// <summary>
    /// Menu items must be changed on the UI thread, so a call from another thread re-enters itself
    /// through Invoke with the same argument and returns.
    /// </summary>
    public void SetClassifierToolStripEnableFlag(bool enable)
    {
      if (InvokeRequired)
        {
        Invoke(new setClassifierToolStripEnableFlagCallback(SetClassifierToolStripEnableFlag), enable);
        return;
        }

      fItsSearchForDeviceToolStripMenuItem.Text =
        string.Format(fItsSearchForDeviceTextFormat, enable
          ? ""
          : my.Settings.ag(1411));
      fItsSearchForDeviceToolStripMenuItem.Enabled = enable;
    }

    #endregion Instance Methods

    #region Instance Methods (Protected)

    /// <summary>
    /// Builds the Y axis from the amplitude maximum down to the noise floor, with labels spaced by
    /// computeIntervals. It does nothing until both trace and configuration data are present, and
    /// it leaves the redraw request pending in that case.
    /// </summary>
    protected override void BuildYAxisDescriptor(ViewContext viewContext)
    {
      if (ItsDensityTraceDefinition == null
        || ItsConfigDataDefinition == null)
        {
        return;
        }
      // Clears the request before building so that Draw does not rebuild the axis again on every
      // frame.
      ItsRequestYAxisRedraw = false;
      var yAxisDescriptor = new AxisDescriptor
                              {
                                ItsMaxValue = ItsAmplitudeDefinition.ItsMaxDbm,
                                ItsMinValue = ItsConfigDataDefinition.ItsNoiseFloorDbm,
                                ItsDefaultLabelColor = viewContext.ItsColorScheme.YAxisColor,
                                ItsUnitString = ItsYAxisUnit,
                                ItsTickMarkControl = TickMarkControl.Centered
                              };
      ItsYAxisDescriptor = yAxisDescriptor;

      computeIntervals(viewContext);
      // Starts one interval above the maximum and strips the remainder. C# remainder keeps the
      // dividend's sign, so negative values round toward zero, which is upward. For example, max
      // −22 and interval 5 give −17, then −17 − (−2) = −15. Labels then step down by the interval.
      var dbmIntervalStart = ItsAmplitudeDefinition.ItsMaxDbm + ItsDbmInterval;
      var dbmLabel = dbmIntervalStart - dbmIntervalStart % ItsDbmInterval;
      for (var i = 0;
           i < ItsNumDbmLabels;
           ++i)
        {
        ItsYAxisDescriptor.Add(((int)dbmLabel).ToString(), dbmLabel, ItsDbmInterval);
        dbmLabel -= ItsDbmInterval;
        }
    }

    /// <summary>
    /// Paints one frame. The axis descriptors are rebuilt first, then the static background, grid
    /// and axes, then the data layers in the order below, each painted over the earlier ones.
    /// Argument and null-reference exceptions end the frame early and are logged as warnings, which
    /// covers frames drawn before all definitions are set.
    /// </summary>
    protected override void Draw(ViewContext context)
    {
      context.ItsGraphics.SmoothingMode = SmoothingMode.AntiAlias;
      try
      {
        // The Y axis is rebuilt only on request, for example after a new amplitude definition. The
        // X axis is rebuilt on every frame.
        if (ItsRequestYAxisRedraw)
          {
          BuildYAxisDescriptor(context);
          }
        BuildXAxisDescriptor(context);
        DrawBackground(context);
        DrawGrid(context);
        DrawXAxis(context);
        DrawYAxis(context);
        // Holding the map's data lock stops ItsDensityMapDefinition from being replaced while the
        // layers read it.
        lock (ItsDensityMapDefinition.ItsDataLock)
        {
          drawDensity(context);
          drawOutline(context);
          DrawMaxTrace(context);
          DrawAverageTrace(context);
          DrawCurrentTrace(context);
          decimate(context);
          drawSeparatorLines(context);
          drawNetworks(context);
          DrawMarkers(context);
          drawSelectedSignatures(context);
          DrawInspector(context);
          drawConfigOverlay(context);
        }
      }
      catch (ArgumentException e)
      {
        fItsDensityViewLogger.Warn(e.Message);
      }
      catch (NullReferenceException e)
      {
        fItsDensityViewLogger.Warn(e.Message);
      }
    }

    protected void DrawMarkers(ViewContext context)
    {
    }

    /// <summary>
    /// Maps a control x coordinate to MHz by removing the graph's left edge. For example, with
    /// 2400–2500 MHz over 500 pixels (5 px/MHz), x − left = 100 gives 2420.
    /// </summary>
    protected float MhzAtAbsolutePixel(Rectangle rect, int x)
    { 
      return ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz + (x - rect.Left) / PixelsPerMhz(rect);
    }

    /// <summary>
    /// Same mapping as MhzAtAbsolutePixel, but the pixel is already measured from the graph's left
    /// edge.
    /// </summary>
    protected float MhzAtRelativePixel(Rectangle rect, int pixel)
    {
      return ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz + pixel / PixelsPerMhz(rect);
    }

    /// <summary>
    /// Every press moves the free point. Only a left press inside the graph sets the anchor, and
    /// only when no anchor exists yet, so the first press of a drag fixes one end.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      setConfigOverlayFree(ItsViewContext.ItsRectangle, e.X, e.Y);
      switch (e.Button)
        {
        case MouseButtons.Left:
          if (IsMouseInGraphRect(e)
            && (ItsConfigOverlayFixed == Point.Empty))
            {
            ItsConfigOverlayFixed = e.Location;
            }
          break;
        case MouseButtons.None:
        case MouseButtons.Right:
        case MouseButtons.Middle:
        case MouseButtons.XButton1:
        case MouseButtons.XButton2:
          break;
        // Combined or unknown button values are logged as a warning rather than thrown.
        default:
          fItsDensityViewLogger.Warn(new ArgumentOutOfRangeException());
          break;
        }
      Invalidate();
    }

    /// <summary>
    /// Repaints only when an inspector or signature might still be on screen. Clearing the mouse
    /// args afterwards makes that pending paint skip both.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
      if (DisplayInspectorFlag || ItsSignatureIsSelected)
        {
        Invalidate();
        }
      ItsMouseEventArgs = null;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      // The args are kept only inside the graph, which is how the inspector and signature drawing
      // know the cursor has left it. The free point is still tracked everywhere, clamped to the
      // graph.
      ItsMouseEventArgs = IsMouseInGraphRect(e) ? e : null;
      setConfigOverlayFree(ItsViewContext.ItsRectangle, e.X, e.Y);
    }

    /// <summary>
    /// Maps a control y coordinate to an RSSI value, counting down from the data ceiling at the
    /// graph top. For example, with height 300, ceiling 200 and noise floor 50, there are 2 px per
    /// RSSI unit, so y − top = 100 gives 200 − 50 = 150.
    /// </summary>
    protected int RssiAtAbsolutePixel(Rectangle rect, float y)
    {
      return ItsDensityMapDefinition.ItsDataCeilingRssi
             - (int)(Math.Round((y - rect.Top) / ((float)rect.Height / (ItsDensityMapDefinition.ItsDataCeilingRssi
                                                                        - ItsConfigDataDefinition.
                                                                            ItsDeviceModelNoiseFloorRssi))));
    }

    /// <summary>
    /// Maps a control x coordinate to a sweep step by dividing the width by the readings per sweep.
    /// For example, 600 pixels and 300 readings give 2 px per step, so x − left = 100 gives step
    /// 50.
    /// </summary>
    protected int StepIndexAtRelativePixel(Rectangle rect, float x)
    {
      return (int)Math.Round((x - rect.Left)
                             / ((float)rect.Width
                                / ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep));
    }

    #endregion Instance Methods (Protected)

    #region Instance Methods (Private)

    /// <summary>
    /// Picks the smallest label spacing in the 1, 2, 5, 10, 20, 50 sequence that is at least 1.2
    /// label heights. For example, a 90 dBm span over 300 pixels is 0.3 dBm/px, and 13 × 1.2 × 0.3
    /// = 4.68. The spacing goes 1 → 2 → 5, and 5 is enough, so the count is (int)((90 − 5) / 5) + 2
    /// = 19.
    /// </summary>
    private void computeIntervals(ViewContext e)
    {
      // A zero maximum leaves the previous interval and label count unchanged.
      if (ItsAmplitudeDefinition.ItsMaxDbm == 0)
        {
        return;
        }
      var dbmPerPixel = ItsAmplitudeDelta / e.ItsRectangle.Height;
      var minLabelYSpacingInDbm = e.ItsLabelHeight * 1.2f * dbmPerPixel;
      var intervalCounter = 0;
      ItsDbmInterval = 1;
      while (ItsDbmInterval < minLabelYSpacingInDbm)
        {
        // The counter cycles the multipliers ×2, ×2.5, ×2, so each decade runs 1, 2, 5.
        float intervalMultiplier = (intervalCounter++ % 3) == 1 ? 2.5F : 2;
        ItsDbmInterval = ItsDbmInterval * intervalMultiplier;
        }
      ItsNumDbmLabels = (int)((ItsAmplitudeDelta - ItsDbmInterval) / ItsDbmInterval) + 2;
    }

    /// <summary>
    /// Hides the menu. Unless an item was clicked, it also drops the selection. After a click, the
    /// points are kept so the item's handler can read the extents, and each handler clears them
    /// itself.
    /// </summary>
    private void configOverlay_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
      fItsMenuStrip.Hide();
      if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
        {
        ItsConfigOverlayFixed = Point.Empty;
        ItsConfigOverlayFree = Point.Empty;
        }
    }

    /// <summary>
    /// Inverse of convertRssiToDbm. For example, −100 dBm gives (−100 + 134) × 2 = 68.
    /// </summary>
    private float convertDbmToRssi(float dbm)
    {
      return (dbm + 134f) * 2f;
    }

    /// <summary>
    /// For example, RSSI 68 gives 34 − 134 = −100 dBm.
    /// </summary>
    private float convertRssiToDbm(int rssi)
    {
      return (rssi / 2f) - 134f;
    }

    private void decimate(ViewContext e)
    {
    }

    /// <summary>
    /// Draws a hover shape centred on the frequency under the cursor. Its width is the device range
    /// clamped to 2402–2480 MHz. For example, a 2400–2500 MHz device gives 78 MHz, so a cursor at
    /// 2440 spans 2401–2479. The shape is built by convertTraceToPoints.
    /// </summary>
    private void drawBluetooth(ViewContext e)
    {
      var bandWidthMhz = Math.Min(ItsConfigDataDefinition.ItsDeviceModelMaxFrequencyMhz, 2480f)
        - Math.Max(ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz, 2402f);
      // The shape's vertical extent is centred on the cursor y, reaching half of this value above
      // and below.
      var newBtGraphBottomY = e.ItsRectangle.Bottom - e.ItsRectangle.Height * 0.25f;
      var newBtUpperBarTopY = ItsMouseEventArgs.Location.Y - newBtGraphBottomY/2;
      var newBtUpperBarBottomY = ItsMouseEventArgs.Location.Y + newBtGraphBottomY/2;
      var newBtCenterFreq = ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz
        + ((ItsMouseEventArgs.Location.X - e.ItsRectangle.Left)/
           PixelsPerMhz(e.ItsRectangle));
      var newBtLowerBarFreq = newBtCenterFreq - bandWidthMhz/2;
      var newBtUpperBarFreq = newBtCenterFreq + bandWidthMhz/2;
      using (var pen = new Pen(Color.Lime))
        {
        e.ItsGraphics.DrawLines(
          pen,
          convertTraceToPoints(e, newBtLowerBarFreq, newBtUpperBarFreq, (int)newBtUpperBarTopY,
                               (int)newBtUpperBarBottomY).ToArray());
        }
    }

    /// <summary>
    /// Shades the graph left of the selection's left edge and right of its right edge, then draws a
    /// border line at each edge. The extents sort the two points, so a drag in either direction
    /// works.
    /// </summary>
    private void drawConfigOverlay(ViewContext e)
    {
      if (!ItsHasConfigOverlay)
        {
        return;
        }
      using (var configOverlayFillBrush = new SolidBrush(e.ItsColorScheme.ConfigFillColor))
        {
        e.ItsGraphics.FillRectangle(configOverlayFillBrush,
                                    e.ItsRectangle.Left,
                                    e.ItsRectangle.Top,
                                    ItsConfigOverlayLeftExtent.X - e.ItsRectangle.Left,
                                    e.ItsRectangle.Height - 1);
        e.ItsGraphics.FillRectangle(configOverlayFillBrush,
                                    ItsConfigOverlayRightExtent.X,
                                    e.ItsRectangle.Top,
                                    e.ItsRectangle.Right - ItsConfigOverlayRightExtent.X,
                                    e.ItsRectangle.Height - 1);
        }
      using (var configOverlayPen = new Pen(e.ItsColorScheme.GraphBorderColor, 1f))
        {
        e.ItsGraphics.DrawLine(configOverlayPen,
                               ItsConfigOverlayLeftExtent.X,
                               e.ItsRectangle.Top,
                               ItsConfigOverlayLeftExtent.X,
                               e.ItsRectangle.Bottom);
        e.ItsGraphics.DrawLine(configOverlayPen,
                               ItsConfigOverlayRightExtent.X,
                               e.ItsRectangle.Top,
                               ItsConfigOverlayRightExtent.X,
                               e.ItsRectangle.Bottom);
        }
    }

    private void drawDensity(ViewContext e)
    {
      if (!ItsDisplayDensityFlag)
        {
        return;
        }
      // The bitmap is built from the colour map with one column per sweep step and is disposed
      // after each frame.
      var bitmap = BitmapBuilder.BuildFastBitmap(ItsDensityMapDefinition.ItsColorMap, ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep);
      // Source crop in bitmap pixels. It covers all columns and the rows from the data ceiling
      // down to the noise floor, counted from the device's maximum RSSI at row 0. DrawImage
      // stretches this band over the whole graph.
      var visibleBitmap = new RectangleF(0,
                                         ItsConfigDataDefinition.ItsDeviceModelMaxRssi -
                                         ItsDensityMapDefinition.ItsDataCeilingRssi
                                         ,
                                         ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep - 1,
                                         ItsDensityMapDefinition.ItsDataCeilingRssi
                                         - ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi - 1);
      if (bitmap == null)
        {
        return;
        }
      try
        {
        e.ItsGraphics.InterpolationMode = InterpolationMode.High;
        e.ItsGraphics.DrawImage(bitmap, e.ItsRectangle, visibleBitmap, GraphicsUnit.Pixel);
        }
      catch (InvalidOperationException exception)
        {
        fItsDensityViewLogger.Warn(exception.ToString());
        }
      finally
        {
        bitmap.Dispose();
        }
    }

    private void drawFinderHighlight(ViewContext e)
    {
      if ((ItsDeviceFinderStopFreqIndex <= ItsDeviceFinderStartFreqIndex)
        || !ItsDisplayDeviceFinderOverlayFlag)
        {
        return;
        }
      var pixelPerFreqStep = PixelsPerFrequencyStep(e.ItsRectangle);
      var startX = e.ItsRectangle.Left + (ItsDeviceFinderStartFreqIndex*pixelPerFreqStep);
      var stopX = e.ItsRectangle.Left + (ItsDeviceFinderStopFreqIndex*pixelPerFreqStep);
      var highlightPen = new Pen(ColorSchemes.Instance.ItsDisplayScheme.GraphBorderColor, 1f)
                            {DashStyle = DashStyle.Dash};
      e.ItsGraphics.DrawLine(highlightPen, startX, e.ItsRectangle.Top, startX, e.ItsRectangle.Bottom);
      e.ItsGraphics.DrawLine(highlightPen, stopX, e.ItsRectangle.Top, stopX, e.ItsRectangle.Bottom);
      highlightPen.Color = e.ItsColorScheme.DeviceFinderOutlineColor;
      highlightPen.Width = 2f;
      highlightPen.DashStyle = DashStyle.Solid;
      e.ItsGraphics.DrawLine(highlightPen, startX, e.ItsRectangle.Top, stopX, e.ItsRectangle.Top);
      e.ItsGraphics.DrawLine(highlightPen, startX, e.ItsRectangle.Bottom, stopX, e.ItsRectangle.Bottom);
    }

    /// <summary>
    /// Draws each network row whose Graph flag is set and whose step range lies within the sweep.
    /// The row's type picks the shape, and each row gets an SSID box.
    /// </summary>
    private void drawNetworks(ViewContext e)
    {
      if (!ItsDisplayNetworksFlag)
        {
        return;
        }
      // Held for the whole enumeration. An InvalidOperationException from the enumerator, raised
      // when the collection changes during the loop, is caught below and logged.
      lock (ItsWifiTableDataLock)
        {
        if (ItsWifiTableData == null)
          {
          return;
          }
        try
        {
        using (var wifiTableEnumerator = ItsWifiTableData.GetEnumerator())
          {
          WifiTableRow row;
          while (wifiTableEnumerator.MoveNext())
            {
            row = wifiTableEnumerator.Current;
            if (!row.Graph
              || row.ItsMinFrequencyMhzStepIndex < 0
              || row.ItsMaxFrequencyMhzStepIndex > ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep
              || !ItsWifiTableData.Contains(row))
              {
              continue;
              }
            var networkXOffset = 0f;
            // A row with a max rate of at most 20 and a centre step index below 2500 gets the
            // narrow three-point curve. Rows without N settings, or that are not 40 MHz, get the
            // 20 MHz shape.
            if (row.MaxRate <= 20
              && row.ItsCenterFrequencyMhzStepIndex < 2500)
              {
              drawWifiTableDSSS(e, row);
              }
            else if (row.TypeNSettings == null
              || !row.TypeNSettings.Is40Mhz)
              {
              drawWifiTable20Mhz(e, row);
              }
            else if (row.TypeNSettings.Is40Mhz && (row.TypeNSettings.SecondaryChannelLower))
              {
              // For a 40 MHz channel with the secondary channel below, the SSID box moves left by
              // the centre-to-minimum step distance. For example, 20 steps at 2 px per step gives
              // −40 pixels.
              networkXOffset -= ((row.ItsCenterFrequencyMhzStepIndex - row.ItsMinFrequencyMhzStepIndex)
                * PixelsPerFrequencyStep(e.ItsRectangle));
              drawWifiTable40M(e, row);
              }
            else
              {
              // Any other 40 MHz channel moves the SSID box right by the centre-to-maximum step
              // distance.
              networkXOffset += ((row.ItsMaxFrequencyMhzStepIndex - row.ItsCenterFrequencyMhzStepIndex)
                * PixelsPerFrequencyStep(e.ItsRectangle));
              drawWifiTable40P(e, row);
              }
            writeSsidBox(e, row, networkXOffset);
            }
          }
        }
        catch (InvalidOperationException exception)
        {
        fItsDensityViewLogger.Warn(exception.Message);
        }
        }
    }

    /// <summary>
    /// Draws the outline as one segment per pair of adjacent steps, with the height given in RSSI
    /// units above the graph bottom. Drawing is clipped to the graph rectangle.
    /// </summary>
    private void drawOutline(ViewContext e)
    {
      if ((ItsOutlineLine == null) || !ItsDisplayOutlineFlag)
        {
        return;
        }
      e.ItsGraphics.SetClip(e.ItsRectangle, CombineMode.Replace);
      var points = new PointF[ItsOutlineLine.Count];
      var pixelsPerStep = PixelsPerFrequencyStep(e.ItsRectangle);
      var pixelsPerRssi = PixelsPerRssi(e.ItsRectangle);
      
      for (var i = 0;
           i < ItsOutlineLine.Count;
           i++)
        {
        var height = ItsOutlineLine[i];
        points[i] = new PointF(e.ItsRectangle.Left + (i*pixelsPerStep), e.ItsRectangle.Bottom - (height*pixelsPerRssi));
        }
      // One pen is reused for every segment, and only its brush changes.
      var outlinePen = new Pen(Color.Black);
      for (var i = 0;
           i < (points.Length - 1);
           i++)
        {
        // LinearGradientBrush needs two distinct end points. If adjacent points coincide, for
        // example when the graph is zero pixels wide, GDI+ reports OutOfMemoryException and that
        // segment is drawn in lime instead.
        try
          {
          var topColor = Color.Pink;
          var bottomColor = Color.Pink;
          using (var outlineLineBrush
            = new LinearGradientBrush(points[i], points[i + 1],
                                             topColor,
                                             bottomColor))
            {
            outlinePen.Brush = outlineLineBrush;
            }
          e.ItsGraphics.DrawLine(outlinePen, points[i], points[i + 1]);
          }
        catch (OutOfMemoryException exception)
          {
          fItsDensityViewLogger.Warn(exception.ToString());
          using (var solidBrush = new SolidBrush(Color.Lime))
            {
            outlinePen.Brush = solidBrush;
            }
          e.ItsGraphics.DrawLine(outlinePen, points[i], points[i + 1]);
          }
        }
    }

    /// <summary>
    /// Draws the hover shape or the selected signature at the cursor. Without a cursor in the
    /// graph, it only restores the default cursor. The Bluetooth hover takes priority over the
    /// signature.
    /// </summary>
    private void drawSelectedSignatures(ViewContext e)
    {
      if (ItsMouseEventArgs == null)
        {
        Cursor = DefaultCursor;
        return;
        }
      // draw bluetooth guess as you hover over graph
      if (ItsHasBluetoothSignatureFlag)
        {
        Cursor = Cursors.Hand;
        drawBluetooth(e);
        return;
        }
      if (!ItsSignatureIsSelected)
        {
        return;
        }
      Cursor = Cursors.Hand;

      // Vertical padding in RSSI units between the axis top and the signature height, added to
      // every tick so the signature sits on the graph's scale.
      var yPad = convertDbmToRssi(ItsYAxisDescriptor.ItsMaxValue) - ItsRssiMaxIndex;
      // The visible axis span converted to RSSI at two units per dBm. Ticks at or below RSSI max
      // minus this span are treated as empty.
      var rssiSpan = (ItsYAxisDescriptor.ItsMaxValue - ItsConfigDataDefinition.ItsNoiseFloorDbm) * 2f;
      var rssiThreshold = ItsRssiMaxIndex - rssiSpan;
      var maxDbmValue = 0f;
      var numEntries = 0;
      var startIndex = 0;
      var stopIndex = ItsSignatureTickLine.Length - 1;
      // Finds the first tick above the threshold and steps back one for a leading point. If no
      // tick passes, startIndex ends at the array length and stopIndex at −1, so numEntries is
      // negative.
      for (; startIndex <= stopIndex;
           ++startIndex)
        {
        if (ItsSignatureTickLine[startIndex] > rssiThreshold)
          {
          if (startIndex > 0)
            {
            --startIndex;
            }
          break;
          }
        }
      // Finds the last tick above the threshold and steps forward one for a trailing point, but
      // never past the last element.
      for (; stopIndex >= 0;
           --stopIndex)
        {
        if (ItsSignatureTickLine[stopIndex] > rssiThreshold)
          {
          ++stopIndex;
          if (stopIndex == ItsSignatureTickLine.Length)
            {
            --stopIndex;
            }
          break;
          }
        }
      // For example, ticks [0,0,5,9,4,0,0] with threshold 2 give start 2 − 1 = 1 and stop 4 + 1 =
      // 5, so there are 5 entries. Fewer than 3 points cannot form a useful line, so nothing is
      // drawn.
      numEntries = stopIndex - startIndex + 1;
      if (numEntries < 3)
        {
        return;
        }
      var signaturePoints = new PointF[numEntries];
      var pixelsPerRssi = PixelsPerRssi(e.ItsRectangle);
      var pixelsPerMhz = PixelsPerMhz(e.ItsRectangle);
      var freqResPixel = pixelsPerMhz*ItsPixelsPerFreqRes;
      var x = 0f;
      var y = 0f;
      var yMax = float.MaxValue;
      for (var index = 0;
           index < numEntries;
           ++index)
        {
        // Points start 1 pixel in. The last x and the largest y set the size of the temporary
        // bitmap below.
        x = (index*freqResPixel) + 1;
        y = (ItsSignatureTickLine[index + startIndex] + yPad)*pixelsPerRssi + 1;
        signaturePoints[index] = new PointF(x, y);
        if (y > maxDbmValue)
          {
          maxDbmValue = y;
          }
        if (y < yMax)
          {
          yMax = y;
          }
        }
      // The signature is drawn into a bitmap just large enough for the points, 2 pixels wider and
      // taller than the extremes.
      var tempSignature = new Bitmap((int)x + 2, (int)maxDbmValue + 2);
      var tempGraphics = Graphics.FromImage(tempSignature);
      try
        {
        e.ItsGraphics.SetClip(e.ItsRectangle, CombineMode.Replace);
        tempGraphics.SmoothingMode = SmoothingMode.AntiAlias;
        var signaturePen = ItsSignatureInBounds ? new Pen(e.ItsColorScheme.LabelForeColor) : new Pen(Color.Red);
        tempGraphics.DrawLines(signaturePen, signaturePoints);
        // Rotate180FlipX flips the image vertically, so larger RSSI ticks end up higher on screen.
        tempSignature.RotateFlip(RotateFlipType.Rotate180FlipX);
        if (ItsMouseEventArgs.Location != Point.Empty)
          {
          // Centres the image horizontally on the cursor. The vertical offset is half the
          // signature's drawn height.
          e.ItsGraphics.DrawImage(tempSignature,
                                  ItsMouseEventArgs.Location.X - x / 2,
                                  ItsMouseEventArgs.Location.Y - (maxDbmValue - yMax) / 2);
          }
        e.ItsGraphics.ResetClip();
        }
      finally
        {
        tempGraphics.Dispose();
        tempSignature.Dispose();
        }
    }

    private void drawTransmitters(ViewContext e, TransmitterDataDefinition box, int x, int y, Pen pen)
    {
      var size = e.ItsGraphics.MeasureString(box.ItsName, Font);
      var xMid = x + (box.ItsCenterFreqMhz - box.ItsStartFreqMhz) * PixelsPerMhz(e.ItsRectangle) - (int)(size.Width / 2);
      var yMid = y - box.ItsOutlineRssiArray[box.ItsCenterFreqIndex] * PixelsPerRssi(e.ItsRectangle) - (int)(size.Height + 10f);
      if (yMid < size.Height + 5f)
        {
        yMid = size.Height + 5f;
        }
      if (xMid < e.ItsRectangle.Left + size.Width / 2 + 5f)
        {
        xMid = e.ItsRectangle.Left + size.Width / 2 + 5f;
        }
      if (xMid > e.ItsRectangle.Right - size.Width - 5f)
        {
        xMid = e.ItsRectangle.Right - size.Width - 5f;
        }
      using (var fillBrush = new SolidBrush(e.ItsColorScheme.OverlayFillColor))
        {
        e.ItsGraphics.FillRectangle(fillBrush, xMid - 2, yMid, size.Width + 2, size.Height + 1);
        }
      pen.Width = 1f;
      e.ItsGraphics.DrawRectangle(pen, xMid - 2, yMid, size.Width + 2, size.Height + 1);
      using (var strBrush = new SolidBrush(pen.Color))
        {
        e.ItsGraphics.DrawString(box.ItsName, Font, strBrush, xMid, yMid + 2f);
        }
    }

    /// <summary>
    /// Draws a 20 MHz channel as two mirrored five-point curves from the bottom at ±offset MHz up
    /// to the row's RSSI height at ±(offset − 1.5) MHz, joined by a flat top line. For example,
    /// offset 11 at 3 px/MHz puts the feet at x ± 33 and the top corners at x ± 28.5.
    /// </summary>
    private void drawWifiTable20Mhz(ViewContext e, WifiTableRow row)
    {
      var x = e.ItsRectangle.Left + (row.ItsCenterFrequencyMhzStepIndex * PixelsPerFrequencyStep(e.ItsRectangle));
      var top = ConvertRssiToPixel(e.ItsRectangle, row);
      var offset = row.Channel <= 14 ? 11 : 10;
      var pixelsPerMhz = PixelsPerMhz(e.ItsRectangle);
      using(var pen = new Pen(row.ItsColor, 2f) {DashStyle = row.ItsDashStyle})
        {
        // The curve rises a quarter of the height at the second point and half at the third. The
        // 5-pixel step then makes the last segment nearly vertical before it reaches the top.
        var quarterHeight = (e.ItsRectangle.Bottom - top)/4f;
        var points = new[]
          {
            new PointF(x - offset*pixelsPerMhz, e.ItsRectangle.Bottom),
            new PointF(x - (offset - 1)*pixelsPerMhz, e.ItsRectangle.Bottom - quarterHeight),
            new PointF(x - (offset - 1.5f)*pixelsPerMhz, e.ItsRectangle.Bottom - 2f*quarterHeight),
            new PointF(x - (offset - 1.5f)*pixelsPerMhz, e.ItsRectangle.Bottom - 2f*quarterHeight - 5f),
            new PointF(x - (offset - 1.5f)*pixelsPerMhz, top)
          };
        e.ItsGraphics.DrawCurve(pen, points, .3f);
        // Keeps the left top corner before the points are mirrored to the right. The final line
        // joins the two top corners.
        var leftTop = points[4];
        points[0].X = x + offset*pixelsPerMhz;
        points[1].X = x + (offset - 1)*pixelsPerMhz;
        points[2].X = x + (offset - 1.5f)*pixelsPerMhz;
        points[3].X = x + (offset - 1.5f)*pixelsPerMhz;
        points[4].X = x + (offset - 1.5f)*pixelsPerMhz;
        e.ItsGraphics.DrawCurve(pen, points, .2f);
        e.ItsGraphics.DrawLine(pen, points[4], leftTop);
        }
    }

    /// <summary>
    /// Same shape as drawWifiTable20Mhz, but the left side reaches three times the offset. For
    /// example, offset 11 gives feet at x − 33 MHz and x + 11 MHz.
    /// </summary>
    private void drawWifiTable40M(ViewContext e, WifiTableRow row)
    {
      var x = e.ItsRectangle.Left + (row.ItsCenterFrequencyMhzStepIndex * PixelsPerFrequencyStep(e.ItsRectangle));
      var top = ConvertRssiToPixel(e.ItsRectangle, row);
      var offset = row.Channel <= 14 ? 11 : 10;
      var pixelsPerMhz = PixelsPerMhz(e.ItsRectangle);
      using(var pen = new Pen(row.ItsColor, 2f) {DashStyle = row.ItsDashStyle})
        {
        var quarterHeight = (e.ItsRectangle.Bottom - top)/4f;
        var points = new[]
          {
            new PointF(x - offset*3*pixelsPerMhz, e.ItsRectangle.Bottom),
            new PointF(x - (offset*3 - 1)*pixelsPerMhz, e.ItsRectangle.Bottom - quarterHeight),
            new PointF(x - (offset*3 - 1.5f)*pixelsPerMhz, e.ItsRectangle.Bottom - 2f*quarterHeight),
            new PointF(x - (offset*3 - 1.5f)*pixelsPerMhz, e.ItsRectangle.Bottom - 2f*quarterHeight - 5f),
            new PointF(x - (offset*3 - 1.5f)*pixelsPerMhz, top)
          };
        e.ItsGraphics.DrawCurve(pen, points, .3f);
        var leftTop = points[4];
        points[0].X = x + offset*pixelsPerMhz;
        points[1].X = x + (offset - 1)*pixelsPerMhz;
        points[2].X = x + (offset - 1.5f)*pixelsPerMhz;
        points[3].X = x + (offset - 1.5f)*pixelsPerMhz;
        points[4].X = x + (offset - 1.5f)*pixelsPerMhz;
        e.ItsGraphics.DrawCurve(pen, points, .2f);
        e.ItsGraphics.DrawLine(pen, points[4], leftTop);
        }
    }

    /// <summary>
    /// Mirror of drawWifiTable40M: the right side reaches three times the offset, and the left side
    /// uses the single offset.
    /// </summary>
    private void drawWifiTable40P(ViewContext e, WifiTableRow row)
    {
      var x = e.ItsRectangle.Left + (row.ItsCenterFrequencyMhzStepIndex * PixelsPerFrequencyStep(e.ItsRectangle));
      var top = ConvertRssiToPixel(e.ItsRectangle, row);
      var offset = row.Channel <= 14 ? 11 : 10;
      var pixelsPerMhz = PixelsPerMhz(e.ItsRectangle);
      using(var pen = new Pen(row.ItsColor, 2f) {DashStyle = row.ItsDashStyle})
        {
        var quarterHeight = (e.ItsRectangle.Bottom - top)/4f;
        var points = new[]
          {
            new PointF(x - offset*pixelsPerMhz, e.ItsRectangle.Bottom),
            new PointF(x - (offset - 1)*pixelsPerMhz, e.ItsRectangle.Bottom - quarterHeight),
            new PointF(x - (offset - 1.5f)*pixelsPerMhz, e.ItsRectangle.Bottom - 2f*quarterHeight),
            new PointF(x - (offset - 1.5f)*pixelsPerMhz, e.ItsRectangle.Bottom - 2f*quarterHeight - 5f),
            new PointF(x - (offset - 1.5f)*pixelsPerMhz, top)
          };
        e.ItsGraphics.DrawCurve(pen, points, .3f);
        var leftTop = points[4];
        points[0].X = x + offset*3*pixelsPerMhz;
        points[1].X = x + (offset*3 - 1)*pixelsPerMhz;
        points[2].X = x + (offset*3 - 1.5f)*pixelsPerMhz;
        points[3].X = x + (offset*3 - 1.5f)*pixelsPerMhz;
        points[4].X = x + (offset*3 - 1.5f)*pixelsPerMhz;
        e.ItsGraphics.DrawCurve(pen, points, .2f);
        e.ItsGraphics.DrawLine(pen, points[4], leftTop);
        }
    }

    /// <summary>
    /// Draws a single arch with tension 1 from the bottom at x − offset MHz, through the peak at
    /// the row's RSSI height, to x + offset MHz.
    /// </summary>
    private void drawWifiTableDSSS(ViewContext e, WifiTableRow row)
    {
      var x = e.ItsRectangle.Left + (row.ItsCenterFrequencyMhzStepIndex*PixelsPerFrequencyStep(e.ItsRectangle));
      var top = ConvertRssiToPixel(e.ItsRectangle, row);
      var offset = row.Channel <= 14 ? 11 : 10;
      using(var pen = new Pen(row.ItsColor, 2f) {DashStyle = row.ItsDashStyle})
        {
        e.ItsGraphics.DrawCurve(
          pen,
          new[]
            {
              new PointF(x - offset*PixelsPerMhz(e.ItsRectangle), e.ItsRectangle.Bottom),
              new PointF(x, top),
              new PointF(x + offset*PixelsPerMhz(e.ItsRectangle), e.ItsRectangle.Bottom)
            },
          1f);
        }
    }

    /// <summary>
    /// Places a row's RSSI by its absolute dBm distance from the noise floor. For example, noise
    /// floor −100, RSSI −60 and 3.75 px/dBm give bottom − 150.
    /// </summary>
    private float ConvertRssiToPixel(Rectangle rect, WifiTableRow row)
    {
      var y = rect.Bottom -
              (Math.Abs(ItsConfigDataDefinition.ItsNoiseFloorDbm - row.Rssi)*
               GraphPixelsPerDbm(rect));
      return y;
    }

    private void drawSeparatorLines(ViewContext e)
    {
    }

    /// <summary>
    /// Converts the overlay edges to sweep-step indices and raises the classifier event with them.
    /// For example, left pad 50, left edge 150 and 2 px per step give 50. Without an overlay, the
    /// last stored indices are used. The selection is cleared in every case.
    /// </summary>
    private void findDevicePreformSearch(object sender, EventArgs e)
    {
      if (ItsHasConfigOverlay)
        {
        ItsDeviceFinderStartFreqIndex =
          (int)
          ((ItsConfigOverlayLeftExtent.X - ItsLeftPad)/
           PixelsPerFrequencyStep(ItsViewContext.ItsRectangle));
        ItsDeviceFinderStopFreqIndex = (int)((ItsConfigOverlayRightExtent.X - ItsLeftPad) / PixelsPerFrequencyStep(ItsViewContext.ItsRectangle));
        }
      // An empty or reversed span raises nothing.
      if (ItsDeviceFinderStopFreqIndex > ItsDeviceFinderStartFreqIndex)
        {
        CreateClassifierEvent.Raise(
        this,
        new StartStopIndicesEventArgs(ItsDeviceFinderStartFreqIndex, ItsDeviceFinderStopFreqIndex));
        }
      ItsConfigOverlayFixed = Point.Empty;
      ItsConfigOverlayFree = Point.Empty;
    }

    /// <summary>
    /// Like findDevicePreformSearch, but raises DeviceFinderZoomEvent and turns on the
    /// device-finder overlay flag for a valid span. It repaints and clears the selection in every
    /// case.
    /// </summary>
    private void zoomToDeviceFinder(object sender, EventArgs e)
    {
      if (ItsHasConfigOverlay)
        {
        ItsDeviceFinderStartFreqIndex =
          (int)
          ((ItsConfigOverlayLeftExtent.X - ItsLeftPad)/
           PixelsPerFrequencyStep(ItsViewContext.ItsRectangle));
        ItsDeviceFinderStopFreqIndex = (int)((ItsConfigOverlayRightExtent.X - ItsLeftPad) / PixelsPerFrequencyStep(ItsViewContext.ItsRectangle));
        }
      if (ItsDeviceFinderStopFreqIndex > ItsDeviceFinderStartFreqIndex)
        {
        DeviceFinderZoomEvent.Raise(
        this,
        new StartStopIndicesEventArgs(ItsDeviceFinderStartFreqIndex, ItsDeviceFinderStopFreqIndex));
        ItsDisplayDeviceFinderOverlayFlag = true;
        }
      Invalidate();
      ItsConfigOverlayFixed = Point.Empty;
      ItsConfigOverlayFree = Point.Empty;
    }

    protected Point ItsConfigOverlayFixed
    {
      get { return fItsConfigOverlayFixed; }
      private set { fItsConfigOverlayFixed = value; }
    }

    /// <summary>
    /// Whichever of the two points lies further left, so the selection works for drags in either
    /// direction.
    /// </summary>
    protected Point ItsConfigOverlayLeftExtent
    {
      get { return ItsConfigOverlayFixed.X < ItsConfigOverlayFree.X ? ItsConfigOverlayFixed : ItsConfigOverlayFree; }
    }

    protected Point ItsConfigOverlayRightExtent
    {
    get { return ItsConfigOverlayFixed.X > ItsConfigOverlayFree.X ? ItsConfigOverlayFixed : ItsConfigOverlayFree; }
    }

    /// <summary>
    /// Horizontal drag length in pixels, always non-negative.
    /// </summary>
    protected uint ItsConfigWidth
    {
      get
      {
        return (uint)Math.Abs(ItsConfigOverlayFixed.X - ItsConfigOverlayFree.X);
      }
    }

    protected Point ItsConfigOverlayFree
    {
      get { return fItsConfigOverlayFree; }
      private set { fItsConfigOverlayFree = value; }
    }

    /// <summary>
    /// Maps each of the ReadingsPerSweep steps to a point, with x evenly spread from the graph's
    /// left edge and y measured up from the bottom, where the device noise floor RSSI sits. The
    /// array must hold at least that many entries.
    /// </summary>
    private PointF[] convertRssiPerStepToTrace(Rectangle e, int[] rssiPerStep)
    {
      var rt = new PointF[ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep];
      var pixelsPerFreqStep = PixelsPerFrequencyStep(e);
      var pixelsPerRssi = PixelsPerRssi(e);
      for (var i = 0;
           i < ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep;
           ++i)
        {
        rt[i].X = e.Left + (i*pixelsPerFreqStep);
        rt[i].Y = e.Bottom - ((rssiPerStep[i] - ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi)*pixelsPerRssi);
        }
      return rt;
    }

    /// <summary>
    /// Float version of convertRssiPerStepToTrace for fractional average powers, using the same
    /// mapping.
    /// </summary>
    private PointF[] convertPowerPerStepToTrace(Rectangle e, float[] rssiPerStep)
    {
      var rt = new PointF[ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep];
      var pixelsPerFreqStep = PixelsPerFrequencyStep(e);
      var pixelsPerRssi = PixelsPerRssi(e);
      for (var i = 0;
           i < ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep;
           ++i)
        {
        rt[i].X = e.Left + (i * pixelsPerFreqStep);
        rt[i].Y = e.Bottom - ((rssiPerStep[i] - ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi) * pixelsPerRssi);
        }
      return rt;
    }

    /// <summary>
    /// Builds a comb of spikes, one per whole MHz from mhz0 to mhz1. Each MHz adds points at y1,
    /// y0, y1, y1, spaced a quarter MHz apart, starting a quarter MHz left of f. The MHz that
    /// equals mhz1 adds only three points.
    /// </summary>
    private List<PointF> convertTraceToPoints(ViewContext c, float mhz0, float mhz1, int y0, int y1)
    {
      var pixelsPerMhz = PixelsPerMhz(c.ItsRectangle);
      // Integer division, so below 4 px per MHz the spacing is 0 and each spike collapses to a
      // vertical line. For example, 8 px per MHz gives 2.
      var pixelsPerMhzSmall = (int)pixelsPerMhz / 4;
      var rt = new List<PointF>();
      for (var f = mhz0;
           f <= mhz1;
           ++f)
        {
        var xF = (int)(c.ItsRectangle.Left
                 + ((f - ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz)*pixelsPerMhz)
                 - pixelsPerMhzSmall);
        var pointsPerMhz = (f == mhz1) ? 3 : 4;
        for (var i = 0;
             i < pointsPerMhz;
             ++i, xF += pixelsPerMhzSmall)
          {
          var y = (i == 1) ? y0 : y1;
          rt.Add(new PointF(xF, y));
          }
        }
      return rt;
    }

    private Nullable<float> ConvertScreenPosToFreq(Rectangle e, Point g)
    {
      // The right and bottom edges count as inside, so a point clamped onto an edge still yields a
      // frequency.
      if (g.X < e.Left || g.X > e.Right || g.Y < e.Top || g.Y > e.Bottom)
        {
        return null;
        }
      var xRel = g.X - e.Left;
      var pixelsPerMhz = PixelsPerMhz(e);
      // For example, with 2400–2500 MHz over 500 pixels, xRel 250 gives 2450.
      var converToFreq = ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz + xRel/pixelsPerMhz;
      return converToFreq;
    }

    /// <summary>
    /// Returns 0 while no density map is set, which puts every network row at the graph bottom.
    /// </summary>
    private float GraphPixelsPerDbm(Rectangle e)
    {
      return ItsDensityMapDefinition == null
               ? 0
               : e.Height / (ItsAmplitudeDefinition.ItsMaxDbm - ItsConfigDataDefinition.ItsNoiseFloorDbm);
    }

    private float PixelsPerMhz(Rectangle e)
    {
      return e.Width / (ItsConfigDataDefinition.ItsDeviceModelMaxFrequencyMhz - ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz);
    }

    /// <summary>
    /// Divides by one fewer than the reading count, so step 0 sits on the left edge and the last
    /// step on the right edge. For example, 600 pixels and 301 readings give 2 px per step.
    /// </summary>
    private float PixelsPerFrequencyStep(Rectangle e)
    {
      return (float)e.Width / (ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep - 1);
    }

    /// <summary>
    /// Pixels per RSSI unit over the band between the data ceiling and the noise floor, less one,
    /// matching the crop height used in drawDensity.
    /// </summary>
    private float PixelsPerRssi(Rectangle e)
    {
      return (float)e.Height / (ItsDensityMapDefinition.ItsDataCeilingRssi - ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi - 1);
    }

    /// <summary>
    /// Sets the base graph options and the unit and name strings. The device-finder zoom item
    /// starts hidden.
    /// </summary>
    private void InitDensityView()
    {
      Initialize();
      Name = my.Settings.ag(1446);
      ItsYAxisUnit = my.Settings.ag(1461);
      ItsDrawXAxisLabels = true;
      ItsDrawYAxisLabels = true;
      ItsDrawBottomTicks = true;
      ItsDrawLeftTicks = true;
      fItsDeviceFinderZoomToolStripMenuItem.Visible = false;
    }

    /// <summary>
    /// Clamps the point to the graph rectangle, edges included, so the free end never leaves the
    /// plot.
    /// </summary>
    private void setConfigOverlayFree(Rectangle e, int x, int y)
    {
      var guardedX = x;
      if (guardedX < e.Left)
        {
        guardedX = e.Left;
        }
      if (guardedX > e.Right)
        {
        guardedX = e.Right;
        }
      var guardedY = y;
      if (guardedY < e.Top)
        {
        guardedY = e.Top;
        }
      if (guardedY > e.Bottom)
        {
        guardedY = e.Bottom;
        }
      ItsConfigOverlayFree = new Point(guardedX, guardedY);
    }

    /// <summary>
    /// Raises the new span only when both edges map to frequencies and a selection exists, then
    /// clears the selection. Otherwise the points stay as they are.
    /// </summary>
    private void zoomToNewConfig(object sender, EventArgs e)
    {
      var newMinFreq = ConvertScreenPosToFreq(ItsViewContext.ItsRectangle, ItsConfigOverlayLeftExtent);
      var newMaxFreq = ConvertScreenPosToFreq(ItsViewContext.ItsRectangle, ItsConfigOverlayRightExtent);
      if (newMinFreq != null
          && newMaxFreq != null
          && ItsHasConfigOverlay)
        {
        ZoomToNewConfigEvent.Raise(this, new FrequencySpanEventArgs(newMinFreq.Value, newMaxFreq.Value));
        ItsConfigOverlayFixed = Point.Empty;
        ItsConfigOverlayFree = Point.Empty;
        }
    }

    /// <summary>
    /// Draws the SSID text centred on the row's centre step, shifted by xOffset. The box sits 1.2
    /// text heights above the row's RSSI height and has a fill, a border in the row's colour and
    /// dash style, and the SSID text.
    /// </summary>
    private void writeSsidBox(ViewContext e, WifiTableRow row, float xOffset)
    {
      var mainLine = e.ItsRectangle.Left + (row.ItsCenterFrequencyMhzStepIndex * PixelsPerFrequencyStep(e.ItsRectangle));
      var size = e.ItsGraphics.MeasureString(row.ItsSsid, Font);
      var top = (int)(ConvertRssiToPixel(e.ItsRectangle, row) - (size.Height*1.2));
      mainLine += xOffset;
      mainLine -= (int) (size.Width/2);
      using(var textBack = new SolidBrush(e.ItsColorScheme.OverlayFillColor))
        {
        e.ItsGraphics.FillRectangle(textBack, mainLine - 2, top, size.Width + 4, size.Height + 1);
        }
      using(var textBox = new Pen(row.ItsColor))
        {
        textBox.DashStyle = row.ItsDashStyle;
        textBox.Width = 1f;
        e.ItsGraphics.DrawRectangle(textBox, mainLine - 2, top, size.Width+4, size.Height+1);
        }
      using(var apName = new SolidBrush(e.ItsColorScheme.OverlayTextColor))
        {
        e.ItsGraphics.DrawString(row.ItsSsid, Font, apName, mainLine, top + 2);
        }
    }
    #endregion Instance Methods (Private)

    #region Inner Types

    /// <summary>
    /// Matches SetClassifierToolStripEnableFlag, so Invoke can call it on the UI thread.
    /// </summary>
    private delegate void setClassifierToolStripEnableFlagCallback(bool enable);

    #endregion inner types

    #region Component Designer Generated Code

    /// <summary>
    /// The container owns the context menu strip, so disposing it also releases the menu.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    protected override void Dispose(bool disposing)
    {
      if (disposing && (fItsIContainer != null))
        {
        fItsIContainer.Dispose();
        }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the three menu items and wires their Click handlers to zoomToNewConfig,
    /// findDevicePreformSearch and zoomToDeviceFinder. The menu strip is created inside the
    /// container and gets configOverlay_Closed as its Closed handler.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.fItsIContainer = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DensityView));
      this.fItsOverlayCreationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.fItsSearchForDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.fItsDeviceFinderZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.fItsMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.fItsIContainer);
      this.fItsMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // fItsOverlayCreationToolStripMenuItem
      // 
      this.fItsOverlayCreationToolStripMenuItem.Name = my.Settings.ag(1492);
      this.fItsOverlayCreationToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
      this.fItsOverlayCreationToolStripMenuItem.Text = my.Settings.ag(1537);
      this.fItsOverlayCreationToolStripMenuItem.Click += new System.EventHandler(this.zoomToNewConfig);
      // 
      // fItsSearchForDeviceToolStripMenuItem
      // 
      this.fItsSearchForDeviceToolStripMenuItem.Name = my.Settings.ag(1546);
      this.fItsSearchForDeviceToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
      this.fItsSearchForDeviceToolStripMenuItem.Text = my.Settings.ag(1603);
      this.fItsSearchForDeviceToolStripMenuItem.Click += new System.EventHandler(this.findDevicePreformSearch);
      // 
      // fItsDeviceFinderZoomToolStripMenuItem
      // 
      this.fItsDeviceFinderZoomToolStripMenuItem.Name = my.Settings.ag(1666);
      this.fItsDeviceFinderZoomToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
      this.fItsDeviceFinderZoomToolStripMenuItem.Text = my.Settings.ag(1727);
      this.fItsDeviceFinderZoomToolStripMenuItem.Click += new System.EventHandler(this.zoomToDeviceFinder);
      // 
      // fItsMenuStrip
      // 
      this.fItsMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fItsOverlayCreationToolStripMenuItem,
            this.fItsDeviceFinderZoomToolStripMenuItem,
            this.fItsSearchForDeviceToolStripMenuItem});
      this.fItsMenuStrip.Name = my.Settings.ag(1754);
      this.fItsMenuStrip.Size = new System.Drawing.Size(237, 92);
      this.fItsMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.configOverlay_Closed);
      // 
      // DensityView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Cursor = System.Windows.Forms.Cursors.Default;
      this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(10)))), ((int)(((byte)(10)))));
      this.Name = my.Settings.ag(1807);
      this.fItsMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
