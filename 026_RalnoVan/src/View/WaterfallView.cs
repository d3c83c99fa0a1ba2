/*
 * Draws a time-versus-frequency waterfall: each row of readings in the data definition becomes one
 * row of a bitmap, coloured between the expected noise floor and ceiling, and is stretched into
 * the graph rectangle. The Y axis carries clock-time labels between the tail and head times of the
 * time descriptor. Draw runs the whole paint sequence each time, building the Y-axis descriptor
 * just before the Y axis is drawn. Mouse handlers let a left click grab the nearest frequency
 * marker, drag it while publishing a change event, and release it; hovering shows an inspector
 * box. The marker collection is static, so all instances share it and its lock.
 */
namespace RalnoVan.View
{
    public partial class WaterfallView : FrequencyGraphView, RalnoVan.Interface.IWaterfallView, RalnoVan.Interface.IHideable
    {
        /// <summary>
        /// Target area for the waterfall bitmap: the full graph width and the scaled image height,
        /// set again on every DrawWaterfall.
        /// </summary>
        private System.Drawing.RectangleF _destinationRectangle;
        /// <summary>
        /// Frequency of the grabbed marker at the moment the mouse went down.
        /// </summary>
        private float _selectedMarkerStartMhz;
        /// <summary>
        /// Source area inside the waterfall bitmap, one pixel per reading and per line, set again
        /// on every DrawWaterfall.
        /// </summary>
        private System.Drawing.RectangleF _sourceRectangle;
        private RalnoVan.Controller.WaterfallDataDefinition _waterfallDataDefinition;
        private readonly RalnoVan.Infrastructure.Events.IEventAggregator _eventAggregator;
        private RalnoVan.Markers.MarkerController _markerController;
        /// <summary>
        /// Static, so every WaterfallView reads the same collection; its frequency-marker lock
        /// guards iteration over the controller's markers.
        /// </summary>
        private static RalnoVan.Markers.MarkerCollection _markerCollection;
        private float _oldestDataWindowYValue;
        private RalnoVan.Markers.Marker _selectedMarker;
        private RalnoVan.Controller.TimeDescriptor _timeDescriptor;
        /// <summary>
        /// Seconds between Y-axis labels, chosen by CalculateYAxisStepSize and read by the
        /// labelling helpers afterwards.
        /// </summary>
        private float _yAxisStepSize;
        private System.Collections.Generic.List<RalnoVan.Model.Note> _notes;
        private RalnoVan.Model.Note _selectedNote;
        private System.DateTime ItsHeadTime
        {
            get
            {
                return ItsTimeDescriptor.ItsHeadTime;
            }
        }
        public static RalnoVan.Markers.MarkerCollection ItsMarkerCollection
        {
            get
            {
                return _markerCollection;
            }
            set
            {
                _markerCollection = value;
            }
        }
        public float ItsOldestDataWindowYValue
        {
            get
            {
                return _oldestDataWindowYValue;
            }
            set
            {
                _oldestDataWindowYValue = value;
            }
        }
        /// <summary>
        /// Returning true lets a waterfall with fewer lines than its maximum fill only part of the
        /// height (see GetScaledImageHeight); an override returning false always stretches it to
        /// the full rectangle.
        /// </summary>
        protected virtual bool ItsScrunchDataFlag
        {
            get
            {
                return true;
            }
        }
        protected RalnoVan.Markers.Marker ItsSelectedMarker
        {
            get
            {
                return _selectedMarker;
            }
            set
            {
                _selectedMarker = value;
            }
        }
        /// <summary>
        /// Start of the shown time window, found by going back one descriptor span from the head
        /// time.
        /// </summary>
        private System.DateTime ItsTailTime
        {
            get
            {
                return ItsTimeDescriptor.ItsHeadTime - ItsTimeDescriptor.ItsTimeSpan;
            }
        }
        public RalnoVan.Controller.TimeDescriptor ItsTimeDescriptor
        {
            private get
            {
                return _timeDescriptor;
            }
            set
            {
                _timeDescriptor = value;
            }
        }
        /// <summary>
        /// Equals the descriptor's span, because it subtracts the tail from the head and the tail
        /// was found by subtracting that span from the head.
        /// </summary>
        private System.TimeSpan ItsTimeSpan
        {
            get
            {
                return ItsHeadTime - ItsTailTime;
            }
        }
        public RalnoVan.Controller.WaterfallDataDefinition ItsWaterfallDataDefinition
        {
            get
            {
                return _waterfallDataDefinition;
            }
            set
            {
                _waterfallDataDefinition = value;
                // Repaints at once, so a new data set shows without waiting for other input.
                this.Invalidate();
            }
        }
        private float ItsYAxisStepSize
        {
            get
            {
                return _yAxisStepSize;
            }
            set
            {
                _yAxisStepSize = value;
            }
        }
        public System.Collections.Generic.List<RalnoVan.Model.Note> ItsNotes
        {
            get
            {
                return _notes;
            }
            set
            {
                _notes = value;
            }
        }
        public RalnoVan.Model.Note ItsSelectedNote
        {
            get
            {
                return _selectedNote;
            }
            set
            {
                _selectedNote = value;
            }
        }
        public WaterfallView(RalnoVan.Infrastructure.Events.IEventAggregator eventAggregator, RalnoVan.Markers.MarkerController markerController)
        {
            _eventAggregator = eventAggregator;
            _markerController = markerController;
            ItsNotes = new System.Collections.Generic.List<RalnoVan.Model.Note>();
            // Sets up the base graph first and then turns on every axis part.
            InitializeView();
        }
        protected override void BuildYAxisDescriptor(ViewContext context)
        {
            System.TimeSpan timeSpan = ItsTimeSpan;
            float totalSeconds = (float)timeSpan.TotalSeconds;
            System.Drawing.Rectangle rectangle = context.ItsRectangle;
            // Without a width or a span there is nothing to scale against, so the previous Y
            // descriptor stays in place.
            if (rectangle.Width == 0 || totalSeconds == 0f)
            {
                return;
            }
            RalnoVan.Controller.AxisDescriptor yAxisDescriptor = new RalnoVan.Controller.AxisDescriptor();
            yAxisDescriptor.ItsMinValue = 0f;
            yAxisDescriptor.ItsMaxValue = totalSeconds;
            yAxisDescriptor.ItsDefaultLabelColor = context.ItsColorScheme.ItsAxisLabelColor;
            yAxisDescriptor.ItsUnitString = "";
            yAxisDescriptor.ItsTickMarkControl = TickMarkControl.Centered;
            ItsYAxisDescriptor = yAxisDescriptor;
            // The step size must be known before GetFirstLabelTime, which rounds to multiples of
            // it.
            CalculateYAxisStepSize(context, totalSeconds);
            System.DateTime date = GetFirstLabelTime();
            System.TimeSpan firstLabelOffset = date.Subtract(ItsTailTime);
            double offsetSeconds = firstLabelOffset.TotalSeconds;
            // The axis runs from 0 at the head to totalSeconds at the tail. labelSeconds starts at
            // the first rounded label time and falls by one step per label until it passes the
            // head. Example: span 600 s, tail 10:00:17, step 60 s gives a first label at 10:01:00
            // and an offset of 43 s. labelSeconds then runs 557, 497, … 17, which gives ten labels
            // from 10:01 to 10:10.
            double labelSeconds = (double)totalSeconds - offsetSeconds;
            while (labelSeconds > 0.0)
            {
                AddYAxisLabel(context, (float)labelSeconds);
                labelSeconds -= (double)ItsYAxisStepSize;
            }
        }
        /// <summary>
        /// Maps a screen Y to a waterfall line index. It returns -1 below the drawn image;
        /// otherwise the bottom edge gives 0 and the top edge gives the line count. Example: image
        /// height 200, rectangle Y 10, y 60 and 100 lines give round(150/200·100) = 75.
        /// </summary>
        protected int DbmIndexAtRelativePixel(ViewContext context, float y)
        {
            int imageHeight = GetScaledImageHeight(context);
            if (y - (float)context.ItsRectangle.Y > (float)imageHeight)
            {
                return -1;
            }
            return (int)System.Math.Round((double)((((float)imageHeight - y + (float)context.ItsRectangle.Y) / (float)imageHeight) * (float)ItsWaterfallDataDefinition.ItsNumberOfWaterfallLines));
        }
        /// <summary>
        /// Later steps paint over earlier ones: the waterfall covers the background, axes and
        /// markers cover the waterfall, and the inspector is drawn last so it stays on top.
        /// </summary>
        protected override void Draw(ViewContext context)
        {
            try
            {
                DrawBackground(context);
                DrawGraphBackground(context);
                DrawWaterfall(context);
                BuildYAxisDescriptor(context);
                DrawYAxis(context);
                BuildXAxisDescriptor(context);
                DrawXAxis(context);
                DrawFrequencyMarkers(context);
                DrawFrame(context);
                DrawNotes(context);
                DrawInspector(context);
            }
            catch (System.ArgumentException ex)
            {
                System.Diagnostics.Trace.TraceWarning(ex.Message);
            }
            catch (System.NullReferenceException ex)
            {
                System.Diagnostics.Trace.TraceWarning(ex.Message);
            }
            catch (System.OutOfMemoryException)
            {
                System.GC.Collect();
            }
        }
        /// <summary>
        /// Draws each note as a dashed horizontal line at its time stamp, clipped to the graph
        /// rectangle. The selected note, matched by reference, is drawn 3 px wide.
        /// </summary>
        private void DrawNotes(ViewContext context)
        {
            if (ItsNotes != null)
            {
                context.ItsGraphics.SetClip(context.ItsRectangle, System.Drawing.Drawing2D.CombineMode.Replace);
                foreach (RalnoVan.Model.Note item in ItsNotes)
                {
                    int x = YAxisAtDateTime(context.ItsRectangle, item.ItsTimeStamp);
                    context.ItsGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    using (System.Drawing.Pen pen = new System.Drawing.Pen(RalnoVan.Chrome.Helper.ColorHelper.ToSystemDrawingColor(item.ItsColor), 1f))
                    {
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        if (item == ItsSelectedNote)
                        {
                            pen.Width = 3f;
                        }
                        context.ItsGraphics.DrawLine(pen, context.ItsRectangle.Left, x, context.ItsRectangle.Right, x);
                    }
                }
                context.ItsGraphics.ResetClip();
            }
        }
        /// <summary>
        /// Draws a full-height vertical line at each marker's frequency, in the marker's colour. It
        /// does nothing until both the shared collection and a frequency descriptor exist.
        /// </summary>
        protected void DrawFrequencyMarkers(ViewContext context)
        {
            if (ItsMarkerCollection != null)
            {
                if (ItsFrequencyDescriptor != null)
                {
                    context.ItsGraphics.SetClip(context.ItsRectangle, System.Drawing.Drawing2D.CombineMode.Replace);
                    object itsFrequencyMarkersLock = ItsMarkerCollection.ItsFrequencyMarkersLock;
                    // Taken on the collection's lock, the same one FindNearestMarker uses, while
                    // enumerating the controller's marker list.
                    lock (itsFrequencyMarkersLock)
                    {
                        foreach (RalnoVan.Markers.Marker itsFrequencyMarker in _markerController.ItsFrequencyMarkers)
                        {
                            float pixel = _canvasPixelsCalculator.PixelAtMhz(context.ItsRectangle, itsFrequencyMarker.ItsFrequencyMhz);
                            using (System.Drawing.Pen pen = new System.Drawing.Pen(RalnoVan.Chrome.Helper.ColorHelper.ToSystemDrawingColor(itsFrequencyMarker.ItsColor), 1f))
                            {
                                context.ItsGraphics.DrawLine(pen, pixel, (float)context.ItsRectangle.Top, pixel, (float)(context.ItsRectangle.Bottom - 1));
                            }
                        }
                    }
                    context.ItsGraphics.ResetClip();
                }
            }
        }
        /// <summary>
        /// Shows the frequency, amplitude and time under the cursor in a box. It needs data, a last
        /// mouse position inside the graph and the inspector flag.
        /// </summary>
        protected void DrawInspector(ViewContext context)
        {
            if (ItsWaterfallDataDefinition != null)
            {
                if (ItsMouseEventArgs != null)
                {
                    if (IsMouseInGraphRect(ItsMouseEventArgs.Location) && ItsDisplayInspectorFlag)
                    {
                        int stepIndex = StepIndexAtRelativePixel(context.ItsRectangle, (float)ItsMouseEventArgs.X);
                        int dbmIndex = DbmIndexAtRelativePixel(context, (float)ItsMouseEventArgs.Y);
                        try
                        {
                            string frequencyLine = "Frequency: " + System.Math.Round((decimal)MhzAtAbsolutePixel(context.ItsRectangle, ItsMouseEventArgs.X), 1).ToString() + " MHz\r\n";
                            // The amplitude line is left out when the cursor is below the drawn
                            // image (line index -1).
                            string amplitudeLine = (dbmIndex >= 0) ? ("Amplitude: " + AmplitudeAt(stepIndex, dbmIndex).ToString() + " dBm\r\n") : "";
                            string timeLine = "Time: " + DateTimeAtRelativePixel(context.ItsRectangle, (float)ItsMouseEventArgs.Y).ToLongTimeString();
                            string inspectorText = frequencyLine + amplitudeLine + timeLine;
                            System.Drawing.SizeF sizeF = context.ItsGraphics.MeasureString(inspectorText, this.Font);
                            // The box sits 20 px right of and below the cursor. It is pushed left
                            // or up so it ends 10 px inside the rectangle's right or bottom edge.
                            float boxX = (float)(ItsMouseEventArgs.X + 20);
                            float boxY = (float)(ItsMouseEventArgs.Y + 20);
                            float boxWidth = sizeF.Width + 10f;
                            float boxHeight = sizeF.Height + 10f;
                            if (boxX + boxWidth > (float)(context.ItsRectangle.Right - 10))
                            {
                                boxX = (float)context.ItsRectangle.Right - boxWidth - 10f;
                            }
                            if (boxY + boxHeight > (float)(context.ItsRectangle.Bottom - 10))
                            {
                                boxY = (float)context.ItsRectangle.Bottom - boxHeight - 10f;
                            }
                            context.ItsGraphics.FillRectangle((System.Drawing.Brush)new System.Drawing.SolidBrush(context.ItsColorScheme.ItsInspectorFillColor), boxX, boxY, boxWidth, boxHeight);
                            context.ItsGraphics.DrawRectangle(new System.Drawing.Pen(context.ItsColorScheme.ItsBorderColor), boxX, boxY, boxWidth, boxHeight);
                            context.ItsGraphics.DrawString(inspectorText, this.Font, (System.Drawing.Brush)new System.Drawing.SolidBrush(context.ItsColorScheme.ItsForeColor), boxX + 5f, boxY + 5f);
                        }
                        catch (System.IndexOutOfRangeException ex)
                        {
                            System.Diagnostics.Trace.TraceWarning(ex.ToString());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Converts an X position, counted from the control's left like mouse coordinates, into MHz
        /// from the X axis minimum. Example: 4 px/MHz and x 40 px right of the rectangle's left
        /// give min + 10 MHz.
        /// </summary>
        protected float MhzAtAbsolutePixel(System.Drawing.Rectangle rect, int x)
        {
            float pixelsPerMhz = _canvasPixelsCalculator.GetPixelsPerMhz(rect);
            return ItsXAxisDescriptor.ItsMinValue + (float)(x - rect.Left) / pixelsPerMhz;
        }
        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (ItsDisplayInspectorFlag)
            {
                this.Invalidate();
            }
            // With no stored mouse event, DrawInspector draws nothing on the next paint.
            ItsMouseEventArgs = null;
            base.OnMouseLeave(e);
        }
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Ends any marker drag started in OnMouseDown.
            ItsSelectedMarker = null;
        }
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            ItsMouseEventArgs = e;
            // While a marker is held, each move sets its frequency to the cursor's MHz, clipped to
            // the frequency descriptor, and announces the change.
            if (ItsSelectedMarker != null)
            {
                float frequencyMhz = MhzAtAbsolutePixel(ItsViewContext.ItsRectangle, e.X);
                ItsSelectedMarker.ItsFrequencyMhz = ClipFrequencyToFrequencyDescriptor(frequencyMhz);
                ((RalnoVan.Infrastructure.Events.BaseEvent<System.EventArgs>)_eventAggregator.GetEvent<RalnoVan.Event.MarkerChangedEvent>()).Publish(System.EventArgs.Empty);
            }
            base.OnMouseMove(e);
        }
        /// <summary>
        /// Returns the marker closest in pixels to the given X, or null if none is within 1% of the
        /// rectangle width. Example: width 800 allows under 8 px. Markers outside the visible X
        /// range are skipped. The distance check is strict, so on an equal distance the earlier
        /// marker stays chosen.
        /// </summary>
        private RalnoVan.Markers.Marker FindNearestMarker(int pixelDescription)
        {
            // Starts at about int.MaxValue so the first marker within range always replaces it.
            float nearestDistance = 2.1474836E+09f;
            RalnoVan.Markers.Marker result = null;
            double maxDistance = (double)ItsViewContext.ItsRectangle.Width * 0.01;
            object itsFrequencyMarkersLock = ItsMarkerCollection.ItsFrequencyMarkersLock;
            lock (itsFrequencyMarkersLock)
            {
                foreach (RalnoVan.Markers.Marker itsFrequencyMarker in _markerController.ItsFrequencyMarkers)
                {
                    if (!(itsFrequencyMarker.ItsFrequencyMhz < ItsMinXValue) && !(itsFrequencyMarker.ItsFrequencyMhz > ItsMaxXValue))
                    {
                        float pixelsPerMhz = _canvasPixelsCalculator.GetPixelsPerMhz(ItsViewContext.ItsRectangle);
                        float offset = (itsFrequencyMarker.ItsFrequencyMhz - ItsMinXValue) * pixelsPerMhz;
                        float markerPixel = offset + (float)ItsViewContext.ItsRectangle.Left;
                        float distance = System.Math.Abs((float)pixelDescription - markerPixel);
                        if ((double)distance < maxDistance)
                        {
                            if (distance < nearestDistance)
                            {
                                result = itsFrequencyMarker;
                                nearestDistance = distance;
                            }
                        }
                    }
                }
                return result;
            }
        }
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Any click inside the graph repaints. Only a left click tries to grab a marker, and a
            // click away from markers clears the selection to null.
            if (IsMouseInGraphRect(e.Location))
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    ItsSelectedMarker = FindNearestMarker(e.X);
                    if (ItsSelectedMarker != null)
                    {
                        _selectedMarkerStartMhz = ItsSelectedMarker.ItsFrequencyMhz;
                    }
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// Nothing is cached between paints: DrawWaterfall builds a new bitmap from the data on
        /// every Draw.
        /// </summary>
        protected override void ReRenderGraph(ViewContext context)
        {
        }
        /// <summary>
        /// Maps a screen X to a reading index by dividing its offset by the pixel width of one
        /// reading. Example: width 500 and 250 readings give 2 px per reading, so offset 101 rounds
        /// 50.5 to 50 (Math.Round rounds halves to even).
        /// </summary>
        protected int StepIndexAtRelativePixel(System.Drawing.Rectangle rect, float x)
        {
            return (int)System.Math.Round((double)((x - (float)rect.Left) / ((float)rect.Width / (float)ItsWaterfallDataDefinition.ItsDeviceModelReadingsPerSweep)));
        }
        private void AddYAxisLabel(ViewContext context, float labelSeconds)
        {
            System.Drawing.Color color = context.ItsColorScheme.ItsAxisLabelColor;
            System.DateTime tailTime = ItsTailTime;
            // labelSeconds is measured back from the head, so the label's time is the tail plus
            // the rest of the span.
            System.DateTime labelTime = tailTime.AddSeconds(ItsTimeSpan.TotalSeconds - (double)labelSeconds);
            // Rounds to the nearest second so that times just under a whole second still print the
            // expected value.
            if (labelTime.Millisecond > 500)
            {
                labelTime = labelTime.AddSeconds(1.0);
            }
            string text = labelTime.ToShortTimeString().ToLowerInvariant();
            // With steps under a minute, whole-minute labels keep the short time text in the
            // foreground colour. Other labels show minutes and seconds only.
            if (ItsYAxisStepSize < 60f)
            {
                if (labelTime.Second == 0)
                {
                    color = context.ItsColorScheme.ItsForeColor;
                }
                else
                {
                    text = labelTime.ToString("mm:ss");
                }
            }
            ItsYAxisDescriptor.Add(text, (float)ItsTimeSpan.TotalSeconds - labelSeconds, ItsYAxisStepSize, color);
        }
        /// <summary>
        /// Picks the smallest step, in seconds, from 1, 2, 5, 10, 20, 30, 60, 120, 300, 600, 1200,
        /// 1800, 3600, 7200, … that leaves at least 2.5 label heights between labels. Example:
        /// label height 12 px and 600 s over 300 px give 2 s/px, so the minimum is 60 s and the
        /// step is 60.
        /// </summary>
        private void CalculateYAxisStepSize(ViewContext context, float totalSeconds)
        {
            float itsLabelHeight = context.ItsLabelHeight;
            float secondsPerPixel = totalSeconds / (float)context.ItsRectangle.Height;
            float minimumStepSize = itsLabelHeight * 2.5f * secondsPerPixel;
            int stepCount = 0;
            ItsYAxisStepSize = 1f;
            while (ItsYAxisStepSize < minimumStepSize)
            {
                // The factors repeat as 2, 2.5, 2. The two checks below turn 50 into 30 and 3000
                // into 1800, so steps fall on whole half-minutes and half-hours, and later factors
                // build on the replaced value.
                ItsYAxisStepSize = ItsYAxisStepSize * ((stepCount++ % 3 == 1) ? 2.5f : 2f);
                if (ItsYAxisStepSize == 50f)
                {
                    ItsYAxisStepSize = 30f;
                }
                if (ItsYAxisStepSize == 3000f)
                {
                    ItsYAxisStepSize = 1800f;
                }
            }
        }
        /// <summary>
        /// Returns 0 for a line outside the amplitude map, including the line count that
        /// DbmIndexAtRelativePixel gives at the image top. A step index out of range throws to the
        /// caller.
        /// </summary>
        private float AmplitudeAt(int stepIndex, int lineIndex)
        {
            if (lineIndex < 0 || lineIndex >= ItsWaterfallDataDefinition.ItsAmplitudeMap.Count)
            {
                return 0f;
            }
            return ItsWaterfallDataDefinition.ItsAmplitudeMap[lineIndex][stepIndex];
        }
        private void DrawWaterfall(ViewContext context)
        {
            if (ItsWaterfallDataDefinition != null)
            {
                // One source pixel per reading across and per line down, matching the bitmap
                // BuildWaterfallBitmap returns.
                _sourceRectangle = new System.Drawing.RectangleF(0f, 0f, (float)ItsWaterfallDataDefinition.ItsDeviceModelReadingsPerSweep, (float)ItsWaterfallDataDefinition.ItsNumberOfWaterfallLines);
                _destinationRectangle = new System.Drawing.RectangleF((float)context.ItsRectangle.X, (float)context.ItsRectangle.Y, (float)context.ItsRectangle.Width, (float)GetScaledImageHeight(context));
                // High-quality interpolation smooths the stretch from readings to screen pixels.
                context.ItsGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                try
                {
                    using (System.Drawing.Bitmap bitmap = BuildWaterfallBitmap(context.ItsColorScheme))
                    {
                        context.ItsGraphics.DrawImage(bitmap, _destinationRectangle, _sourceRectangle, System.Drawing.GraphicsUnit.Pixel);
                    }
                }
                catch (System.OverflowException ex)
                {
                    System.Diagnostics.Trace.TraceWarning(ex.ToString());
                }
            }
        }
        /// <summary>
        /// Colours each RSSI value into pixels[reading, line], so line i becomes bitmap row i. The
        /// colour cache has one slot per RSSI unit between the noise floor and the ceiling; values
        /// outside are clamped to the first or last slot.
        /// </summary>
        private System.Drawing.Bitmap BuildWaterfallBitmap(RalnoVan.Chrome.AbstractColorScheme colorScheme)
        {
            int itsDeviceModelReadingsPerSweep = ItsWaterfallDataDefinition.ItsDeviceModelReadingsPerSweep;
            int ceilingRssi = ItsWaterfallDataDefinition.ItsExpectedCeilingRssi;
            int noiseFloorRssi = ItsWaterfallDataDefinition.ItsExpectedNoiseFloorRssi;
            int[,] pixels = new int[itsDeviceModelReadingsPerSweep, ItsWaterfallDataDefinition.ItsNumberOfWaterfallLines];
            int[] colorCache = new int[ceilingRssi - noiseFloorRssi];
            for (int i = 0; i < pixels.GetLength(1) && i < ItsWaterfallDataDefinition.ItsRssiMap.Count; i++)
            {
                // A row shorter than one sweep stops the build. The bitmap is returned with that
                // row and all later rows left as zero.
                if (ItsWaterfallDataDefinition.ItsRssiMap[i].Length < itsDeviceModelReadingsPerSweep)
                {
                    return RalnoVan.Helper.BitmapBuilder.BuildFastBitmap(pixels);
                }
                for (int j = 0; j < pixels.GetLength(0) && j < ItsWaterfallDataDefinition.ItsRssiMap[i].Length; j++)
                {
                    int cacheIndex = ItsWaterfallDataDefinition.ItsRssiMap[i][j] - noiseFloorRssi;
                    if (cacheIndex < 0)
                    {
                        cacheIndex = 0;
                    }
                    if (cacheIndex >= colorCache.Length)
                    {
                        cacheIndex = colorCache.Length - 1;
                    }
                    int color = colorCache[cacheIndex];
                    // Zero marks a slot not yet computed. Each RSSI level is coloured once and
                    // then read from the cache.
                    if (color == 0)
                    {
                        color = (colorCache[cacheIndex] = RalnoVan.Chrome.ColorCalculator.GetColorAsIntUsingAlgorithm((float)ItsWaterfallDataDefinition.ItsRssiMap[i][j], (float)noiseFloorRssi, (float)ceilingRssi, colorScheme.ItsKeyColors));
                    }
                    try
                    {
                        pixels[j, i] = color;
                    }
                    catch (System.IndexOutOfRangeException)
                    {
                        return null;
                    }
                }
            }
            return RalnoVan.Helper.BitmapBuilder.BuildFastBitmap(pixels);
        }
        /// <summary>
        /// With scrunching, the image height follows how full the waterfall is. Example: 50 lines
        /// with a maximum of 101 gives 50/100 = 0.5, so a 300 px rectangle draws a 150 px image
        /// from the top. A ratio of 1 or more uses the full height.
        /// </summary>
        private int GetScaledImageHeight(ViewContext context)
        {
            bool itsScrunchDataFlag = ItsScrunchDataFlag;
            int result;
            if (itsScrunchDataFlag)
            {
                float ratio = (float)ItsWaterfallDataDefinition.ItsNumberOfWaterfallLines / (float)(ItsWaterfallDataDefinition.ItsMaxWaterfallLines - 1);
                if (ratio < 1f)
                {
                    System.Drawing.Rectangle itsRectangle = context.ItsRectangle;
                    result = (int)System.Math.Ceiling((double)(ratio * (float)itsRectangle.Height));
                }
                else
                {
                    result = context.ItsRectangle.Height;
                }
            }
            else
            {
                result = context.ItsRectangle.Height;
            }
            return result;
        }
        private void InitializeView()
        {
            Initialize();
            this.Name = RalnoVan.Resources.Properties.Resources.WaterfallDisplayName;
            ItsDrawXAxisGridLinesFlag = true;
            ItsDrawBottomTicksFlag = true;
            ItsDrawXAxisUnitLabelFlag = true;
            ItsDrawXAxisValueLabelsFlag = true;
            ItsDrawYAxisValueLabelsFlag = true;
            ItsDrawYAxisUnitLabelFlag = true;
            ItsDrawYAxisGridLinesFlag = true;
            ItsDrawLeftTicksFlag = true;
        }
        /// <summary>
        /// Returns the first whole label time after the tail. It adds one step and rounds down to a
        /// multiple of the step within the minute, hour or day. Example: tail 10:03:17 with a 20 s
        /// step gives 10:03:37, then 10:03:20. With a 120 s step, 10:05:17 becomes 10:04:00.
        /// </summary>
        private System.DateTime GetFirstLabelTime()
        {
            // The tail equals DateTime.MaxValue only in this case, and adding a step would
            // overflow, so it is returned unchanged.
            if (ItsTailTime == System.DateTime.MaxValue)
            {
                return ItsTailTime;
            }
            System.DateTime itsTailTime = ItsTailTime;
            System.DateTime nextTime = itsTailTime.Add(new System.TimeSpan(0, 0, (int)ItsYAxisStepSize));
            int second = nextTime.Second;
            int minute = nextTime.Minute;
            int hour = nextTime.Hour;
            int day = nextTime.Day;
            int month = nextTime.Month;
            int year = nextTime.Year;
            if (ItsYAxisStepSize < 60f)
            {
                second = second / (int)ItsYAxisStepSize * (int)ItsYAxisStepSize;
            }
            else if (ItsYAxisStepSize < 3600f)
            {
                second = 0;
                minute = minute / ((int)ItsYAxisStepSize / 60) * ((int)ItsYAxisStepSize / 60);
            }
            else
            {
                second = 0;
                minute = 0;
                hour = hour / ((int)ItsYAxisStepSize / 3600) * ((int)ItsYAxisStepSize / 3600);
            }
            return new System.DateTime(year, month, day, hour, minute, second);
        }
        /// <summary>
        /// Converts a Y offset to a time before the head, cut to whole seconds. Example: height
        /// 300, span 600 s and y 150 give head minus 300 s.
        /// </summary>
        private System.DateTime DateTimeAtRelativePixel(System.Drawing.Rectangle rectangle, float y)
        {
            double pixel = y;
            System.TimeSpan timeSpan = ItsTimeSpan;
            int seconds = (int)(pixel * timeSpan.TotalSeconds / (double)rectangle.Height);
            System.TimeSpan offset = new System.TimeSpan(0, 0, 0, seconds);
            System.DateTime itsHeadTime = ItsHeadTime;
            return itsHeadTime.Subtract(offset);
        }
        /// <summary>
        /// The reverse direction: rows grow downward from 0 at the head, at height/span pixels per
        /// second. A span of a millisecond or less returns 0, so there is no division by zero.
        /// </summary>
        protected int YAxisAtDateTime(System.Drawing.Rectangle rectangle, System.DateTime dateTime)
        {
            System.TimeSpan timeSpan = ItsTimeSpan;
            if (timeSpan.TotalSeconds <= 0.001)
            {
                return 0;
            }
            timeSpan = ItsTimeSpan;
            double totalSeconds = timeSpan.TotalSeconds;
            double pixelsPerSecond = (double)rectangle.Height / totalSeconds;
            timeSpan = ItsHeadTime - dateTime;
            double secondsBeforeHead = timeSpan.TotalSeconds;
            return (int)(pixelsPerSecond * secondsBeforeHead);
        }
        /// <summary>
        /// Explicit interface members pass straight through to the control's own Name and Visible.
        /// </summary>
        string RalnoVan.Interface.IWaterfallView.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }
        bool RalnoVan.Interface.IHideable.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }
    }
}
