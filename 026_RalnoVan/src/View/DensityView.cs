/*
 * Renders a frequency-by-RSSI density graph as a WinForms control. It draws a colored utilization
 * bitmap built from the density map, optional max, average and current trace lines with overlays,
 * WiFi network labels, frequency and amplitude markers, and a mouse-over inspector box. Draw holds
 * the density map's data lock for the whole content pass, so replacing the map waits for a paint
 * in progress. Mouse handlers drive marker dragging, a drag-overlay selection that ends in a range
 * menu, and a range-selection mode whose band edges (free and fixed MHz in the shared range
 * descriptor) can be dragged, moved or recentered. Mode changes, marker changes and tool warnings
 * travel through the event aggregator, with subscriptions made in the constructor and removed on
 * disposal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using RalnoVan.Chrome;
using RalnoVan.Chrome.Helper;
using RalnoVan.Controller;
using RalnoVan.Drawing;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Helpers;
using RalnoVan.Interface;
using RalnoVan.Local.Wifi;
using RalnoVan.Markers;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Resources;
using RalnoVan.Services;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiFi.Enums;
using RalnoVan.View.DataContext;

using MGResources = RalnoVan.Resources.Properties.Resources;

namespace RalnoVan.View
{
	public partial class DensityView : FrequencyGraphView, IHideable
	{
		#region public members
		/// <summary>
		/// Setting it converts the definition's max RSSI index to dBm for the Y range, flags the Y
		/// axis for rebuild on the next Draw and hands the definition to the pixel calculator;
		/// ItsSweepDeviceSessionInfo must already be set because the dBm conversion reads its
		/// resolution and offset.
		/// </summary>
		public AmplitudeDefinition ItsAmplitudeDefinition
		{
			get { return _amplitudeDefinition; }
			set
			{
				_amplitudeDefinition = value;
				ItsMaxYValue = ConvertAmplitudeIndexToDbm(value.ItsMaxRssi);
				ItsRequestYAxisRedraw = true;
				_canvasPixelsCalculator.ItsAmplitudeDefinition = value;
			}
		}
		/// <summary>
		/// Span of the Y axis in dB from the noise floor up to the trace maximum, e.g. max -20 and
		/// floor -110 give 90; SetAmplitudePerLabelStep divides it by the graph height.
		/// </summary>
		private float ItsAmplitudeDelta
		{
			get { return this.ItsDensityTraceDefinition.ItsMaxAmplitudeDbm - this.ItsConfigDataDefinition.ItsNoiseFloorDbm; }
		}
		/// <summary>
		/// The color and display-flag setters in this region store the value and call Invalidate so
		/// the next paint uses it; they do no other work.
		/// </summary>
		public Color ItsAverageLineColor
		{
			get { return _averageLineColor; }
			set
			{
				_averageLineColor = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Setting it moves the Y minimum to the noise floor and refreshes the interferer
		/// identifier's references; the value must be non-null because its noise floor is read at
		/// once. The getter is private, so outside code can only push a new definition in.
		/// </summary>
		public ConfigDataDefinition ItsConfigDataDefinition
		{
			private get { return _configDataDefinition; }
			set
			{
				_configDataDefinition = value;
				ItsMinYValue = ItsConfigDataDefinition.ItsNoiseFloorDbm;
				SetupInterfererIdentifierYLegacyAxisDescriptor();
				_canvasPixelsCalculator.ItsConfigDataDefinition = value;
			}
		}
		public Color ItsCurrentLineColor
		{
			get { return _currentLineColor; }
			set
			{
				_currentLineColor = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Replacing the map takes the current map's data lock, so the swap waits until any Draw
		/// holding that lock has finished; the first assignment, with no map yet, takes no lock.
		/// </summary>
		public DensityMapDefinition ItsDensityMapDefinition
		{
			private get { return _densityMapDefinition; }
			set
			{
				if (this.ItsDensityMapDefinition != null)
				{
					lock (ItsDensityMapDefinition.ItsDataLock)
					{
						_densityMapDefinition = value;
					}
				}
				else
				{
					_densityMapDefinition = value;
				}
			}
		}
		public DensityTraceDefinition ItsDensityTraceDefinition
		{
			private get { return _densityTraceDefinition; }
			set { _densityTraceDefinition = value; }
		}
		public Boolean ItsDisplayAverageOverlayFlag
		{
			get { return _displayAverageOverlayFlag; }
			set
			{
				_displayAverageOverlayFlag = value;
				Invalidate();
			}
		}
		public virtual Boolean ItsDisplayAverageTraceFlag
		{
			get { return _displayAverageTraceFlag; }
			set
			{
				_displayAverageTraceFlag = value;
				Invalidate();
			}
		}
		public Boolean ItsDisplayCurrentOverlayFlag
		{
			get { return _displayCurrentOverlayFlag; }
			set
			{
				_displayCurrentOverlayFlag = value;
				Invalidate();
			}
		}
		public virtual Boolean ItsDisplayCurrentTraceFlag
		{
			get { return _displayCurrentTraceFlag; }
			set
			{
				_displayCurrentTraceFlag = value;
				Invalidate();
			}
		}
		public Boolean ItsDisplayMarkersFlag
		{
			get { return _displayMarkersFlag; }
			set
			{
				_displayMarkersFlag = value;
				Invalidate();
			}
		}
		public Boolean ItsDisplayMaxOverlayFlag
		{
			get { return _displayMaxOverlayFlag; }
			set
			{
				_displayMaxOverlayFlag = value;
				Invalidate();
			}
		}
		public virtual Boolean ItsDisplayMaxTraceFlag
		{
			get { return _displayMaxTraceFlag; }
			set
			{
				_displayMaxTraceFlag = value;
				Invalidate();
			}
		}
		public Boolean ItsDisplayUtilizationFlag
		{
			get { return _displayUtilizationFlag; }
			set
			{
				_displayUtilizationFlag = value;
				Invalidate();
			}
		}
		public Boolean ItsDisplayNetworksFlag
		{
			get { return _displayNetworksFlag; }
			set
			{
				_displayNetworksFlag = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Read only when a data-model event arrives: ReceiveDataModelProviderEvent enables drag
		/// overlays when this is true and the model is WiFi.
		/// </summary>
		public Boolean ItsDragOverlaySupportFlag
		{
			private get { return _dragOverlaySupportFlag; }
			set { _dragOverlaySupportFlag = value; }
		}
		/// <summary>
		/// Setting it through the property also deselects the interferer identifier;
		/// ReceiveInterfererIdentifierChanged writes the field directly to avoid that.
		/// </summary>
		public Boolean ItsHasBluetoothInterfererIdentifierFlag
		{
			private get { return _hasBluetoothInterfererIdentifierFlag; }
			set
			{
				_hasBluetoothInterfererIdentifierFlag = value;
				ItsInterfererIdentifier.ItsSelectedFlag = false;
			}
		}
		private DensityViewHelper ItsDensityViewHelper
		{
			get { return _densityViewHelper; }
			set { _densityViewHelper = value; }
		}
		private DrawableInterfererIdentifier ItsInterfererIdentifier
		{
			get { return _interfererIdentifier; }
			set { _interfererIdentifier = value; }
		}
		private FrequencyRangeSelectorDescriptor ItsRangeDescriptor
		{
			get { return _rangeDescriptor; }
			set { _rangeDescriptor = value; }
		}
		public SweepDeviceSessionInfo ItsSweepDeviceSessionInfo
		{
			get { return _sweepDeviceSessionInfo; }
			set { _sweepDeviceSessionInfo = value; }
		}
		/// <summary>
		/// Static, so every DensityView shares one marker collection; its frequency-marker lock
		/// guards iteration over the marker controller's list in this class.
		/// </summary>
		public static MarkerCollection ItsMarkerCollection
		{
			get { return _markerCollection; }
			set { _markerCollection = value; }
		}
		public Color ItsMaxLineColor
		{
			get { return _maxLineColor; }
			set
			{
				_maxLineColor = value;
				Invalidate();
			}
		}
		private Int32 ItsNumberOfDisplayableYLabels
		{
			get { return _numberOfDisplayableYLabels; }
			set { _numberOfDisplayableYLabels = value; }
		}
		/// <summary>
		/// Index into the shared amplitude-marker list picked on a right mouse-down; while
		/// non-null, mouse moves drag that marker, and HandleMouseUp clears it.
		/// </summary>
		protected Nullable<System.Int32> ItsSelectedAmplitudeMarkerIndex
		{
			get { return _selectedAmplitudeMarkerIndex; }
			set { _selectedAmplitudeMarkerIndex = value; }
		}
		/// <summary>
		/// Frequency marker grabbed on a right mouse-down; while non-null, mouse moves drag it, and
		/// the marker menu handlers or HandleMouseUp drop it.
		/// </summary>
		protected Markers.Marker ItsSelectedFreqMarker
		{
			get { return _selectedFreqMarker; }
			set { _selectedFreqMarker = value; }
		}
		/// <summary>
		/// Write-only; toggles the swap-session button that InitializeComponents creates hidden.
		/// </summary>
		public Boolean ItsSwapButtonVisibilityFlag
		{
			set { swapButton.Visible = value; }
		}
		public IEnumerable<IWifiTableRow> ItsWifiTableData
		{
			get { return _wifiTableData; }
			set { _wifiTableData = value; }
		}
		/// <summary>
		/// Lock taken by DrawNetworks around reading ItsWifiTableData; the constructor creates it
		/// and the class never replaces it afterwards.
		/// </summary>
		public object ItsWifiTableDataLock
		{
			get { return _wifiTableDataLock; }
			private set { _wifiTableDataLock = value; }
		}
		private float ItsYAxisStepSize
		{
			get { return _yAxisStepSize; }
			set { _yAxisStepSize = value; }
		}
		#endregion
		#region constructors and destructors
		/// <summary>
		/// InitializeComponents must run before InitializeEvents, which hooks the swap button it
		/// creates; InitializeFields then builds the range descriptor, interferer identifier,
		/// helper and network drawers that the mouse and draw code read.
		/// </summary>
		public DensityView(IEventAggregator eventAggregator, SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, IChanalyzerAuthenticationService chanalyzerLicenseService, DensityToolController densityToolController, MarkerController markerController, IDecoratedWiFiDataProvider decoratedWiFiDataProvider)
		{
			this._selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
			this._eventAggregator = eventAggregator;
			this._chanalyzerLicenseService = chanalyzerLicenseService;
			this._densityToolController = densityToolController;
			this._markerController = markerController;
			this._decoratedWiFiDataProvider = decoratedWiFiDataProvider;

			InitializeComponents();
			InitializeEvents();
			this.ItsWifiTableDataLock = new Object();
			this.InitializeFields();
		}

		/// <summary>
		/// Builds an instance with no controls, fields or event subscriptions; Dispose(bool) skips
		/// unsubscribing in that case because the aggregator is null.
		/// </summary>
		internal DensityView()
		{
		}
		#endregion
		#region public methods
		/// <summary>
		/// Hides the base Dispose so event-aggregator subscriptions are also released; they are
		/// released as well when disposal goes through the Dispose(bool) override.
		/// </summary>
		public new void Dispose()
		{
			base.Dispose();
			this.DisposeEvents();
		}
		/// <summary>
		/// Each aggregator subscription's token is stored so DisposeEvents can remove exactly that
		/// subscription.
		/// </summary>
		private void InitializeEvents()
		{
			this.swapButton.Click += this.PublishSwappedActiveSessionFromDecoratedWifiSession;
			this.ClientSizeChanged += this.handleSizeChange;
			this._interfererIdentifierChangedToken = this._eventAggregator.GetEvent<InterfererSelectedStateChangedEvent>().Subscribe(this.ReceiveInterfererIdentifierChanged, true);
			this._dataModelProviderToken = this._eventAggregator.GetEvent<DataModelProviderEvent>().Subscribe(ReceiveDataModelProviderEvent, true);
			this._rangeSelectorToken = this._eventAggregator.GetEvent<RangeSelectorEvent>().Subscribe(ReceiveTraceAutoSelectEvent, true);
			this._densityToolWarningToken = this._eventAggregator.GetEvent<DisplayDensityToolWarningEvent>().Subscribe(HandleDensityToolWarning, true);
			this._markerChangedToken = this._eventAggregator.GetEvent<MarkerChangedEvent>().Subscribe(ReceiveMarkerChangedEvent, true);
		}
		/// <summary>
		/// Mirrors InitializeEvents step for step; any subscription added there needs a matching
		/// removal here.
		/// </summary>
		private void DisposeEvents()
		{
			this.swapButton.Click -= this.PublishSwappedActiveSessionFromDecoratedWifiSession;
			this.ClientSizeChanged -= this.handleSizeChange;
			this._eventAggregator.GetEvent<InterfererSelectedStateChangedEvent>().Unsubscribe(this._interfererIdentifierChangedToken);
			this._eventAggregator.GetEvent<DataModelProviderEvent>().Unsubscribe(this._dataModelProviderToken);
			this._eventAggregator.GetEvent<RangeSelectorEvent>().Unsubscribe(this._rangeSelectorToken);
			this._eventAggregator.GetEvent<DisplayDensityToolWarningEvent>().Unsubscribe(this._densityToolWarningToken);
			this._eventAggregator.GetEvent<MarkerChangedEvent>().Unsubscribe(this._markerChangedToken);
		}
		/// <summary>
		/// Refresh repaints synchronously, so marker moves published by HandleDragingActions show
		/// at once.
		/// </summary>
		private void ReceiveMarkerChangedEvent(EventArgs eventArgs)
		{
			this.Refresh();
		}
		/// <summary>
		/// The band's center pixel depends on the client size, so a resize republishes it; before
		/// configuration arrives there is nothing to convert.
		/// </summary>
		private void handleSizeChange(Object sender, EventArgs e)
		{
			if (this.ItsConfigDataDefinition == null)
			{
				return;
			}
			SendRangeToDisplayMgr();
		}
		private void PublishSwappedActiveSessionFromDecoratedWifiSession(Object sender, EventArgs e)
		{
			this._eventAggregator.GetEvent<SwapActiveSessionEvent>().Publish(EventArgs.Empty);
		}
		/// <summary>
		/// Callable from any thread: off the UI thread it re-enters itself through Invoke. When
		/// disabled, the menu text gets a second line with the localized spacebar hint; when
		/// enabled, the format leaves a trailing space after the tool-tip text.
		/// </summary>
		public void SetInterfererIdentifierToolStripEnableFlag(Boolean enable)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new SetInterfererEnableFlagDelegate(this.SetInterfererIdentifierToolStripEnableFlag), new Object[] { enable });
			}
			else
			{
				var additionalLine = enable ? string.Empty : string.Format("\n{0}", LocalizedValueResolver.Localize(MGResources.ToggleWithSpacebar));
				this.interfererMenuItem.Text = string.Format("{0} {1}", LocalizedValueResolver.Localize(MGResources.ShowSpinToolTip), additionalLine);
				this.interfererMenuItem.Enabled = enable;
			}
		}
		/// <summary>
		/// Copies the published identifier state into the drawable identifier, resets its scale to
		/// 1, then refreshes its references to the current map, config, view context and axis
		/// descriptors. The Bluetooth flag is cleared through the field so the property setter does
		/// not undo the selected flag just copied.
		/// </summary>
		private void ReceiveInterfererIdentifierChanged(InterfererIdentifierChangedEventArgs eventArgs)
		{
			this._hasBluetoothInterfererIdentifierFlag = false;
			this.ItsInterfererIdentifier.ItsRssiLine = eventArgs.ItsInterfererIdentifierRssiLine;
			this.ItsInterfererIdentifier.ItsHeight = eventArgs.ItsInterfererIdentifierHeight;
			this.ItsInterfererIdentifier.ItsFreqRes = eventArgs.ItsFreqRes;
			this.ItsInterfererIdentifier.ItsInBoundsFlag = eventArgs.ItsInBoundsFlag;
			this.ItsInterfererIdentifier.ItsSelectedFlag = eventArgs.ItsSelectedFlag;
			this.ItsInterfererIdentifier.ItsName = eventArgs.ItsInterfererIdentifierName;
			this.ItsInterfererIdentifier.ItsScale = 1f;
			this.SetupInterfererIdentifierYLegacyAxisDescriptor();
		}
		#endregion
		#region protected methods
		/// <summary>
		/// Needs both trace and config definitions; otherwise it keeps the old descriptor and
		/// leaves the rebuild request set. Labels start at the first step multiple above the max
		/// dBm and descend by one step until they pass the noise floor or reach the label count
		/// from SetAmplitudePerLabelStep.
		/// </summary>
		protected override void BuildYAxisDescriptor(ViewContext viewContext)
		{
			if (this.ItsDensityTraceDefinition == null)
			{
				return;
			}
			if (this.ItsConfigDataDefinition == null)
			{
				return;
			}
			this.ItsRequestYAxisRedraw = false;
			this.ItsYAxisDescriptor = new AxisDescriptor();
			this.ItsYAxisDescriptor.ItsMaxValue = this.ItsAmplitudeDefinition.ItsMaxDbm;
			this.ItsYAxisDescriptor.ItsMinValue = this.ItsConfigDataDefinition.ItsNoiseFloorDbm;
			this.ItsYAxisDescriptor.ItsDefaultLabelColor = viewContext.ItsColorScheme.ItsAxisLabelColor;
			this.ItsYAxisDescriptor.ItsUnitString = this.ItsYAxisUnit;
			this.ItsYAxisDescriptor.ItsTickMarkControl = TickMarkControl.Centered;
			this.SetAmplitudePerLabelStep(viewContext);

			Int32 i = 0; // to guarantee termination
			// Rounds up to a step multiple using the C# remainder, which keeps the dividend's
			// sign: max -23 and step 10 give -13, and -13 % 10 = -3, so the top label is -10; max
			// 7 gives 17 - 7 = 10.
			Single amplitude = this.ItsAmplitudeDefinition.ItsMaxDbm + this.ItsYAxisStepSize;
			amplitude = amplitude - (amplitude % this.ItsYAxisStepSize);
			// E.g. top label -10, step 10 and floor -110 yield -10 through -110, unless the label
			// count cuts the list off first.
			while ((amplitude >= this.ItsConfigDataDefinition.ItsNoiseFloorDbm) && (i++ < this.ItsNumberOfDisplayableYLabels))
			{
				this.ItsYAxisDescriptor.Add(((Int32)amplitude).ToString(CultureInfo.InvariantCulture), amplitude, this.ItsYAxisStepSize);
				amplitude -= this.ItsYAxisStepSize;
			}
		}
		/// <summary>
		/// Paints in layers: background and frame, then, under the density map's data lock,
		/// utilization, then either range-selection shading or traces and markers, then axes, a
		/// second frame over the content edges, and finally the inspector box on top. Without a
		/// density map only the background and frame are painted.
		/// </summary>
		protected override void Draw(ViewContext context)
		{
			context.ItsGraphics.SmoothingMode = SmoothingMode.AntiAlias;
			try
			{
				this.DrawBackground(context);
				this.DrawGraphBackground(context);
				this.DrawFrame(context);

				if (this.ItsDensityMapDefinition != null)
				{
					lock (this.ItsDensityMapDefinition.ItsDataLock)
					{
						this.DrawUtilizationContent(context);
						// In range-selection mode traces and markers are hidden; the tool-warning
						// flag swaps the shaded band for a full overlay message.
						if (this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
						{
							if (this._displayDensityToolWarningFlag)
							{
								this.DrawOverlay(context);
							}
							else
							{
								this.DrawSelectionLines(context);
							}
						}
						else
						{
							this.DrawMaxTraceThenOverlay(context);
							this.DrawAverageTraceThenOverlay(context);
							this.DrawCurrentTraceThenOverlay(context);
							this.DrawIdentifier(context);
							this.DrawNetworks(context);
							this.DrawFrequencyMarkers(context);
							this.DrawAmplitudeMarkers(context);
							this.DrawDragOverlaySelectionLines(context);
						}
						// The Y axis is rebuilt only when an amplitude change has requested it;
						// the X axis is rebuilt on every paint.
						if (this.ItsRequestYAxisRedraw)
						{
							this.BuildYAxisDescriptor(context);
						}
						this.DrawYAxis(context);
						this.BuildXAxisDescriptor(context);
						this.DrawXAxis(context);
						this.DrawFrame(context);

						if (!this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
						{
							this.DrawMouseOver(context);
						}
					}
				}
			}
			catch (ArgumentException argumentException)
			{
				// An ArgumentException or NullReferenceException, e.g. from a definition not yet
				// set, is traced and the frame is left partly drawn instead of the exception
				// leaving the paint handler.
				Trace.TraceWarning(argumentException.Message);
			}
			catch (NullReferenceException nullReferenceException)
			{
				Trace.TraceWarning(nullReferenceException.Message);
			}
		}
		/// <summary>
		/// The three trace methods share one pattern: skip when the trace flag is off, map the
		/// per-step array to points, stroke it, and add the filled overlay only when its own
		/// overlay flag is also on.
		/// </summary>
		private void DrawAverageTraceThenOverlay(ViewContext context)
		{
			if (!this.ItsDisplayAverageTraceFlag)
			{
				return;
			}
			// Average values are floats, so the Single[] overload of CreateDensityGraphPointList
			// is used.
			PointF[] points = this.CreateDensityGraphPointList(context.ItsRectangle, this.ItsDensityTraceDefinition.ItsAveragePowerInRssiPerStep);
			this.DrawLineUsingPen(context, points, this.ItsAverageLineColor);
			if (this.ItsDisplayAverageOverlayFlag)
			{
				this.DrawOverlayForLine(context, points, this.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep, this.ItsAverageLineColor);
			}
		}
		private void DrawCurrentTraceThenOverlay(ViewContext context)
		{
			if (!this.ItsDisplayCurrentTraceFlag)
			{
				return;
			}
			PointF[] points = this.CreateDensityGraphPointList(context.ItsRectangle, this.ItsDensityTraceDefinition.ItsCurrentRssiPerStep);
			this.DrawLineUsingPen(context, points, this.ItsCurrentLineColor);
			if (this.ItsDisplayCurrentOverlayFlag)
			{
				this.DrawOverlayForLine(context, points, this.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep, this.ItsCurrentLineColor);
			}
		}
		/// <summary>
		/// Draw calls this first of the three traces, so the average and current lines paint over
		/// it.
		/// </summary>
		private void DrawMaxTraceThenOverlay(ViewContext context)
		{
			if (!this.ItsDisplayMaxTraceFlag)
			{
				return;
			}
			PointF[] points = this.CreateDensityGraphPointList(context.ItsRectangle, this.ItsDensityTraceDefinition.ItsMaxRssiPerStep);
			this.DrawLineUsingPen(context, points, this.ItsMaxLineColor);
			if (this.ItsDisplayMaxOverlayFlag)
			{
				this.DrawOverlayForLine(context, points, this.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep, this.ItsMaxLineColor);
			}
		}
		/// <summary>
		/// Shows nothing unless the mouse is over the graph and the inspector is on. The cursor is
		/// mapped to a frequency step and an RSSI index, and each value, including the trace
		/// readings at that step, is turned into dBm through the config's lookup table.
		/// </summary>
		private void DrawMouseOver(ViewContext context)
		{
			if (this.ItsMouseEventArgs == null)
			{
				return;
			}
			if (!this.IsMouseInGraphRect(this.ItsMouseEventArgs.Location))
			{
				return;
			}
			if (!this.ItsDisplayInspectorFlag)
			{
				return;
			}
			Int32 frequencyIndex = this.ConvertPixelAsFrequencyIndex(context.ItsRectangle, this.ItsMouseEventArgs.X);
			Int32 rssiIndex = this.ConvertPixelAsRssiIndex(context.ItsRectangle, this.ItsMouseEventArgs.Y);
			// An index past a table or trace array, e.g. at the graph's right or bottom edge, is
			// traced and the box is skipped for this paint.
			try
			{
				Decimal frequencyMhz = Math.Round((Decimal)this.ConvertXPixelAsMhz(context.ItsRectangle, this.ItsMouseEventArgs.X), 1);
				Single amplitudeDbm = this.ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[rssiIndex];
				// The normalized density is scaled by 100 and rounded to two places, e.g. 0.1234
				// becomes 12.34.
				Double densityPercent = Math.Round((Double)(this.ItsDensityMapDefinition.GetNormalizedDensityData(frequencyIndex, rssiIndex) * 100f), 2);
				Single currentDbm = this.ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[this.ItsDensityTraceDefinition.ItsCurrentRssiPerStep[frequencyIndex]];
				Single averageDbm = this.ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[(Int32)this.ItsDensityTraceDefinition.ItsAveragePowerInRssiPerStep[frequencyIndex]];
				Single maxDbm = this.ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[this.ItsDensityTraceDefinition.ItsMaxRssiPerStep[frequencyIndex]];
				String inspectorText = String.Format("{0} MHz\n{1} dBm\nDensity: {2}%\nCurrent: {3} dBm\nAverage: {4} dBm\nMax: {5} dBm", new Object[] { frequencyMhz, amplitudeDbm, densityPercent, currentDbm, averageDbm, maxDbm });
				SizeF textSize = context.ItsGraphics.MeasureString(inspectorText, this.Font);
				// The box sits 20 px right of and below the cursor with 5 px padding, then is
				// pushed back to end 10 px inside the rectangle: right 800, cursor x 700 and width
				// 150 give 870 > 790, so boxX becomes 640.
				Single boxX = this.ItsMouseEventArgs.X + 20;
				Single boxY = this.ItsMouseEventArgs.Y + 20;
				Single boxWidth = textSize.Width + 10f;
				Single boxHeight = textSize.Height + 10f;
				if (boxX + boxWidth > context.ItsRectangle.Right - 10)
				{
					boxX = context.ItsRectangle.Right - boxWidth - 10f;
				}
				if (boxY + boxHeight > context.ItsRectangle.Bottom - 10)
				{
					boxY = context.ItsRectangle.Bottom - boxHeight - 10f;
				}
				context.ItsGraphics.FillRectangle(new SolidBrush(context.ItsColorScheme.ItsInspectorFillColor), boxX, boxY, boxWidth, boxHeight);
				context.ItsGraphics.DrawRectangle(new Pen(context.ItsColorScheme.ItsBorderColor), boxX, boxY, boxWidth, boxHeight);
				context.ItsGraphics.DrawString(inspectorText, this.Font, new SolidBrush(context.ItsColorScheme.ItsForeColor), boxX + 5f, boxY + 5f);
			}
			catch (IndexOutOfRangeException indexOutOfRangeException)
			{
				Trace.TraceWarning(indexOutOfRangeException.ToString());
			}
		}
		/// <summary>
		/// Drawing happens inside ItsWifiTableDataLock, which outside code can also take through
		/// the public property. The default group type selects the radio drawer; any other selects
		/// the ESSID drawer.
		/// </summary>
		private void DrawNetworks(ViewContext context)
		{
			if (!this.ItsDisplayNetworksFlag)
			{
				return;
			}

			lock (this.ItsWifiTableDataLock)
			{
				if (this._selectedGroupTypeSynchronizer.ItsSelectedGroupType == default(GroupType))
				{
					this._radioDrawer.DrawNetworks(context, this.ItsWifiTableData);
					return;
				}
				this._essidDrawer.DrawNetworks(context, this.ItsWifiTableData);
			}
		}
		/// <summary>
		/// Drawn only while the tool-warning flag is set and the current tool has a message; the
		/// graph is tinted with the overlay color and the message is centered in it.
		/// </summary>
		private void DrawOverlay(ViewContext context)
		{
			String overlayString = this.GetOverlayString();

			if (!this._displayDensityToolWarningFlag) { return; }
			if (String.IsNullOrWhiteSpace(overlayString)) { return; }

			using (var solidBrush = new SolidBrush(context.ItsColorScheme.ItsOverlayColor))
			{
				context.ItsGraphics.FillRectangle(solidBrush, context.ItsRectangle.Left, context.ItsRectangle.Top, context.ItsRectangle.Right, context.ItsRectangle.Height - 1);
			}

			using (var solidBrush = new SolidBrush(context.ItsColorScheme.ItsForeColor))
			{
				var format = StringFormat.GenericDefault;
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				context.ItsGraphics.DrawString(overlayString, this.Font, solidBrush, context.ItsRectangle, format);
			}
		}
		/// <summary>
		/// Picks the overlay message from the density tool controller's current tool. Device finder
		/// has two messages, chosen by whether the frequency range is supported, and an unlisted
		/// tool gives an empty string, which DrawOverlay treats as nothing to draw.
		/// </summary>
		private String GetOverlayString()
		{
			switch (this._densityToolController.ItsTool)
			{
				case RangeSelectorModeEnum.Zoom:
					return LocalizedValueResolver.Localize(MGResources.OverlayString);
				case RangeSelectorModeEnum.DeviceFinder:
					if (this._densityToolController.ItsFrequencyRangeSupportedFlag)
					{
						return LocalizedValueResolver.Localize(MGResources.FlashingHardware);
					}
					else
					{
						return LocalizedValueResolver.Localize(MGResources.CharacterizationTool);
					}
				case RangeSelectorModeEnum.Interferer:
					return LocalizedValueResolver.Localize(MGResources.InterfererOverlayString);
				default:
					return String.Empty;
			}
		}
		/// <summary>
		/// Draws one full-width red line per amplitude-marker RSSI, clipped to the graph so lines
		/// do not spill onto the axes; nothing is drawn when markers are hidden or none exist.
		/// </summary>
		protected virtual void DrawAmplitudeMarkers(ViewContext context)
		{
			if (ItsMarkerCollection == null ||
				ItsMarkerCollection.ItsAmplitudeMarkersRssi.Count < 1 || !ItsDisplayMarkersFlag)
			{
				return;
			}

			context.ItsGraphics.SetClip(context.ItsRectangle);
			using (Pen ampMarkerPen = new Pen(Color.Red, 1))
			{
				foreach (var markerRssi in ItsMarkerCollection.ItsAmplitudeMarkersRssi)
				{
					int pixelY = (int)this._canvasPixelsCalculator.PixelAtRssi(context.ItsRectangle, markerRssi);

					context.ItsGraphics.DrawLine(ampMarkerPen, context.ItsRectangle.Left, pixelY, context.ItsRectangle.Right, pixelY);
				}
			}
			context.ItsGraphics.ResetClip();
		}
		/// <summary>
		/// Draws each frequency marker as a vertical line in its own color plus a diamond on each
		/// visible trace. Diamonds are placed in dBm relative to the noise-floor amplitude y0: with
		/// y0 -100, a -60 reading, 2 px per dBm and bottom 300, the diamond sits at y 220. A null
		/// trace value counts as 0 dBm through GetValueOrDefault.
		/// </summary>
		protected void DrawFrequencyMarkers(ViewContext context)
		{
			if (ItsMarkerCollection == null || !ItsDisplayMarkersFlag)
			{
				return;
			}
			context.ItsGraphics.SetClip(context.ItsRectangle);
			// The collection's frequency-marker lock is held while walking the controller's list;
			// GetFrequencyMarkerAtPosition takes the same lock.
			lock (ItsMarkerCollection.ItsFrequencyMarkersLock)
			{
				foreach (var marker in this._markerController.ItsFrequencyMarkers)
				{
					Single y0 = this.ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[this.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi];
					// draw the marker line
					Single x = this._canvasPixelsCalculator.PixelAtMhz(context.ItsRectangle, marker.ItsFrequencyMhz);
					using (var pen = new Pen(marker.ItsColor.ToSystemDrawingColor(), 1))
					{
						context.ItsGraphics.DrawLine(pen, x, context.ItsRectangle.Top, x, context.ItsRectangle.Bottom - 1);
					}

					// draw the markers
					if (ItsDisplayAverageTraceFlag)
					{
						DrawMarkerGraphic(context.ItsGraphics, context.ItsColorScheme.ItsDefaultAverageLineColor, x, context.ItsRectangle.Bottom - ((marker.ItsAverage.GetValueOrDefault() - y0) * this._canvasPixelsCalculator.GetPixelsPerDbm(context.ItsRectangle)));
					}
					if (ItsDisplayCurrentTraceFlag)
					{
						DrawMarkerGraphic(context.ItsGraphics, context.ItsColorScheme.ItsDefaultCurrentLineColor, x, context.ItsRectangle.Bottom - ((marker.ItsCurrent.GetValueOrDefault() - y0) * this._canvasPixelsCalculator.GetPixelsPerDbm(context.ItsRectangle)));
					}
					if (ItsDisplayMaxTraceFlag)
					{
						DrawMarkerGraphic(context.ItsGraphics, context.ItsColorScheme.ItsDefaultMaxLineColor, x, context.ItsRectangle.Bottom - ((marker.ItsMax.GetValueOrDefault() - y0) * this._canvasPixelsCalculator.GetPixelsPerDbm(context.ItsRectangle)));
					}
				}
			}
			context.ItsGraphics.ResetClip();
		}
		/// <summary>
		/// Fills a diamond reaching 3 px from center to each tip in the given color, then outlines
		/// it in white by recoloring the same pen.
		/// </summary>
		void DrawMarkerGraphic(Graphics graphics, Color color, Single x, Single y)
		{
			using (var pen = new Pen(color))
			{
				var p1 = new PointF(x + 3, y);
				var p2 = new PointF(x + 0, y + 3);
				var p3 = new PointF(x - 3, y);
				var p4 = new PointF(x, y - 3);
				var diamond = new PointF[] { p1, p2, p3, p4 };
				graphics.FillPolygon(pen.Brush, diamond);
				pen.Color = Color.White;
				graphics.DrawPolygon(pen, diamond);
			}
		}
		/// <summary>
		/// Chooses the Y label step from a 1-2-5 series so labels stay at least 1.2 label heights
		/// apart, plus the label count needed to cover the span. E.g. a 100 dB span over 200 px is
		/// 0.5 dB per px; a label height of 15 gives 9 dB, the step runs 1, 2, 5, 10 and stops at
		/// 10, and labels = (100 - 10) / 10 + 2 = 11.
		/// </summary>
		private void SetAmplitudePerLabelStep(ViewContext context)
		{
			// A max dBm within 0.00001 of zero returns early, keeping the current step and label
			// count.
			if (Math.Abs(this.ItsAmplitudeDefinition.ItsMaxDbm - 0) < .00001f)
			{
				return;
			}

			// The following algorithm looks at the distance between max and min rssi values, 
			// translates this value into pixels and takes the vertical scale in pixels.
			// Using this data it tries to choose a DBm resolution that guarantees at least a
			// predefined distance between two labels.
			if (context.ItsRectangle.Equals(Rectangle.Empty))
			{
				return;
			}
			float absoluteMinLabelDistance = this.ItsAmplitudeDelta / context.ItsRectangle.Height;
			float minLabelDistance = context.ItsLabelHeight * 1.2f * absoluteMinLabelDistance;
			Int32 counter = 0;
			ItsYAxisStepSize = 1;
			while (ItsYAxisStepSize < minLabelDistance)
			{
				// Counter values 1, 4, 7 and so on multiply by 2.5 and the rest by 2, giving 1, 2,
				// 5, 10, 20, 50, 100.
				ItsYAxisStepSize *= (counter++ % 3 == 1 ? 2.5f : 2);
			}
			this.ItsNumberOfDisplayableYLabels = (Int32)((this.ItsAmplitudeDelta - this.ItsYAxisStepSize) / this.ItsYAxisStepSize) + 2;
		}
		/// <summary>
		/// Selecting the interferer item publishes the Interferer mode; ReceiveTraceAutoSelectEvent
		/// in this view then ends the selection drag.
		/// </summary>
		private void SwitchFromDragGripsToShadesEvent(Object sender, EventArgs e)
		{
			this._eventAggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.Interferer);
		}
		/// <summary>
		/// Closing the range menu without picking an item drops the pending grip drag, so its
		/// selection lines disappear on the next paint.
		/// </summary>
		private void Selection_ToolStripDropDownClosed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			this.rangeSelectorMenu.Hide();
			if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
			{
				this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag = false;
			}
		}
		/// <summary>
		/// Shows the band being dragged out before range mode begins; edges are ordered with Min
		/// and Max because the free edge may lie on either side of the fixed one.
		/// </summary>
		private void DrawDragOverlaySelectionLines(ViewContext viewContext)
		{
			if (!this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag)
			{
				return;
			}

			Int32 leftSelectionLine = (Int32)this._canvasPixelsCalculator.PixelAtMhz(viewContext.ItsRectangle, Math.Min(this.ItsRangeDescriptor.ItsFreeSelectedMhz, this.ItsRangeDescriptor.ItsFixedSelectedMhz));
			Int32 rightSelectionLine = (Int32)this._canvasPixelsCalculator.PixelAtMhz(viewContext.ItsRectangle, Math.Max(this.ItsRangeDescriptor.ItsFreeSelectedMhz, this.ItsRangeDescriptor.ItsFixedSelectedMhz));
			DrawSelectionLines(viewContext, leftSelectionLine, rightSelectionLine);
		}
		/// <summary>
		/// Draws both edge lines in the border color and shades the areas outside the band, from
		/// the left edge to the left line and from the right line to the right edge.
		/// </summary>
		private void DrawSelectionLines(ViewContext context, Int32 leftSelectionLine, Int32 rightSelectionLine)
		{
			using (Pen mPen = new Pen(context.ItsColorScheme.ItsBorderColor, 1))
			{
				context.ItsGraphics.DrawLine(mPen, leftSelectionLine, context.ItsRectangle.Top, leftSelectionLine, context.ItsRectangle.Bottom);
				context.ItsGraphics.DrawLine(mPen, rightSelectionLine, context.ItsRectangle.Top, rightSelectionLine, context.ItsRectangle.Bottom);
			}
			using (SolidBrush solidBrush = new SolidBrush(context.ItsColorScheme.ItsOverlayColor))
			{
				context.ItsGraphics.FillRectangle(solidBrush, context.ItsRectangle.Left, context.ItsRectangle.Top, leftSelectionLine - context.ItsRectangle.Left, context.ItsRectangle.Height - 1);
				context.ItsGraphics.FillRectangle(solidBrush, rightSelectionLine, context.ItsRectangle.Top, context.ItsRectangle.Right - rightSelectionLine, context.ItsRectangle.Height - 1);
			}
		}
		/// <summary>
		/// Enters range-selection mode when a frequency descriptor exists and drag overlays are
		/// supported. If no drag produced a band, the middle third becomes the default: 2400–2490
		/// MHz gives a third of 30, so edges 2430 and 2460. The drag flags are cleared and the band
		/// center is republished.
		/// </summary>
		private void HandleEndSelectionDrag()
		{
			if (this.ItsFrequencyDescriptor == null)
			{
				return;
			}

			if (!this.ItsRangeDescriptor.ItsSupportsDragOverlayFlag)
			{
				return;
			}

			if (!this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag)
			{
				Single third = ((this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz - this.ItsFrequencyDescriptor.ItsMinFrequencyMhz) / 3);
				this.ItsRangeDescriptor.ItsFreeSelectedMhz = this.ItsFrequencyDescriptor.ItsMinFrequencyMhz + third;
				this.ItsRangeDescriptor.ItsFixedSelectedMhz = this.ItsFrequencyDescriptor.ItsMinFrequencyMhz + (third * 2);
			}
			this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag = true;
			this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag = false;
			this.ItsRangeDescriptor.ItsFrequencyRangeDragStateFlag = false;
			this.SendRangeToDisplayMgr();
		}
		/// <summary>
		/// Leaves range mode and clears both drag flags, keeping the last band edges.
		/// </summary>
		private void ResetDrag()
		{
			this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag = false;
			this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag = false;
			this.ItsRangeDescriptor.ItsFrequencyRangeDragStateFlag = false;
		}
		/// <summary>
		/// Inverse of the pixel calculator's MHz mapping: min 2400, 4 px per MHz and x 100 px right
		/// of the left edge give 2425. Returns 0 when no config is set.
		/// </summary>
		private Single ConvertXPixelAsMhz(Rectangle rectangle, Int32 mouseX)
		{
			Single retValue = 0;
			if (this.ItsConfigDataDefinition != null)
			{
				retValue = this.ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz
					+ (mouseX - rectangle.Left) / this._canvasPixelsCalculator.GetPixelsPerMhz(rectangle);
			}
			return retValue;
		}
		/// <summary>
		/// Grip hit test: within half the grip resource's height on either side of the line, e.g.
		/// ±8 px for a 16 px image, and strictly between the graph's top and bottom.
		/// </summary>
		private Boolean IsInGrip(Point point, Single gripPositionX)
		{
			Int32 halfGripHandle = MGResources.longGripOn.Height / 2;
			Boolean inX = point.X >= gripPositionX - halfGripHandle && point.X <= gripPositionX + halfGripHandle;
			Boolean inY = point.Y > this.ItsViewContext.ItsRectangle.Top && point.Y < this.ItsViewContext.ItsRectangle.Bottom;
			return inX && inY;
		}
		/// <summary>
		/// The right grip sits at the higher of the two edge frequencies and the left grip at the
		/// lower, whichever of free or fixed each one is.
		/// </summary>
		private Boolean InRightgrip(Point point)
		{
			Single rightGripPosition = this._canvasPixelsCalculator
						.PixelAtMhz(this.ItsViewContext.ItsRectangle
							, Math.Max(
								this.ItsRangeDescriptor.ItsFreeSelectedMhz
								, this.ItsRangeDescriptor.ItsFixedSelectedMhz));
			return this.IsInGrip(point, rightGripPosition);
		}
		private Boolean InLeftgrip(Point point)
		{
			Single leftGripPosition = this._canvasPixelsCalculator
						.PixelAtMhz(this.ItsViewContext.ItsRectangle
							, Math.Min(
								this.ItsRangeDescriptor.ItsFreeSelectedMhz
								, this.ItsRangeDescriptor.ItsFixedSelectedMhz));
			return this.IsInGrip(point, leftGripPosition);
		}
		/// <summary>
		/// True when the point lies between the two edges (inclusive) horizontally and strictly
		/// inside the graph vertically; SetCursor and HandleDragAllShades test the grips first, so
		/// a point on a grip counts as a grip.
		/// </summary>
		private Boolean ClickWithinBand(Point point)
		{
			Single leftGripPosition = this._canvasPixelsCalculator
				.PixelAtMhz(this.ItsViewContext.ItsRectangle
					, Math.Min(
						this.ItsRangeDescriptor.ItsFreeSelectedMhz
						, this.ItsRangeDescriptor.ItsFixedSelectedMhz));
			Single rightGripPosition = this._canvasPixelsCalculator
				.PixelAtMhz(this.ItsViewContext.ItsRectangle
					, Math.Max(
						this.ItsRangeDescriptor.ItsFreeSelectedMhz
						, this.ItsRangeDescriptor.ItsFixedSelectedMhz));
			Boolean inX = point.X >= leftGripPosition && point.X <= rightGripPosition;
			Boolean inY = point.Y > this.ItsViewContext.ItsRectangle.Top && point.Y < this.ItsViewContext.ItsRectangle.Bottom;
			return inX && inY;
		}
		/// <summary>
		/// With an interferer identifier selected outside range mode, a double click aims the
		/// device finder at that spot through the helper; in range mode it recenters the band on
		/// the click.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnDoubleClick(e);
			if (this.ItsInterfererIdentifier.ItsSelectedFlag && !this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
			{
				this.ItsDensityViewHelper.ItsSweepDeviceSessionInfo = this.ItsSweepDeviceSessionInfo;
				this.ItsDensityViewHelper.FocusDeviceFinderOnCurrentInterfererIdentifierLocation(e.Location);
				return;
			}
			if (this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
			{
				this.HandleDoubleClickToShadeViewScreen(e.Location);
			}
		}
		/// <summary>
		/// A right press starts one of several drags. In range mode it is a grip or band drag via
		/// HandleDragAllShades. Otherwise a frequency or amplitude marker near the cursor is
		/// grabbed; if none is and drag overlays are supported, a zero-width band starts at the
		/// clicked frequency, and the free edge follows later moves.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A selected identifier outside range mode takes the press for the device finder and
			// ends handling before any marker or band logic runs.
			if (this.ItsInterfererIdentifier.ItsSelectedFlag && !this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
			{
				this.ItsDensityViewHelper.ItsSweepDeviceSessionInfo = this.ItsSweepDeviceSessionInfo;
				this.ItsDensityViewHelper.FocusDeviceFinderOnCurrentInterfererIdentifierLocation(e.Location);
				return;
			}

			if (e.Button == MouseButtons.Right)
			{
				if (this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
				{
					this.HandleDragAllShades(e.Location);
				}
				else
				{
					this.ItsSelectedFreqMarker = GetFrequencyMarkerAtPosition(e.X);
					this.ItsSelectedAmplitudeMarkerIndex = GetAmplitudeMarkerIndexAtPosition(e.Y);
					if ((this.ItsSelectedFreqMarker == null)
						&& (this.ItsSelectedAmplitudeMarkerIndex == null)
						&& this.ItsRangeDescriptor.ItsSupportsDragOverlayFlag)
					{
						Single selectedFrequency = this.ConvertXPixelAsMhz(this.ItsViewContext.ItsRectangle, e.X);
						selectedFrequency = this.ClipFrequencyToFrequencyDescriptor(selectedFrequency);
						this.ItsRangeDescriptor.ItsFixedSelectedMhz = selectedFrequency;
						this.ItsRangeDescriptor.ItsFreeSelectedMhz = selectedFrequency;
						this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag = true;
					}
				}
			}
			this.Invalidate();
		}
		/// <summary>
		/// Clearing the stored mouse args hides the inspector and the identifier, which both return
		/// early without them; a repaint is needed only when one of them was showing.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			this.ItsMouseEventArgs = null;
			if (this.ItsDisplayInspectorFlag || this.ItsInterfererIdentifier.ItsSelectedFlag)
			{
				this.Invalidate();
			}
		}
		/// <summary>
		/// Wheel input resizes the interferer identifier through the helper.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			this.ItsDensityViewHelper.UpdateIdentifierScale(e.Delta);
		}
		/// <summary>
		/// Taking focus on mouse enter lets wheel events reach this control, since WinForms sends
		/// them to the focused control.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			this.Focus();
		}
		/// <summary>
		/// Clamps an RSSI index to the range from noise-floor RSSI to data ceiling: with floor 20
		/// and ceiling 120, 130 becomes 120 and 5 becomes 20. Without both definitions the value
		/// passes through unchanged.
		/// </summary>
		private Int32 ClipRssiValue(int rssi)
		{
			if (this.ItsDensityMapDefinition == null || this.ItsConfigDataDefinition == null)
			{
				return rssi;
			}
			if (rssi < this.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi)
			{
				return this.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi;
			}
			if (rssi > this.ItsDensityMapDefinition.ItsDataCeilingRssi)
			{
				return this.ItsDensityMapDefinition.ItsDataCeilingRssi;
			}
			return rssi;
		}
		/// <summary>
		/// Stores the mouse args for the paint code and runs marker and band drags only when no
		/// identifier is selected or range mode is on. It then updates the cursor and repaints if
		/// an identifier follows the mouse.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			this.ItsMouseEventArgs = e;
			if (!this.ItsInterfererIdentifier.ItsSelectedFlag || this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
			{
				this.HandleDragingActions(e);
				this.HandleDragGripsActions(e.Location);
			}
			this.SetCursor(e.Location);
			this.RefreshDisplayIfInterferered();
		}
		/// <summary>
		/// A right release outside range mode opens the marker menu at the screen point, showing
		/// the remove items only if a marker lies under it, and stores that point for the menu
		/// handlers. The precedence flag then tells HandleMouseUp not to open the range menu for
		/// the same click.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!this.ItsInterfererIdentifier.ItsSelectedFlag || this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
			{
				this.ItsRangeDescriptor.ItsRightClickPrecedenceInPlayFlag = false;
				if (!this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag && e.Button == MouseButtons.Right)
				{
					this.removeFrequencyMarkerMenuItem.Enabled = this.removeFrequencyMarkerMenuItem.Visible = this.GetFrequencyMarkerAtPosition(e.X) != null;
					Nullable<Int32> amplitudeMarkerIndex = this.GetAmplitudeMarkerIndexAtPosition(e.Y);
					// A null index makes the lifted >= comparison false, which hides the item.
					this.removeAmplitudeMarkerMenuItem.Enabled = this.removeAmplitudeMarkerMenuItem.Visible = amplitudeMarkerIndex >= 0;
					this.ItsRangeDescriptor.ItsRightClickLocation = this.PointToScreen(e.Location);
					this.markerMenu.Show(this.ItsRangeDescriptor.ItsRightClickLocation);
					this.ItsRangeDescriptor.ItsRightClickPrecedenceInPlayFlag = true;
				}
				// Releasing in range mode ends grip and band drags but keeps the band.
				if (this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
				{
					this.ItsRangeDescriptor.ItsFrequencyRangeDragStateFlag = false;
					this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag = false;
				}
			}
			base.OnMouseUp(e);
		}
		private void RefreshDisplayIfInterferered()
		{
			if (this.ItsHasBluetoothInterfererIdentifierFlag || this.ItsInterfererIdentifier.ItsSelectedFlag)
			{
				this.Invalidate();
			}
		}
		/// <summary>
		/// Runs on every permitted mouse move. The x position, converted to MHz, sets the free edge
		/// during a grip drag (clamped to the displayed range) or shifts the whole band during a
		/// band drag; outside range mode a drag-overlay grip drag moves the free edge. Start and
		/// stop MHz are then pushed to the density tool controller, lower first, and the band
		/// center is republished, even when nothing moved.
		/// </summary>
		private void HandleDragGripsActions(Point mouseLocation)
		{
			Single delta = this.ConvertXPixelAsMhz(this.ItsViewContext.ItsRectangle, mouseLocation.X);
			if (this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
			{
				if (this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag)
				{
					this.ClipFreeSelectedFrequency(delta);
					this.Invalidate();
				}
				else if (this.ItsRangeDescriptor.ItsFrequencyRangeDragStateFlag)
				{
					this.HandleDragSelection(delta);
					this.Invalidate();
				}
			}
			else if (this.ItsRangeDescriptor.ItsSupportsDragOverlayFlag && this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag)
			{
				this.ItsRangeDescriptor.ItsFreeSelectedMhz
					= this.ClipFrequencyToFrequencyDescriptor(delta);
				this.Invalidate();
			}
			this._densityToolController.ItsStartMhz = Math.Min(this.ItsRangeDescriptor.ItsFreeSelectedMhz
				, this.ItsRangeDescriptor.ItsFixedSelectedMhz);
			this._densityToolController.ItsStopMhz = Math.Max(this.ItsRangeDescriptor.ItsFreeSelectedMhz
				, this.ItsRangeDescriptor.ItsFixedSelectedMhz);
			this.SendRangeToDisplayMgr();
		}
		/// <summary>
		/// Publishes the band center as an x pixel: edges 2410 and 2430 give a center of 2420,
		/// mapped through the pixel calculator.
		/// </summary>
		private void SendRangeToDisplayMgr()
		{
			Single centerFreq = Math.Min(this.ItsRangeDescriptor.ItsFreeSelectedMhz
				, this.ItsRangeDescriptor.ItsFixedSelectedMhz)
				+ Math.Abs(this.ItsRangeDescriptor.ItsFreeSelectedMhz
					- this.ItsRangeDescriptor.ItsFixedSelectedMhz) / 2;
			Int32 position = (int)this._canvasPixelsCalculator.PixelAtMhz(this.ItsViewContext.ItsRectangle, centerFreq);
			this._eventAggregator.GetEvent<RangeSelectorMovedEvent>().Publish(position);
		}
		/// <summary>
		/// Clamps the dragged free edge to the frequency descriptor's range; the fixed edge stays
		/// where it was.
		/// </summary>
		private void ClipFreeSelectedFrequency(Single dragged)
		{
			if (dragged < this.ItsFrequencyDescriptor.ItsMinFrequencyMhz)
			{
				this.ItsRangeDescriptor.ItsFreeSelectedMhz = this.ItsFrequencyDescriptor.ItsMinFrequencyMhz;
				return;
			}
			if (dragged > this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz)
			{
				this.ItsRangeDescriptor.ItsFreeSelectedMhz = this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz;
				return;
			}
			this.ItsRangeDescriptor.ItsFreeSelectedMhz = dragged;
		}
		/// <summary>
		/// Shifts the band by the mouse travel since mouse-down while keeping its width;
		/// maxSelection holds the lower edge and minSelection the upper one. E.g. band 2410–2430
		/// grabbed at 2420, range 2400–2500, dragged to 2390: a delta of -30 would put the lower
		/// edge at 2380, so delta becomes -10 and the band lands at 2400–2420.
		/// </summary>
		private void HandleDragSelection(Single dragged)
		{
			Single maxSelection, minSelection;
			maxSelection = Math.Min(this.ItsRangeDescriptor.ItsMouseDownFreeSelectedFrequency
				, this.ItsRangeDescriptor.ItsMouseDownFixedSelectedFrequency);
			minSelection = Math.Max(this.ItsRangeDescriptor.ItsMouseDownFreeSelectedFrequency
				, this.ItsRangeDescriptor.ItsMouseDownFixedSelectedFrequency);
			Single delta = dragged - this.ItsRangeDescriptor.ItsMouseDownFrequency;
			if (maxSelection + delta < this.ItsFrequencyDescriptor.ItsMinFrequencyMhz)
			{
				delta = this.ItsFrequencyDescriptor.ItsMinFrequencyMhz - maxSelection;
			}
			else if (minSelection + delta > this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz)
			{
				delta = this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz - minSelection;
			}
			this.ItsRangeDescriptor.ItsFreeSelectedMhz
				= this.ItsRangeDescriptor.ItsMouseDownFreeSelectedFrequency + delta;
			this.ItsRangeDescriptor.ItsFixedSelectedMhz
				= this.ItsRangeDescriptor.ItsMouseDownFixedSelectedFrequency + delta;
		}
		/// <summary>
		/// Moves whichever markers were grabbed on mouse-down: a frequency marker to the cursor's
		/// clamped MHz, an amplitude marker to the cursor's clamped RSSI index. Any change
		/// publishes MarkerChangedEvent, which ReceiveMarkerChangedEvent here answers with Refresh.
		/// </summary>
		private void HandleDragingActions(MouseEventArgs mouseEventArgs)
		{
			Boolean markerChanged = false;
			if (this.ItsSelectedFreqMarker != null)
			{
				Single selectedFrequency = this.ConvertXPixelAsMhz(this.ItsViewContext.ItsRectangle, mouseEventArgs.X);
				this.ItsSelectedFreqMarker.ItsFrequencyMhz = this.ClipFrequencyToFrequencyDescriptor(selectedFrequency);
				markerChanged = true;
			}
			if (this.ItsSelectedAmplitudeMarkerIndex != null)
			{
				Int32 pixelY = this.ConvertPixelAsRssiIndex(this.ItsViewContext.ItsRectangle, mouseEventArgs.Y);
				ItsMarkerCollection.ItsAmplitudeMarkersRssi[(int)this.ItsSelectedAmplitudeMarkerIndex] = this.ClipRssiValue(pixelY);
				markerChanged = true;
			}
			if (markerChanged)
			{
				this._eventAggregator.GetEvent<MarkerChangedEvent>().Publish(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Recenters the band on the clicked frequency, keeping its width and sliding it back
		/// inside the displayed range. E.g. band 2410–2430 (center 2420), click at 2490, range max
		/// 2495: a shift of 70 gives 2480–2500, so the band becomes 2475–2495. The lower edge
		/// becomes the free edge and the upper the fixed one.
		/// </summary>
		private void HandleDoubleClickToShadeViewScreen(Point point)
		{
			Single minFrequency = this.ItsFrequencyDescriptor.ItsMinFrequencyMhz;
			Single maxFrequency = this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz;
			Single rangeMinFreq = Math.Min(this.ItsRangeDescriptor.ItsFreeSelectedMhz,
				this.ItsRangeDescriptor.ItsFixedSelectedMhz);
			Single rangeMaxFreq = Math.Max(this.ItsRangeDescriptor.ItsFreeSelectedMhz,
				this.ItsRangeDescriptor.ItsFixedSelectedMhz);
			Single selectionRange = rangeMaxFreq - rangeMinFreq;
			Single halfRange = rangeMinFreq + selectionRange / 2;
			Single mouseCoordinateAsFreq = this.ConvertXPixelAsMhz(this.ItsViewContext.ItsRectangle, point.X);
			Single delta = mouseCoordinateAsFreq - halfRange;
			Single newMinHz = rangeMinFreq + delta;
			Single newMaxHz = rangeMaxFreq + delta;
			if (minFrequency > newMinHz)
			{
				newMinHz = minFrequency;
				newMaxHz = minFrequency + selectionRange;
			}
			else if (maxFrequency < newMaxHz)
			{
				newMaxHz = maxFrequency;
				newMinHz = maxFrequency - selectionRange;
			}
			this.ItsRangeDescriptor.ItsFreeSelectedMhz = newMinHz;
			this.ItsRangeDescriptor.ItsFixedSelectedMhz = newMaxHz;
		}
		/// <summary>
		/// Returns the first amplitude marker whose line lies within 3% of the graph height of y,
		/// e.g. 6 px on a 200 px graph, or null; the first match wins, not the nearest.
		/// </summary>
		private Nullable<Int32> GetAmplitudeMarkerIndexAtPosition(Int32 y)
		{
			if (ItsMarkerCollection.ItsAmplitudeMarkersRssi.Count < 1)
			{
				return null;
			}
			Single pixelsPerRssi = this._canvasPixelsCalculator.GetPixelsPerRssi(this.ItsViewContext.ItsRectangle);
			Double maxDistance = this.ItsViewContext.ItsRectangle.Height * 0.03;
			for (Int32 amplitudeMarkerIndex = 0; amplitudeMarkerIndex < ItsMarkerCollection.ItsAmplitudeMarkersRssi.Count; ++amplitudeMarkerIndex)
			{
				// Same mapping as CreateDensityGraphPointList: the height above the bottom is the
				// RSSI above the noise floor times pixels per RSSI.
				Single rssiAsPixel = this.ItsViewContext.ItsRectangle.Bottom - pixelsPerRssi * (ItsMarkerCollection.ItsAmplitudeMarkersRssi[amplitudeMarkerIndex] - this.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi);
				if (Math.Abs(y - rssiAsPixel) < maxDistance)
				{
					return amplitudeMarkerIndex;
				}
			}
			return null;
		}
		/// <summary>
		/// Returns the nearest frequency marker within 1% of the graph width of x, e.g. 5 px on a
		/// 500 px graph, skipping markers outside the device's frequency range; returns null when
		/// none is close enough.
		/// </summary>
		private Markers.Marker GetFrequencyMarkerAtPosition(Int32 x)
		{
			Markers.Marker markerFound = null;
			// Starting at Int32.MaxValue lets the first marker within tolerance pass the distance
			// test.
			Single shortestDistance = Int32.MaxValue;

			Double maxDistance = this.ItsViewContext.ItsRectangle.Width * 0.01;
			lock (ItsMarkerCollection.ItsFrequencyMarkersLock)
			{
				foreach (var marker in this._markerController.ItsFrequencyMarkers)
				{
					if ((marker.ItsFrequencyMhz < this.ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz)
						|| (marker.ItsFrequencyMhz > this.ItsConfigDataDefinition.ItsDeviceModelMaxFrequencyMhz))
					{
						continue;
					}

					Single pixelsPerMhz = this._canvasPixelsCalculator.GetPixelsPerMhz(this.ItsViewContext.ItsRectangle);
					Single frequencyAsPixel = ((marker.ItsFrequencyMhz - this.ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz) * pixelsPerMhz) + this.ItsViewContext.ItsRectangle.Left;

					Single currentDistance = Math.Abs(x - frequencyAsPixel);
					if ((currentDistance < maxDistance) && (currentDistance < shortestDistance))
					{
						markerFound = marker;
						shortestDistance = currentDistance;
					}
				}
			}
			return markerFound;
		}
		/// <summary>
		/// Decides the pointer-hand cursor: true whenever the inspector or drag overlays are
		/// enabled, otherwise only when a marker lies under the point.
		/// </summary>
		private Boolean IsInPlay(Point point)
		{
			if (this.ItsDisplayInspectorFlag || this.ItsRangeDescriptor.ItsSupportsDragOverlayFlag)
			{
				return true;
			}
			if (this.GetFrequencyMarkerAtPosition(point.X) != null)
			{
				return true;
			}
			var amplitudeMarkerIndex = this.GetAmplitudeMarkerIndexAtPosition(point.Y);
			return amplitudeMarkerIndex >= 0;
		}
		/// <summary>
		/// Cursor priority: default outside the graph; in range mode, split over a grip, grab hand
		/// inside the band and default elsewhere; otherwise grab hand for a selected identifier and
		/// pointer hand when IsInPlay holds.
		/// </summary>
		private void SetCursor(Point mouseLocation)
		{
			Boolean inGraphRect = this.IsMouseInGraphRect(mouseLocation);
			if (!inGraphRect)
			{
				this.Cursor = Cursors.Default;
				return;
			}
			if (this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag)
			{
				if (this.InLeftgrip(mouseLocation) || this.InRightgrip(mouseLocation))
				{
					this.Cursor = Cursors.VSplit;
					return;
				}
				if (this.ClickWithinBand(mouseLocation))
				{
					this.Cursor = CustomCursors.ItsHandGrabCursor;
					return;
				}
				this.Cursor = Cursors.Default;
				return;
			}
			if (this.ItsInterfererIdentifier.ItsSelectedFlag)
			{
				this.Cursor = CustomCursors.ItsHandGrabCursor;
				return;
			}
			if (this.IsInPlay(mouseLocation))
			{
				this.Cursor = CustomCursors.ItsHandPointerCursor;
				return;
			}
			this.Cursor = Cursors.Default;
		}
		/// <summary>
		/// Maps y to an RSSI index, the top edge to the data ceiling and the bottom to the
		/// noise-floor RSSI: ceiling 120, floor 20, height 200 and y 50 px below the top give 2 px
		/// per index, 25 indexes down, so 95.
		/// </summary>
		private Int32 ConvertPixelAsRssiIndex(Rectangle viewRectangle, Single mouseY)
		{
			return this.ItsDensityMapDefinition.ItsDataCeilingRssi - (Int32)Math.Round((mouseY - viewRectangle.Top) / ((Single)viewRectangle.Height / (this.ItsDensityMapDefinition.ItsDataCeilingRssi - this.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi)));
		}
		/// <summary>
		/// Maps x to a reading step: 400 px for 100 readings is 4 px per step, so 10 px right of
		/// the left edge gives 2.5, which the banker's rounding of Math.Round turns into 2.
		/// </summary>
		private Int32 ConvertPixelAsFrequencyIndex(Rectangle viewRectangle, Single mouseX)
		{
			return (Int32)Math.Round((mouseX - viewRectangle.Left) / ((Single)viewRectangle.Width / this.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep));
		}
		/// <summary>
		/// Set by DisplayDensityToolWarningEvent; while true, range mode shows the tool message
		/// instead of the grips.
		/// </summary>
		private void HandleDensityToolWarning(Boolean visible)
		{
			this._displayDensityToolWarningFlag = visible;
			Invalidate();
		}
		/// <summary>
		/// Menu choices publish the tool mode rather than acting directly;
		/// ReceiveTraceAutoSelectEvent in this view picks it up like any other subscriber.
		/// </summary>
		private void ZoomMenuItem_Click(Object sender, EventArgs e)
		{
			this._eventAggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.Zoom);
		}
		private void DeviceFinderMenuItem_Click(Object sender, EventArgs e)
		{
			this._eventAggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.DeviceFinder);
		}
		/// <summary>
		/// Drag overlays are allowed only for WiFi data models, and only when
		/// ItsDragOverlaySupportFlag was set beforehand.
		/// </summary>
		private void ReceiveDataModelProviderEvent(DataModelProviderEventArgs e)
		{
			this.ItsRangeDescriptor.ItsSupportsDragOverlayFlag = (e.ItsType == DataModelType.WiFi 
				&& this.ItsDragOverlaySupportFlag);
		}
		/// <summary>
		/// The default mode leaves range selection; any other mode enters it through
		/// HandleEndSelectionDrag.
		/// </summary>
		private void ReceiveTraceAutoSelectEvent(RangeSelectorModeEnum toolState)
		{
			if (toolState == default(RangeSelectorModeEnum))
			{
				this.ResetDrag();
			}
			else
			{
				this.HandleEndSelectionDrag();
			}
			this.Invalidate();
		}
		/// <summary>
		/// Maps one integer RSSI per reading to a point: x = left + i * pixels per step, y = bottom
		/// minus the RSSI above the noise floor times pixels per RSSI; e.g. floor 20, value 70, 2
		/// px per RSSI and bottom 300 give y 200. The array must hold at least the configured
		/// readings per sweep.
		/// </summary>
		private PointF[] CreateDensityGraphPointList(Rectangle viewRectangle, Int32[] currents)
		{
			PointF[] retValue = new PointF[this.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep];
			Single pixelPerFreq = this._canvasPixelsCalculator.GetPixelsPerStep(viewRectangle);
			Single pixelPerRssi = this._canvasPixelsCalculator.GetPixelsPerRssi(viewRectangle);
			for (Int32 i = 0; i < this.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep; ++i)
			{
				retValue[i].X = viewRectangle.Left + i * pixelPerFreq;
				retValue[i].Y = viewRectangle.Bottom - (currents[i] - this.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi) * pixelPerRssi;
			}
			return retValue;
		}
		/// <summary>
		/// Float counterpart of the overload above, used for the average trace.
		/// </summary>
		private PointF[] CreateDensityGraphPointList(Rectangle viewRectangle, Single[] values)
		{
			PointF[] retValue = new PointF[this.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep];
			Single pixelPerFreq = this._canvasPixelsCalculator.GetPixelsPerStep(viewRectangle);
			Single pixelPerRssi = this._canvasPixelsCalculator.GetPixelsPerRssi(viewRectangle);
			for (Int32 i = 0; i < this.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep; ++i)
			{
				retValue[i].X = viewRectangle.Left + i * pixelPerFreq;
				retValue[i].Y = viewRectangle.Bottom - (values[i] - this.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi) * pixelPerRssi;
			}
			return retValue;
		}
		/// <summary>
		/// Builds a fresh utilization bitmap on every paint, scales it into the graph with
		/// high-quality interpolation, and disposes it afterwards. The source rectangle is one
		/// column per reading and ceiling-minus-noise-floor rows high, starting
		/// max-RSSI-minus-ceiling rows down: max 150, ceiling 120 and floor 20 give y 30 and height
		/// 100. A null bitmap means the build failed, and nothing is drawn.
		/// </summary>
		private void DrawUtilizationContent(ViewContext context)
		{
			if (!this.ItsDisplayUtilizationFlag)
			{
				return;
			}
			RectangleF sourceRectangle = new RectangleF(0f,
				this.ItsConfigDataDefinition.ItsDeviceModelMaxRssi - this.ItsDensityMapDefinition.ItsDataCeilingRssi,
				this.ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep,
				this.ItsDensityMapDefinition.ItsDataCeilingRssi - this.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi);
			Bitmap utilizationBitmap = this.BuildUtilizationBitmap(context.ItsColorScheme);
			if (utilizationBitmap == null)
			{
				return;
			}
			try
			{
				context.ItsGraphics.InterpolationMode = InterpolationMode.High;
				context.ItsGraphics.DrawImage(utilizationBitmap, (RectangleF)context.ItsRectangle, sourceRectangle, GraphicsUnit.Pixel);
			}
			catch (InvalidOperationException invalidOperationException)
			{
				Trace.TraceWarning(invalidOperationException.ToString());
			}
			finally
			{
				utilizationBitmap.Dispose();
			}
		}
		/// <summary>
		/// Colors each cell by cumulative utilization, summed from the top RSSI row down to that
		/// row, plus one at the step's max-trace RSSI. The hue comes from that sum against the
		/// step's sweep count through the scheme's key colors. Brightness is 0.4 plus the cell's
		/// raw density over the peak density, clamped to 0.4–1 (e.g. 30 of 60 gives 0.9); schemes
		/// with the saturation flag put that value into saturation and use full brightness. Cells
		/// with no utilization stay 0, and any index or null failure returns null.
		/// </summary>
		private Bitmap BuildUtilizationBitmap(AbstractColorScheme colorScheme)
		{
			Int32 width = this.ItsDensityMapDefinition.ItsRawDensityMap.GetLength(0);
			Int32 height = this.ItsDensityMapDefinition.ItsRawDensityMap.GetLength(1);
			Int32[,] pixels = new Int32[width, height];
			// Starts at 1, so the brightness division never divides by zero when the reference row
			// is all zero.
			Int32 maxDensity = 1;
			// Peak density is taken from a single reference row a third of the way from the
			// expected noise floor to the ceiling: floor 20 and ceiling 120 give 100 / 3 = 33, so
			// row 53.
			Int32 densityRowRssi = (this.ItsDensityMapDefinition.ItsDataCeilingRssi - this.ItsDensityMapDefinition.ItsExpectedNoiseFloorRssi) / 3 + this.ItsDensityMapDefinition.ItsExpectedNoiseFloorRssi;
			for (Int32 column = 0; column < width; column++)
			{
				if (maxDensity < this.ItsDensityMapDefinition.ItsRawDensityMap[column, densityRowRssi])
				{
					maxDensity = this.ItsDensityMapDefinition.ItsRawDensityMap[column, densityRowRssi];
				}
			}
			for (Int32 step = width - 1; step >= 0; step--)
			{
				Single utilization = 0f;
				// Rows below the expected noise floor are never visited and keep color 0.
				for (Int32 rssi = height - 1; rssi >= this.ItsDensityMapDefinition.ItsExpectedNoiseFloorRssi; rssi--)
				{
					try
					{
						try
						{
							if (rssi == this.ItsDensityTraceDefinition.ItsMaxRssiPerStep[step])
							{
								utilization++;
							}
						}
						catch (IndexOutOfRangeException)
						{
							return null;
						}
						utilization += this.ItsDensityMapDefinition.ItsRawUtilizationMap[step, rssi];
						Int32 pixelColor = 0;
						if (utilization > 0f)
						{
							Single hue = Chrome.ColorCalculator.GetColorUsingAlgorithm(utilization, 0f, (Single)this.ItsDensityMapDefinition.ItsSweepCountList[step], colorScheme.ItsKeyColors).GetHue();
							Double brightness = 0.4f;
							Double saturation = 1d;
							if (this.ItsDensityMapDefinition.ItsRawDensityMap[step, rssi] > 0)
							{
								brightness += (Single)this.ItsDensityMapDefinition.ItsRawDensityMap[step, rssi] / (Single)maxDensity;
							}
							if (brightness > 1d)
							{
								brightness = 1d;
							}
							if (brightness < 0.4f)
							{
								brightness = 0.4f;
							}
							if (colorScheme.ItsSaturationDensityFlag)
							{
								saturation = brightness;
								brightness = 1d;
							}
							pixelColor = ColorCalculator.ColorAsIntFromHSV((Double)hue, saturation, brightness);
						}
						pixels[step, rssi] = pixelColor;
					}
					catch (IndexOutOfRangeException indexOutOfRangeException)
					{
						Trace.TraceWarning(indexOutOfRangeException.ToString());
						return null;
					}
					catch (NullReferenceException nullReferenceException)
					{
						Trace.TraceWarning(nullReferenceException.ToString());
						return null;
					}
				}
			}
			return BitmapBuilder.BuildFastBitmap(pixels);
		}
		/// <summary>
		/// Sets the axis labels and drawing flags and rotates the grip image a quarter turn for the
		/// vertical selection lines. It then creates the identifier and range descriptor, which the
		/// helper receives as references, so changes made by the helper and by this view land in
		/// the same objects.
		/// </summary>
		private void InitializeFields()
		{
			this.Initialize();
			this.swapButton.Image = this._styleProvider.ItsDispalyImageScheme.ItsSwapImage;
			this.ForeColor = this._styleProvider.ItsDisplayColorScheme.ItsForeColor;
			this.Name = MGResources.DensityDisplayName;
			this.ItsYAxisUnit = "Render Level";
			this.ItsDrawXAxisValueLabelsFlag = true;
			this.ItsDrawXAxisGridLinesFlag = true;
			this.ItsDrawXAxisUnitLabelFlag = true;
			this.ItsDrawYAxisValueLabelsFlag = true;
			this.ItsDrawYAxisGridLinesFlag = true;
			this.ItsDrawYAxisUnitLabelFlag = true;
			this.ItsDrawBottomTicksFlag = true;
			this.ItsDrawLeftTicksFlag = true;
			this._gripImage = MGResources.longGripOn;
			this._gripImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
			this.ItsInterfererIdentifier = new DrawableInterfererIdentifier();
			this.ItsRangeDescriptor = new FrequencyRangeSelectorDescriptor();
			this.ItsDensityViewHelper = new DensityViewHelper(this._eventAggregator)
			{
				ItsInterfererIdentifier = this.ItsInterfererIdentifier,
				ItsRangeDescriptor = this.ItsRangeDescriptor,
			};
			this._radioDrawer = new RadioDrawer(this.Font, this._canvasPixelsCalculator, this._decoratedWiFiDataProvider);
			this._essidDrawer = new EssidDrawer(this.Font, this._canvasPixelsCalculator, this._decoratedWiFiDataProvider);
			this._bluetoothInterfererDrawer = new BluetoothInterfererDrawer(this._styleProvider, this._canvasPixelsCalculator);
		}
		/// <summary>
		/// Converts an amplitude index to dBm linearly: index 100, resolution 0.5 and offset -110
		/// give -60.
		/// </summary>
		private Single ConvertAmplitudeIndexToDbm(Int32 amplitudeIndex)
		{
			return amplitudeIndex * this.ItsSweepDeviceSessionInfo.ItsAmplitudeResolutionDbm
				+ this.ItsSweepDeviceSessionInfo.ItsAmplitudeOffsetDbm;
		}
		/// <summary>
		/// Adds an amplitude marker at the RSSI index under the stored right-click point, converted
		/// back from screen to client coordinates.
		/// </summary>
		private void markingT_Click(object sender, EventArgs e)
		{
			string s = "New amplitude marker requested";
			Trace.TraceInformation(s);
			Point p = PointToClient(this.ItsRangeDescriptor.ItsRightClickLocation);
			int y = p.Y;
			int pixel = this.ConvertPixelAsRssiIndex(this.ItsViewContext.ItsRectangle, y);
			ItsMarkerCollection.ItsAmplitudeMarkersRssi.Add(pixel);
		}
		/// <summary>
		/// Adds a frequency marker at the MHz under the stored right-click point, measured from the
		/// graph's left edge.
		/// </summary>
		private void mark_Click(object sender, EventArgs e)
		{
			string s = "New marker requested";
			Trace.TraceInformation(s);
			Point newMarkerPoint = this.PointToClient(this.ItsRangeDescriptor.ItsRightClickLocation);
			int x = newMarkerPoint.X;
			float f = this._canvasPixelsCalculator.MhzAtRelativePixel(this.ItsViewContext.ItsRectangle, x - this.ItsViewContext.ItsRectangle.Left);
			this._markerController.AddMarkerAtFrequency(f);
		}
		/// <summary>
		/// Empties both the shared amplitude list and the controller's frequency list.
		/// </summary>
		private void clear_Click(object sender, EventArgs e)
		{
			ItsMarkerCollection.ItsAmplitudeMarkersRssi.Clear();
			this._markerController.ItsFrequencyMarkers.Clear();
		}
		/// <summary>
		/// Looks the marker up again at the stored right-click point instead of using the
		/// mouse-down selection; with no hit the list is left untouched. removeMark_Click below
		/// works the same way for frequency markers.
		/// </summary>
		private void removeAmpMark_Click(object sender, EventArgs e)
		{
			var selectedMarkerIndex = this.GetAmplitudeMarkerIndexAtPosition(this.PointToClient(this.ItsRangeDescriptor.ItsRightClickLocation).Y);

			if (selectedMarkerIndex is null)
			{
				return;
			}

			ItsMarkerCollection.ItsAmplitudeMarkersRssi.RemoveAt(selectedMarkerIndex.Value);
		}
		private void removeMark_Click(object sender, EventArgs e)
		{
			var selectedMarker = this.GetFrequencyMarkerAtPosition(this.PointToClient(this.ItsRangeDescriptor.ItsRightClickLocation).X);

			if (selectedMarker is null)
			{
				return;
			}

			this._markerController.ItsFrequencyMarkers.Remove(selectedMarker);
		}
		/// <summary>
		/// Closing the marker menu other than by clicking an item drops the frequency marker
		/// grabbed on mouse-down.
		/// </summary>
		private void markMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
			{
				this.ItsSelectedFreqMarker = null;
			}
		}

		/// <summary>
		/// Any item other than remove-frequency-marker also drops the grabbed marker.
		/// </summary>
		private void markMenuTerator_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Name.Equals(removeFrequencyMarkerMenuItem.Name) == false)
				this.ItsSelectedFreqMarker = null;
		}
		/// <summary>
		/// Range-mode view of the band: shading outside it, the edge lines, and a grip image
		/// centered on each line.
		/// </summary>
		private void DrawSelectionLines(ViewContext context)
		{
			Int32 leftSelectionLine = (Int32)this._canvasPixelsCalculator.PixelAtMhz(context.ItsRectangle, Math.Min(this.ItsRangeDescriptor.ItsFreeSelectedMhz, this.ItsRangeDescriptor.ItsFixedSelectedMhz));
			Int32 rightSelectionLine = (Int32)this._canvasPixelsCalculator.PixelAtMhz(context.ItsRectangle, Math.Max(this.ItsRangeDescriptor.ItsFreeSelectedMhz, this.ItsRangeDescriptor.ItsFixedSelectedMhz));

			this.DrawSelectionLines(context, leftSelectionLine, rightSelectionLine);

			DrawGraspHandle(context, leftSelectionLine);
			DrawGraspHandle(context, rightSelectionLine);
		}
		/// <summary>
		/// Centers the grip image on the line horizontally and on the graph vertically: a 10x40
		/// image on a 300 px high graph with top 20 lands at x line - 5 and y 150.
		/// </summary>
		private void DrawGraspHandle(ViewContext viewContext, Int32 selectionLinePositionX)
		{
			viewContext.ItsGraphics.DrawImage(this._gripImage, (Int32)(selectionLinePositionX - this._gripImage.Width / 2d), viewContext.ItsRectangle.Top + ((viewContext.ItsRectangle.Height - this._gripImage.Height) / 2), this._gripImage.Width, this._gripImage.Height);
		}
		/// <summary>
		/// Draws the Bluetooth identifier when that flag is on and the displayed range lies in the
		/// Bluetooth band; otherwise draws the selected interferer identifier at the cursor. The
		/// helper's polyline is stroked twice into a bitmap, first 4 px translucent white, then 2
		/// px in the trace color (or a darker color when out of bounds). The bitmap is flipped
		/// vertically and centered on the cursor: last x 40 and a y span of 5–25 give a 42x27
		/// bitmap drawn at cursor x - 20, y - 10.
		/// </summary>
		private void DrawIdentifier(ViewContext viewContext)
		{
			if (this.ItsMouseEventArgs == null)
			{
				return;
			}
			bool inBluetooth = BluetoothBandCalculator.InBand(this.ItsFrequencyDescriptor.ItsMinFrequencyMhz,
				this.ItsFrequencyDescriptor.ItsMaxFrequencyMhz);
			if (this.ItsHasBluetoothInterfererIdentifierFlag && inBluetooth)
			{
				this._bluetoothInterfererDrawer.Draw(viewContext, this.ItsMouseEventArgs, this.ItsConfigDataDefinition.ItsDeviceModelMinFrequencyMhz, this.ItsConfigDataDefinition.ItsDeviceModelMaxFrequencyMhz);
				return;
			}
			if (!this.ItsInterfererIdentifier.ItsSelectedFlag)
			{
				return;
			}
			this.Cursor = CustomCursors.ItsHandGrabCursor;
			this.ItsDensityViewHelper.ItsSweepDeviceSessionInfo = this.ItsSweepDeviceSessionInfo;
			PointF[] drawableIdentifierDefinition = this.ItsDensityViewHelper.GetDrawableIdentifier();
			if (drawableIdentifierDefinition.Length == 0)
			{
				return;
			}
			PointF finalPoint = drawableIdentifierDefinition.Last();
			Single identifierWidth = finalPoint.X;
			Single yMin = drawableIdentifierDefinition.Select(index => index.Y).Min();
			Single yMax = drawableIdentifierDefinition.Select(index => index.Y).Max();
			Bitmap imageCache = new Bitmap((Int32)identifierWidth + 2, (Int32)yMax + 2);
			using (Graphics grImage = Graphics.FromImage(imageCache))
			{
				grImage.SmoothingMode = SmoothingMode.AntiAlias;
				Pen pen = new Pen(Color.FromArgb(191, Color.White), 4);
				grImage.DrawLines(pen, drawableIdentifierDefinition);
				pen.Color = (this.ItsInterfererIdentifier.ItsInBoundsFlag) ? viewContext.ItsColorScheme.ItsDetailTraceColor
					: viewContext.ItsColorScheme.ItsDarkerForeColor;
				pen.Width = 2;
				grImage.DrawLines(pen, drawableIdentifierDefinition);
				imageCache.RotateFlip(RotateFlipType.Rotate180FlipX);
			}

			// A location of (0, 0) is treated as having no position, and the draw is skipped.
			if (this.ItsMouseEventArgs.Location == Point.Empty)
			{
				imageCache.Dispose();
				return;
			}
			viewContext.ItsGraphics.SetClip(viewContext.ItsRectangle);
			viewContext.ItsGraphics.DrawImage(imageCache, this.ItsMouseEventArgs.Location.X - (identifierWidth / 2), this.ItsMouseEventArgs.Location.Y - (yMax - yMin) / 2);
			viewContext.ItsGraphics.ResetClip();
			imageCache.Dispose();
		}
		/// <summary>
		/// Decides what a right press in range mode drags. On a grip, the free and fixed edges are
		/// reassigned so the grabbed side is the free one. Inside the band, the press frequency and
		/// both edges are recorded for HandleDragSelection. Elsewhere nothing starts.
		/// </summary>
		private void HandleDragAllShades(Point point)
		{
			Single rangeMinFreq = Math.Min(this.ItsRangeDescriptor.ItsFreeSelectedMhz, this.ItsRangeDescriptor.ItsFixedSelectedMhz);
			Single rangeMaxFreq = Math.Max(this.ItsRangeDescriptor.ItsFreeSelectedMhz, this.ItsRangeDescriptor.ItsFixedSelectedMhz);
			if (this.InLeftgrip(point))
			{
				this.ItsRangeDescriptor.ItsFixedSelectedMhz = rangeMaxFreq;
				this.ItsRangeDescriptor.ItsFreeSelectedMhz = rangeMinFreq;
				this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag = true;
			}
			else if (this.InRightgrip(point))
			{
				this.ItsRangeDescriptor.ItsFixedSelectedMhz = rangeMinFreq;
				this.ItsRangeDescriptor.ItsFreeSelectedMhz = rangeMaxFreq;
				this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag = true;
			}
			else if (this.ClickWithinBand(point))
			{
				this.ItsRangeDescriptor.ItsMouseDownFrequency = this.ConvertXPixelAsMhz(this.ItsViewContext.ItsRectangle, point.X);
				this.ItsRangeDescriptor.ItsMouseDownFixedSelectedFrequency = this.ItsRangeDescriptor.ItsFixedSelectedMhz;
				this.ItsRangeDescriptor.ItsMouseDownFreeSelectedFrequency = this.ItsRangeDescriptor.ItsFreeSelectedMhz;
				this.ItsRangeDescriptor.ItsFrequencyRangeDragStateFlag = true;
			}
		}
		/// <summary>
		/// Completes a drag-overlay gesture outside range mode when no marker was grabbed. A band
		/// at least one pixel wide opens the range menu, with zoom and device finder shown only for
		/// live data, unless the marker menu claimed this click; otherwise the pending band is
		/// dropped. Marker selections are cleared afterwards in every case.
		/// </summary>
		public void HandleMouseUp(Point location)
		{
			Boolean noMarkerSelected = !this.ItsSelectedAmplitudeMarkerIndex.HasValue && this.ItsSelectedFreqMarker == null;
			Boolean dragOverlayInPlay = !this.ItsRangeDescriptor.ItsSelectingFrequencyRangeFlag && this.ItsRangeDescriptor.ItsSupportsDragOverlayFlag;

			if (dragOverlayInPlay && noMarkerSelected)
			{
				Single selectionWidth = Math.Abs(this._canvasPixelsCalculator.PixelAtMhz(this.ItsViewContext.ItsRectangle, this.ItsRangeDescriptor.ItsFreeSelectedMhz) - this._canvasPixelsCalculator.PixelAtMhz(this.ItsViewContext.ItsRectangle, this.ItsRangeDescriptor.ItsFixedSelectedMhz));
				if ((Int32)selectionWidth > 0 && !this.ItsRangeDescriptor.ItsRightClickPrecedenceInPlayFlag)
				{
					this.deviceFinderMenuItem.Visible = this.ItsConfigDataDefinition.ItsIsLiveData;
					this.zoomMenuItem.Visible = this.ItsConfigDataDefinition.ItsIsLiveData;
					this.rangeSelectorMenu.Show(this, location);
				}
				else
				{
					this.ItsRangeDescriptor.ItsRightClickPrecedenceInPlayFlag = false;
					this.ItsRangeDescriptor.ItsFrequencyGripDragStateFlag = false;
					this.Invalidate();
				}
			}
			this.ItsSelectedAmplitudeMarkerIndex = null;
			this.ItsSelectedFreqMarker = null;
		}
		/// <summary>
		/// Pushes the current map, config, view context, Y axis and frequency descriptors into the
		/// interferer identifier; a later replacement of any of them reaches it only at the next
		/// call.
		/// </summary>
		private void SetupInterfererIdentifierYLegacyAxisDescriptor()
		{
			this.ItsInterfererIdentifier.ItsDensityMapDefinition = this._densityMapDefinition;
			this.ItsInterfererIdentifier.ItsConfigDataDefinition = this._configDataDefinition;
			this.ItsInterfererIdentifier.ItsViewContext = this.ItsViewContext;
			this.ItsInterfererIdentifier.ItsYAxisDescriptor = this.ItsYAxisDescriptor;
			this.ItsInterfererIdentifier.ItsFrequencyDescriptor = this.ItsFrequencyDescriptor;
		}
		/// <summary>
		/// Unsubscribes only when an aggregator exists; the parameterless constructor leaves it
		/// unset.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (this._eventAggregator != null)
				{
					this.DisposeEvents();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds the two context menus and the hidden swap button and wires their handlers:
		/// rangeSelectorMenu offers zoom, device finder and interferer, and markerMenu offers the
		/// add, remove and clear marker items.
		/// </summary>
		private void InitializeComponents()
		{
			this.components = new System.ComponentModel.Container();
			this.zoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.interfererMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deviceFinderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rangeSelectorMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.swapButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.markerMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.addFrequencyMarkerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addAmplitudeMarkerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeFrequencyMarkerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearMarkersMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeAmplitudeMarkerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rangeSelectorMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// zoomMenuItem
			// 
			this.zoomMenuItem.Name = "zoomMenuItem";
			this.zoomMenuItem.Size = new System.Drawing.Size(236, 22);
			this.zoomMenuItem.Text = LocalizedValueResolver.Localize("Zoom");
			this.zoomMenuItem.Click += new System.EventHandler(this.ZoomMenuItem_Click);
			// 
			// interfererMenuItem
			// 
			this.interfererMenuItem.Name = "interfererMenuItem";
			this.interfererMenuItem.Size = new System.Drawing.Size(236, 22);
			this.interfererMenuItem.Text = "Show Interferer Identifier";
			this.interfererMenuItem.Click += new System.EventHandler(this.SwitchFromDragGripsToShadesEvent);
			// 
			// deviceFinderMenuItem
			// 
			this.deviceFinderMenuItem.Name = "deviceFinderMenuItem";
			this.deviceFinderMenuItem.Size = new System.Drawing.Size(236, 22);
			this.deviceFinderMenuItem.Text = LocalizedValueResolver.Localize("DeviceFinder");
			this.deviceFinderMenuItem.Click += new System.EventHandler(this.DeviceFinderMenuItem_Click);
			// 
			// rangeSelectorMenu
			// 
			this.rangeSelectorMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.zoomMenuItem,
				this.deviceFinderMenuItem,
				this.interfererMenuItem});
			this.rangeSelectorMenu.Name = "rangeSelectorMenu";
			this.rangeSelectorMenu.Size = new System.Drawing.Size(237, 70);
			// Its Closed handler hides the menu and cancels a pending grip drag unless an item was
			// picked.
			this.rangeSelectorMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.Selection_ToolStripDropDownClosed);
			// 
			// swapButton
			// 
			this.swapButton.BackColor = System.Drawing.Color.Transparent;
			this.swapButton.FlatAppearance.BorderSize = 0;
			this.swapButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
			this.swapButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.swapButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.swapButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.swapButton.ForeColor = System.Drawing.Color.White;
			this.swapButton.Location = new System.Drawing.Point(0, 0);
			this.swapButton.Name = "swapButton";
			this.swapButton.Size = new System.Drawing.Size(160, 80);
			this.swapButton.TabIndex = 1;
			this.toolTip.SetToolTip(this.swapButton, "Swap active session");
			this.swapButton.UseVisualStyleBackColor = false;
			this.swapButton.Cursor = CustomCursors.ItsHandPointerCursor;
			this.swapButton.Visible = false;
			// 
			// markerMenu
			// 
			this.markerMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.addFrequencyMarkerMenuItem,
				this.addAmplitudeMarkerMenuItem,
				this.removeFrequencyMarkerMenuItem,
				this.removeAmplitudeMarkerMenuItem,
				this.clearMarkersMenuItem});
			this.markerMenu.Name = "markerMenu";
			this.markerMenu.Size = new System.Drawing.Size(235, 136);
			this.markerMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.markMenu_Closed);
			this.markerMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.markMenuTerator_ItemClicked);
			// 
			// addFrequencyMarkerMenuItem
			// 
			this.addFrequencyMarkerMenuItem.Name = "addFrequencyMarkerMenuItem";
			this.addFrequencyMarkerMenuItem.Size = new System.Drawing.Size(234, 22);
			this.addFrequencyMarkerMenuItem.Text = "Add Frequency Marker";
			this.addFrequencyMarkerMenuItem.Click += new System.EventHandler(this.mark_Click);
			// 
			// addAmplitudeMarkerMenuItem
			// 
			this.addAmplitudeMarkerMenuItem.Name = "addAmplitudeMarkerMenuItem";
			this.addAmplitudeMarkerMenuItem.Size = new System.Drawing.Size(234, 22);
			this.addAmplitudeMarkerMenuItem.Text = "Add Amplitude Marker";
			this.addAmplitudeMarkerMenuItem.Click += new System.EventHandler(this.markingT_Click);
			// 
			// removeFrequencyMarkerMenuItem
			// 
			this.removeFrequencyMarkerMenuItem.Name = "removeFrequencyMarkerMenuItem";
			this.removeFrequencyMarkerMenuItem.Size = new System.Drawing.Size(234, 22);
			this.removeFrequencyMarkerMenuItem.Text = "Remove Frequency Marker";
			this.removeFrequencyMarkerMenuItem.Click += new System.EventHandler(this.removeMark_Click);
			// 
			// clearMarkersMenuItem
			// 
			this.clearMarkersMenuItem.Name = "clearMarkersMenuItem";
			this.clearMarkersMenuItem.Size = new System.Drawing.Size(234, 22);
			this.clearMarkersMenuItem.Text = "Clear All Markers";
			this.clearMarkersMenuItem.Click += new System.EventHandler(this.clear_Click);
			// 
			// removeAmplitudeMarkerMenuItem
			// 
			this.removeAmplitudeMarkerMenuItem.Name = "removeAmplitudeMarkerMenuItem";
			this.removeAmplitudeMarkerMenuItem.Size = new System.Drawing.Size(234, 22);
			this.removeAmplitudeMarkerMenuItem.Text = "Remove Amplitude Marker";
			this.removeAmplitudeMarkerMenuItem.Click += new System.EventHandler(this.removeAmpMark_Click);
			// 
			// DensityView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.swapButton);
			this.Name = "DensityView";
			this.rangeSelectorMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#region IHideable
		/// <summary>
		/// Maps the interface's visibility onto the control's own Visible property.
		/// </summary>
		bool IHideable.Visible { get => Visible; set => Visible = value; }
		#endregion
		#endregion
		#region private members
		/// <summary>
		/// Signature used to marshal SetInterfererIdentifierToolStripEnableFlag onto the UI thread.
		/// </summary>
		private delegate void SetInterfererEnableFlagDelegate(Boolean enable);

		private AmplitudeDefinition _amplitudeDefinition;
		private Color _averageLineColor;
		private ConfigDataDefinition _configDataDefinition;
		private Color _currentLineColor;
		private DensityMapDefinition _densityMapDefinition;
		private Boolean _displayAverageOverlayFlag;
		private Boolean _displayAverageTraceFlag;
		private Boolean _displayCurrentOverlayFlag;
		private Boolean _displayCurrentTraceFlag;
		private Boolean _displayMarkersFlag;
		private Boolean _displayMaxOverlayFlag;
		private Boolean _displayMaxTraceFlag;
		private Boolean _displayUtilizationFlag;
		private Boolean _displayNetworksFlag;
		private readonly IEventAggregator _eventAggregator;
		private Boolean _hasBluetoothInterfererIdentifierFlag;
		private readonly IChanalyzerAuthenticationService _chanalyzerLicenseService;
		private Color _maxLineColor;
		private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
		private readonly DensityToolController _densityToolController;
		/// <summary>
		/// Set by the density tool warning event; makes range mode draw the tool overlay text
		/// instead of the selection lines.
		/// </summary>
		private Boolean _displayDensityToolWarningFlag;
		/// <summary>
		/// Grip image drawn on the selection lines, rotated a quarter turn once at initialization.
		/// </summary>
		private Image _gripImage;
		private readonly MarkerController _markerController;
		private readonly IDecoratedWiFiDataProvider _decoratedWiFiDataProvider;
		/// <summary>
		/// Network label drawers; DrawNetworks uses the radio one for the default group type and
		/// the ESSID one otherwise.
		/// </summary>
		private NetworksDrawer _essidDrawer;
		private NetworksDrawer _radioDrawer;
		private BluetoothInterfererDrawer _bluetoothInterfererDrawer;
		/// <summary>
		/// Tokens from InitializeEvents, used by DisposeEvents to remove each subscription.
		/// </summary>
		private SubscriptionToken _dataModelProviderToken;
		private SubscriptionToken _densityToolWarningToken;
		private SubscriptionToken _interfererIdentifierChangedToken;
		private SubscriptionToken _markerChangedToken;
		private SubscriptionToken _rangeSelectorToken;
		private DensityTraceDefinition _densityTraceDefinition;
		private Boolean _dragOverlaySupportFlag;
		private DensityViewHelper _densityViewHelper;
		private DrawableInterfererIdentifier _interfererIdentifier;
		private FrequencyRangeSelectorDescriptor _rangeDescriptor;
		private SweepDeviceSessionInfo _sweepDeviceSessionInfo;
		private static MarkerCollection _markerCollection;
		private Int32 _numberOfDisplayableYLabels;
		private Nullable<System.Int32> _selectedAmplitudeMarkerIndex;
		private Markers.Marker _selectedFreqMarker;
		private IEnumerable<IWifiTableRow> _wifiTableData;
		private object _wifiTableDataLock;
		/// <summary>
		/// Y label spacing in dB; it and _numberOfDisplayableYLabels are set by
		/// SetAmplitudePerLabelStep and read by BuildYAxisDescriptor.
		/// </summary>
		private Single _yAxisStepSize;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip rangeSelectorMenu;
		private System.Windows.Forms.ToolStripMenuItem zoomMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deviceFinderMenuItem;
		private System.Windows.Forms.ToolStripMenuItem interfererMenuItem;
		private System.Windows.Forms.Button swapButton;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ContextMenuStrip markerMenu;
		private System.Windows.Forms.ToolStripMenuItem addFrequencyMarkerMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addAmplitudeMarkerMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearMarkersMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeFrequencyMarkerMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeAmplitudeMarkerMenuItem;
		#endregion
	}
}
