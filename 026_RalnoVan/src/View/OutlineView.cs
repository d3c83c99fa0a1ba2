/*
 * Draws the current sweep's density outline as a polyline over the graph area, with each segment
 * coloured by a gradient between the densities at its ends, and overlays a label and signature
 * trace for each classified transmitter. Initialize must run before painting, because it allocates
 * the point buffers that the drawing code fills on each repaint. DrawData paints the outline first
 * and the transmitters second, so labels sit on top. The transmitter pass records the RSSI of its
 * topmost point, and DataCeilingAmplitude and MyDataCeiling use it to raise the ceiling so later
 * frames keep that point inside the graph. Mouse drags copy the amplitudes between two frequencies
 * to the clipboard as a C array initializer, and a double-click retunes the hardware around a
 * transmitter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RalnoVan.Controller;
using RalnoVan.DeviceClassification;
using RalnoVan.Model;
using RalnoVan.Properties;
using Monitor=System.Threading.Monitor;


namespace RalnoVan.View {
  using Settings = RalnoVan.Properties.Settings;
  public sealed class OutlineView : SpectrumAnalyzerView {
    public OutlineView() : base(false) {
      InitializeComponent();
      // Painting only in OnPaint, into a double buffer, keeps the repaint triggered by every
      // UpdateOutline call from flickering.
      SetStyle(ControlStyles.UserPaint |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.OptimizedDoubleBuffer, true);
      MyGraphRect = Rectangle.Empty;
      //Events
      Resize += OutlineView_Resize;
      MouseDoubleClick += OutlineView_MouseDoubleClick;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Loads the legend image list from the form resources and names its two images by key.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlineView));
      this.legendImageList = new System.Windows.Forms.ImageList(this.components);
      this.SuspendLayout();
      // 
      // legendImageList
      // 
      this.legendImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("legendImageList.ImageStream")));
      this.legendImageList.TransparentColor = System.Drawing.Color.Transparent;
      this.legendImageList.Images.SetKeyName(0, "scanOnLegend.png");
      this.legendImageList.Images.SetKeyName(1, "scanOffLegend.png");
      // 
      // OutlineView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Cursor = System.Windows.Forms.Cursors.Default;
      this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(10)))), ((int)(((byte)(10)))));
      this.Name = "OutlineView";
      this.ResumeLayout(false);

    }

    #region Properties

    public ClassifiedDeviceCollection MyTransmitterCollection { get; set; }

    public DensityOutlineCreator MyDensityOutlineCreator { get; set; }
    private Bitmap MyBitmap { get; set; }

    internal int InspectorFreqPt { get; set; }
    internal int InspectorRssi { get; set; }
    internal int InspectorX { get; set; }
    internal int InspectorY { get; set; }
    public float MaxStepDensity { get; set; }
    public ToolStripLabel LegendMinLabel { get; set; }

    public ToolStripLabel LegendMaxLabel { get; set; }

    public ToolStripLabel LegendImageLabel { get; set; }

    private PointF[] MyCorrectedDensityLine { get; set; }
    private PointF[] TransmitterTrace { get; set; }
    private Color NoiseFloorLineColor { get { return _noiseFloorLineColor; } }
    private readonly Color _noiseFloorLineColor = Color.FromArgb(54, 54, 54);

    /// <summary>
    /// Returns the table amplitude at the higher of MyDataCeiling and the transmitter label
    /// ceiling, or the last table entry once MyDataCeiling reaches the table length; e.g. a ceiling
    /// of 80 with a label ceiling of 90 yields table[90].
    /// </summary>
    public override float DataCeilingAmplitude {
      get {
        int effectiveDataCeiling = MyDataCeiling;
        if (effectiveDataCeiling >= IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable.Length) {
          return IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable[IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable.Length - 1];
        }
        if (_myTransmitterLabelCeiling > effectiveDataCeiling) {
          effectiveDataCeiling = _myTransmitterLabelCeiling;
        }
        return IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable[effectiveDataCeiling];
      }
    }

    public override string DisplayedName { get { return "Overlaid"; } }

    #endregion

    #region Events
    public event EventHandler ViewResizedEvent;

    /// <summary>
    /// Raised from the resize handler after the grid bitmap has been recreated.
    /// </summary>
    private void InvokeViewResizedEvent() {
      if (null != ViewResizedEvent) {
        ViewResizedEvent(this, new EventArgs());
      }
    }
    #endregion

    #region Event handlers

    /// <summary>
    /// The first left press inside the graph's horizontal span starts a drag. A second left press
    /// cancels it, as does a right press.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e) {
      if ((e.Button == MouseButtons.Left)) {
        if (Point.Empty == DownPoint) {
          if (e.X > MyGraphRect.Left && e.X < MyGraphRect.Right) {
            DownPoint = e.Location;
          }
        } else {
          DownPoint = Point.Empty;
        }
      } else if (e.Button == MouseButtons.Right) {
        DownPoint = Point.Empty;
      }
    }

    /// <summary>
    /// Acts only on a release inside the control, at a different x from the press, with
    /// ConfigPoint1 and ConfigPoint2 differing and the release x inside the graph.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e) {
      if ((Point.Empty != DownPoint) && (e.X >= 0) && (e.X <= Width) && (e.Y >= 0) && (e.Y <= Height)) {
        if ((DownPoint.X != e.X) && (ConfigPoint1 != ConfigPoint2)) {
          if (e.X > MyGraphRect.Left && e.X < MyGraphRect.Right) {
            int leftGraphEdgeFreqPt = 0;
            int rightGraphEdgeFreqPt = 0;
            // Pixel to frequency: with the graph's left edge at 50, 10 pixels per MHz and a 2400
            // MHz minimum, x = 150 maps to 2410 MHz.
            float leftGraphEdgeFreqMHz = (float)(DownPoint.X - MyGraphRect.Left) / PixelsPerMHz + IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz;
            float rightGraphEdgeFreqMHz = (float)(e.X - MyGraphRect.Left) / PixelsPerMHz + IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz;
            int j = 0;
            float currFreqMHz = IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz;
            // Each edge index becomes the first bin whose frequency exceeds that edge. Zero
            // doubles as "not yet found", so the search continues until both edges are set or the
            // band ends. A right-to-left drag yields a right index below the left one, and the
            // loops below then run no iterations.
            for (; currFreqMHz < IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz;
              currFreqMHz += IncomingSweepCollection.Instance.MyDeviceModel.MyFrequencyResolutionMhz, j++) {
              if (0 == leftGraphEdgeFreqPt && (leftGraphEdgeFreqMHz < currFreqMHz) ) {
                leftGraphEdgeFreqPt = j;
              }
              if (0 == rightGraphEdgeFreqPt && (rightGraphEdgeFreqMHz < currFreqMHz) ) {
                rightGraphEdgeFreqPt = j;
              }
              if ((0 != leftGraphEdgeFreqPt) && (0 != rightGraphEdgeFreqPt)){
                break;
              }
            }

            // Builds the text as a C-style array declaration. The bracket holds the frequency
            // resolution value, and the header lines carry the amplitude span, the bin count and
            // the peak offset.
            StringBuilder textBuilder = new StringBuilder();
            textBuilder.Append("static const unsigned char ");
            textBuilder.Append("sim_amps[");
            textBuilder.Append(IncomingSweepCollection.Instance.MyDeviceModel.MyFrequencyResolutionMhz);
            textBuilder.Append("] = {");

            // A single pass finds the minimum and maximum amplitude in the range, plus the index
            // of the maximum.
            float lowestAmp = 1000;
            float highestAmp = 0;
            int highestAmpIdx = 0;
            for (int i = leftGraphEdgeFreqPt; i < rightGraphEdgeFreqPt; i++) {
              float currAmp = MyDensityOutlineCreator.MyAmplitudes[i];
              if (currAmp < lowestAmp) {
                lowestAmp = currAmp;
              }
              if (currAmp > highestAmp) {
                highestAmp = currAmp;
                highestAmpIdx = i;
              }
            }

            // This is the frequency of the peak bin: a 2400 MHz minimum, 0.5 MHz resolution and
            // index 20 give 2410.
            float freqRes = IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz + highestAmpIdx * IncomingSweepCollection.Instance.MyDeviceModel.MyFrequencyResolutionMhz;
            textBuilder.Append(" {");
            textBuilder.Append(highestAmp - lowestAmp);
            textBuilder.AppendLine();
            textBuilder.Append("{");
            textBuilder.Append(rightGraphEdgeFreqPt - leftGraphEdgeFreqPt);
            textBuilder.AppendLine();
            textBuilder.AppendLine(" { //amplitude");
            textBuilder.AppendLine("//density line.");
            textBuilder.Append(" //clipped to ");
            textBuilder.Append(highestAmpIdx - leftGraphEdgeFreqPt);
            textBuilder.AppendLine();
            textBuilder.Append(" ");
            textBuilder.Append(freqRes);
            textBuilder.Append(",");
            // Amplitudes are written relative to the range minimum and separated by commas, with
            // no trailing comma.
            for (int i = leftGraphEdgeFreqPt; i < rightGraphEdgeFreqPt; i++) {
              textBuilder.Append((MyDensityOutlineCreator.MyAmplitudes[i] - lowestAmp));
              if (i != (rightGraphEdgeFreqPt - 1)) {
                textBuilder.Append(", ");
              }
            }

            textBuilder.AppendLine();

            // The same text goes to the console and to the clipboard.
            Console.Write(textBuilder.ToString());
            Clipboard.SetData(DataFormats.Text, textBuilder.ToString());
          }
          DownPoint = Point.Empty;
        }
      } else {
        DownPoint = Point.Empty;
      }
    }

    /// <summary>
    /// Converts the click x to MHz. Each transmitter whose edges strictly contain that frequency
    /// triggers its own ConfigureHardware call, widened by 2 MHz on each side. The collection stays
    /// locked for the whole enumeration.
    /// </summary>
    private void OutlineView_MouseDoubleClick(object sender, MouseEventArgs e) {
      lock (MyTransmitterCollection) {
        IncomingSweepCollection col = IncomingSweepCollection.Instance;
        foreach (ClassifiedDevice device in MyTransmitterCollection) {
          float freq = (float)(e.X - MyGraphRect.Left) / PixelsPerMHz + col.MyDeviceModel.MyMinFrequencyMhz;
          if (freq > device.MyLeftEdgeFreqMHz && freq < device.MyRightEdgeFreqMHz) {
            ConfigureHardware(device.MyLeftEdgeFreqMHz - 2.0F, device.MyRightEdgeFreqMHz + 2.0F);            
          }
        }
      }
    }

    #endregion

    #region View methods
    public void Dispose() {

    }

    /// <summary>
    /// Sizes the bitmap and point buffers from the device model's readings per sweep. Until this
    /// runs, MyCorrectedDensityLine is null and DrawOutlineData draws nothing.
    /// </summary>
    public void Initialize() {
      ForeColor = Color.FromArgb(204, 204, 204);
      MyBitmap = new Bitmap(IncomingSweepCollection.Instance.MyDeviceModel.MyReadingsPerSweep, IncomingSweepCollection.Instance.MyDeviceModel.MyRssiMax);
      MyNoiseFloor = IncomingSweepCollection.Instance.MyDeviceModel.MyExpectedNoiseFloorRssi;
      MyCorrectedDensityLine = new PointF[IncomingSweepCollection.Instance.MyDeviceModel.MyReadingsPerSweep];
      _pointTypes = new Byte[IncomingSweepCollection.Instance.MyDeviceModel.MyReadingsPerSweep];
      for (int j = 0; j < _pointTypes.Length; j++) {
        _pointTypes[j] = (Byte)PointTypes.Average;
      }
      _pathClosureTrace = new PointF[2];
    }

    /// <summary>
    /// Only invalidates the control; the repaint reads whatever amplitudes the outline creator
    /// currently holds.
    /// </summary>
    public void UpdateOutline() {
      Invalidate();
    }

    /// <summary>
    /// A minimized or collapsed control can report a zero size, and a zero-sized Bitmap cannot be
    /// created, so the grid bitmap is replaced only when both dimensions are positive.
    /// </summary>
    private void OutlineView_Resize(object sender, EventArgs e) {
      if (Width > 0 && Height > 0) {
        MyGridBitmap = new Bitmap(Width, Height);
      }
      InvokeViewResizedEvent();
      Invalidate();
    }

    #region View methods

    protected override void DrawData(ViewContext context) {
      Graphics g = context.MyGraphics; Rectangle graphRect = context.MyGraphRectangle; ColorScheme scheme = context.MyColorScheme;
      DrawOutlineData(g, graphRect, scheme);
      DrawTransmitters(g, graphRect, scheme);
    }

    public override bool IsReportable() {
      return false;
    }
    #endregion
    #endregion
    #region Data drawing code

    /// <summary>
    /// Maps bin index to x, and amplitude above the expected noise floor to y. For example, a
    /// 300-pixel height with a ceiling of 100 and a floor of 40 gives 5 pixels per unit, so
    /// amplitude 60 lands 101 pixels above the bottom.
    /// </summary>
    private void DrawOutlineData(Graphics g, Rectangle graphRect, ColorScheme scheme) {
      if (MyCorrectedDensityLine != null) {
        IncomingSweepCollection incomingSweeps = IncomingSweepCollection.Instance;
        // bottom
        _pathClosureTrace[0] = new PointF(graphRect.X + graphRect.Width, graphRect.Bottom);
        _pathClosureTrace[1] = new PointF(graphRect.X, graphRect.Bottom);
        float myRatioXAmp = (float)graphRect.Height / (MyDataCeiling - incomingSweeps.MyDeviceModel.MyExpectedNoiseFloorRssi);
        float myRatioXRssiCount = (float)graphRect.Width / (float)incomingSweeps.MyDeviceModel.MyReadingsPerSweep;
        Pen myPen = new Pen(ForeColor);
        g.SetClip(graphRect, CombineMode.Replace);
        // This is the cutoff drawn as the noise-floor line: it sits OutlineNoiseFloorGap units
        // above the bottom, and points below it are clamped to it.
        float yMinimum = graphRect.Bottom - (Settings.Default.OutlineNoiseFloorGap * myRatioXAmp);
        for (int j = 0; j < MyCorrectedDensityLine.Length; j++) {
          try {
            MyCorrectedDensityLine[j].X = graphRect.X + j * myRatioXRssiCount;
            MyCorrectedDensityLine[j].Y = graphRect.Bottom - ((MyDensityOutlineCreator.MyAmplitudes[j] - incomingSweeps.MyDeviceModel.MyExpectedNoiseFloorRssi) * myRatioXAmp) - 1;
            if (MyCorrectedDensityLine[j].Y > yMinimum) {
              MyCorrectedDensityLine[j].Y = yMinimum;
              // Zeroing the density in the shared creator array makes the clamped points take the
              // zero-density colour in the gradient loop below.
              MyDensityOutlineCreator.MyDensities[j] = 0;
            }
          } catch (IndexOutOfRangeException) {
            // If the amplitude or density arrays are shorter than the line, the frame is abandoned
            // here, before anything is drawn and while the clip is still set.
            return;
          }
        }

        myPen.Color = Color.Black;
        // Joins the bottom-left corner to the first outline point.
        g.DrawLine(myPen, _pathClosureTrace[1], MyCorrectedDensityLine[0]);
        float redZone = Settings.Default.OutlineRedDensityLevel;
        // Each segment gets its own gradient, running from the colour of its start density to the
        // colour of its end density, scaled from 0 up to the red-zone level.
        for (int j = 0; j < MyCorrectedDensityLine.Length - 1; j++) {
          LinearGradientBrush myLinearGradient = new LinearGradientBrush(
            MyCorrectedDensityLine[j],
            MyCorrectedDensityLine[j + 1],
            ColorCalculator.GetColorUsingAlgorithm(MyDensityOutlineCreator.MyDensities[j], 0.0F, redZone, true),
            ColorCalculator.GetColorUsingAlgorithm(MyDensityOutlineCreator.MyDensities[j + 1], 0.0F, redZone, true));
          myPen.Brush = myLinearGradient;
          g.DrawLine(myPen, MyCorrectedDensityLine[j], MyCorrectedDensityLine[j + 1]);
        }

        g.DrawLine(myPen, MyCorrectedDensityLine[MyCorrectedDensityLine.Length - 1], _pathClosureTrace[0]);
        myPen.Color = NoiseFloorLineColor;
        g.DrawLine(myPen, graphRect.Left, yMinimum, graphRect.Right - 1, yMinimum);
        g.ResetClip();
      }
    }

    /// <summary>
    /// Places each label centred on the transmitter's frequency, 18 pixels above its amplitude. The
    /// border and text grey comes from the score: a score of 0.5 gives 127, or 128 when the scheme
    /// is not white-on-black. The signature trace starts at the left-edge frequency, advances one
    /// signature frequency step per point and is scaled with the RSSI-based ratio, lifted by
    /// yOffset.
    /// </summary>
    private void DrawTransmitters(Graphics graphics, Rectangle graphRect, ColorScheme scheme) {
      if( MyTransmitterCollection != null && MyTransmitterCollection.Count>0 ) {
        float maxLabelY = MyGraphRect.Bottom;
        Pen whitePen = new Pen(Color.White);
        SolidBrush redBrush = new SolidBrush(Color.Red);
        SolidBrush overlayBrush = new SolidBrush(scheme.OverlayFillColor);
        IncomingSweepCollection incSweeps = IncomingSweepCollection.Instance;
        // Two vertical scales are in play: this one in RSSI units for signature points, and the
        // next one in amplitude units for label positions.
        float libraryAmpToPixelRatio = (float)MyGraphRect.Height / (float)(MyDataCeiling - incSweeps.MyDeviceModel.MyExpectedNoiseFloorRssi);
        float ourAmpToPixelRatio = graphRect.Height / (DataCeilingAmplitude - NoiseFloorAmplitude);
        float ratioX = (float)graphRect.Width / (incSweeps.MyDeviceModel.MyMaxFrequencyMhz - incSweeps.MyDeviceModel.MyMinFrequencyMhz);
        float xCoord;
        float yCoord;
        try {
          graphics.SetClip(graphRect, CombineMode.Replace);
          foreach (ClassifiedDevice transmitter in MyTransmitterCollection) {
            xCoord = MyGraphRect.Left + (transmitter.MyFrequency - incSweeps.MyDeviceModel.MyMinFrequencyMhz) * ratioX;
            yCoord = (MyGraphRect.Bottom - (transmitter.MyAmplitude - NoiseFloorAmplitude) * ourAmpToPixelRatio);
            string label = transmitter.MyName;
            int sweepTraceColor = (int)Math.Min(transmitter.MyScore * 255, 255);
            if (!scheme.TransmittersWhiteOnBlack ) sweepTraceColor = 255 - sweepTraceColor;
            SizeF measured = graphics.MeasureString(label, Font);
            xCoord -= (int)(measured.Width / 2);
            yCoord -= 18;
            // draw background
            graphics.FillRectangle(overlayBrush, xCoord - 2, yCoord, measured.Width + 2, measured.Height+1);
            //draw border
            whitePen.Width = 1;
            whitePen.Color = Color.FromArgb(sweepTraceColor, sweepTraceColor,sweepTraceColor);
            graphics.DrawRectangle(whitePen, xCoord-2, yCoord, measured.Width + 2, measured.Height+1);
            //draw text
            redBrush.Color = whitePen.Color;
            graphics.DrawString(label, Font, redBrush, xCoord, yCoord+2);
            ClassifierSignature sig = transmitter.MyClassifierSignature;
            float currXCoordInMhz = MyGraphRect.Left + (transmitter.MyLeftEdgeFreqMHz - incSweeps.MyDeviceModel.MyMinFrequencyMhz) * ratioX;
            float freqResPixels = ratioX * sig.MyFreqRes;
            TransmitterTrace = new PointF[sig.MySignatureAmplitudeLine.Length];
            float yOffset = ((transmitter.MyAmplitude - NoiseFloorAmplitude - sig.MyHeight *incSweeps.MyDeviceModel.MyAmplitudeResolutionDbm) * ourAmpToPixelRatio);
            for (int i = 0; i < sig.MyWidth; i++) {
              xCoord = currXCoordInMhz + i * freqResPixels;
              yCoord = (MyGraphRect.Bottom - yOffset - (sig.MySignatureAmplitudeLine[i] * libraryAmpToPixelRatio) - 1);
              TransmitterTrace[i] = new PointF(xCoord, yCoord);
            }
            graphics.DrawLines(whitePen, TransmitterTrace);
            // Compares the y of the last point computed for this transmitter, so maxLabelY ends at
            // the smallest, that is highest, such y.
            if (yCoord < maxLabelY) {
              maxLabelY = yCoord;
            }
          }
          graphics.ResetClip();
        } catch (InvalidOperationException) {
          // Leaves before the ceiling update, so _myTransmitterLabelCeiling keeps its previous
          // value.
          return;
        }
        // Converting the topmost y back to RSSI and raising MyDataCeiling rescales the next paint
        // so this point fits inside the graph.
        _myTransmitterLabelCeiling = ConvertMouseYToRssi(maxLabelY);
        if (MyDataCeiling < _myTransmitterLabelCeiling) {
          MyDataCeiling = _myTransmitterLabelCeiling;
        }
      }
    }

    #endregion

    #region Class variables

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ImageList legendImageList;
    private Byte[] _pointTypes;
    /// <summary>
    /// RSSI of the highest transmitter point from the last full transmitter pass;
    /// DataCeilingAmplitude reads it.
    /// </summary>
    private int _myTransmitterLabelCeiling;
    /// <summary>
    /// The graph's bottom-right corner [0] and bottom-left corner [1], rewritten on each outline
    /// draw.
    /// </summary>
    private PointF[] _pathClosureTrace;

    #endregion
  }
}
