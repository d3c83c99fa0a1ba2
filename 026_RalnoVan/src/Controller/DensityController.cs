/*
 * Takes each density data set from the density data processor, recomputes a data ceiling, and
 * pushes the map, trace and config definitions, a color model and an amplitude scale to the
 * density view. NewData runs a fixed order: the ceiling is set first because the amplitude scale
 * reads it. The view definitions are then refreshed, and utilization is filled before channel
 * grading because grading reads that array. The controller also relays classifier requests and
 * frequency-axis redraws from the view, keeps report metadata for snapshots, and saves and
 * restores the device-finder overlay range. Event subscriptions made in the constructor are
 * removed in Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using RalnoVan.DataProcessor;
using RalnoVan.Diagnostics;
using FrequencyAxisRedrawEventArgs = RalnoVan.Event.FrequencyAxisRedrawEventArgs;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;
using RalnoVan.Settings;
using RalnoVan.View;
using RalnoVan.View.DataContext;

namespace RalnoVan.Controller {
	public class DensityController : IReportable, IDisposable {
		/// <summary>
		/// Raised with fresh event arguments copying the start and stop indices each time the
		/// density view asks for a classifier.
		/// </summary>
		public RegisteredEventHandler<StartStopIndicesEventArgs> CreateClassifierEvent = new RegisteredEventHandler<StartStopIndicesEventArgs>();
		/// <summary>
		/// This controller subscribes to its own event, so each raise sets the view's x-axis style
		/// and frequency descriptor.
		/// </summary>
		public RegisteredEventHandler<FrequencyAxisRedrawEventArgs> UpdateFrequencyAxisEvent = new RegisteredEventHandler<FrequencyAxisRedrawEventArgs>();

		/// <summary>
		/// Backing value for ItsUtilizationAmplitudeThreshold, seeded from settings; Initialize
		/// overwrites it with -80 during construction.
		/// </summary>
		private int ItsThreshold = Settings.Settings.UtilizationAmplitudeThreshold;

		public DensityController(DataStore dataStore, DataWindow dataWindow, DensityView densityView, DensityDataProcessor densityDataProcessor, TopoColorMap topoColorMap,
			OutlineController outlineController, ChannelTableView channelTableView, UtilizationView utilizationView, MarkerManagerView markerManagerView) {
			ItsDataStore = dataStore;
			ItsDataWindow = dataWindow;
			ItsDensityView = densityView;
			ItsDensityDataProcessor = densityDataProcessor;
			ItsTopoColorMap = topoColorMap;
			ItsChannelTableView = channelTableView;
			ItsOutlineController = outlineController;
			ItsLogger = new Logger(this);

			// Report data and threshold are set before events are attached, so a handler that runs
			// right after subscription finds them in place.
			Initialize();

			AttachToEvents();
		}

		/// <summary>
		/// Fixed row height passed to the color map when it translates the normalized density
		/// model.
		/// </summary>
		private int ItsUtilizationGraphHeight {
			get { return 168; }
		}

		private ConfigDataDefinition ItsConfigDataDefinition { get; set; }

		/// <summary>
		/// An amplitude unit in RSSI.
		/// </summary>
		private int ItsMaxRssiEver { get; set; }

		/// <summary>
		/// The DataStore to store data to.
		/// </summary>
		private DataStore ItsDataStore { get; set; }

		/// <summary>
		/// The DataWindow that stores our reported data
		/// </summary>
		private DataWindow ItsDataWindow { get; set; }

		private DensityDataProcessor ItsDensityDataProcessor { get; set; }

		private DensityMapDefinition ItsDensityMapDefinition { get; set; }

		private DensityTraceDefinition ItsDensityTraceDefinition { get; set; }

		private DensityView ItsDensityView { get; set; }

		/// <summary>
		/// Overlay range saved by ClearDeviceFinderOverlays and written back by
		/// ResetDeviceFinderOverlaysToLastConfig.
		/// </summary>
		private int ItsDeviceFinderStartFreqIndexCache { get; set; }

		private int ItsDeviceFinderStopFreqIndexCache { get; set; }

		private Logger ItsLogger { get; set; }

		public ReportData ItsReportData { get; private set; }

		private TopoColorMap ItsTopoColorMap { get; set; }

		/// <summary>
		/// The setter writes every change through to the stored setting as well as the field.
		/// </summary>
		private int ItsUtilizationAmplitudeThreshold {
			get { return ItsThreshold; }
			set {
				ItsThreshold = value;
				Settings.Settings.UtilizationAmplitudeThreshold = value;
			}
		}

		/// <summary>
		/// One utilization percentage per step, reallocated at the config's maximum readings per
		/// sweep for every data set; AdjustMaxRssiToWifi reads it, so UpdateUtilization must fill
		/// it first.
		/// </summary>
		public float[] ItsUtilizationDataArray { get; private set; }

		private OutlineController ItsOutlineController { get; set; }

		private ChannelTableView ItsChannelTableView { get; set; }

		public void Dispose() {
			DetachFromEvents();
		}

		/// <summary>
		/// Caches the current range before zeroing both indices so a later reset can restore it;
		/// two clears without a reset between them cache the zeros.
		/// </summary>
		public void ClearDeviceFinderOverlays() {
			ItsDensityView.ItsDisplayDeviceFinderOverlayFlag = false;

			ItsDeviceFinderStartFreqIndexCache = ItsDensityView.ItsDeviceFinderStartFreqIndex;
			ItsDeviceFinderStopFreqIndexCache = ItsDensityView.ItsDeviceFinderStopFreqIndex;

			ItsDensityView.ItsDeviceFinderStartFreqIndex = ItsDensityView.ItsDeviceFinderStopFreqIndex = 0;
		}

		/// <summary>
		/// Stamps the report time, then renders at the requested size; trial builds pass watermark
		/// texts and others pass null.
		/// </summary>
		public Image GetCurrentViewSnapshotForReport(ColorScheme scheme, int width, int height) {
			ItsReportData.ItsTimestamp = DateTime.Now.ToLongTimeString();

			return ApplicationProperties.IsTrial
				? ItsDensityView.DrawCustomGraph(scheme, width, height, Settings.Resources.ItsReportWatermarkTexts)
				: ItsDensityView.DrawCustomGraph(scheme, width, height, null);
		}

		/// <summary>
		/// Rebuilds the color model and repaints when the density coloring option changes.
		/// </summary>
		public void OverviewUnit_DensityColorByEvent(object sender, EventArgs e) {
			UpdateDensityView_DensityModel();
			ItsDensityView.Invalidate();
		}

		/// <summary>
		/// force reconfiguration by setting all data off the current limits.
		/// </summary>
		public void Reconfigure() {
			ItsMaxRssiEver = 265;
		}

		public void ResetDeviceFinderOverlaysToLastConfig() {
			ItsDensityView.ItsDeviceFinderStartFreqIndex = ItsDeviceFinderStartFreqIndexCache;
			ItsDensityView.ItsDeviceFinderStopFreqIndex = ItsDeviceFinderStopFreqIndexCache;
		}

		public void UpdateReportDescription(string userDescription) {
			Settings.Settings.DensityViewUserDescription = userDescription;

			ItsReportData.ItsUserDescription = userDescription;
		}

		public void UpdateUtilizationFrequencyAxis(object sender, FrequencyAxisRedrawEventArgs eventArgs) { }

		/// <summary>
		/// Recomputes the data ceiling from the previous ceiling, the device model noise floor and
		/// the strongest graphed Wi-Fi row. The candidate is first raised to at least floor + 30.
		/// When it exceeds the previous ceiling, or the ratio test passes, it gains 20% of its span
		/// above the floor and is capped one below the session maximum; otherwise the previous
		/// ceiling is kept. Example: previous 120 and floor 100 give candidate 130, and 130 + 6 =
		/// 136.
		/// </summary>
		private void AdjustMaxRssiToDeviceModel() {
			int deviceModelToDataStoreMaxRssi = ItsMaxRssiEver;

			int maxSeenRawRssi = int.MinValue;
			// The view's Wi-Fi table is read under its lock; if there is no table or no graphed
			// row, maxSeenRawRssi stays int.MinValue and cannot win the final Math.Max.
			lock (ItsDensityView.ItsWifiTableDataLock) {
				if (ItsDensityView.ItsWifiTableData != null) {
					foreach (WifiTableRow currentRow in ItsDensityView.ItsWifiTableData) {
						if (currentRow.Graph == false)
							continue;
						// Rescales the row RSSI to the ceiling's scale; -60 gives (-60 + 134) * 2
						// = 148, which is stored as 156 because 8 is added, and later rows are
						// compared against that stored value.
						float adjustedRssi = (currentRow.Rssi + 134f) * 2f;

						if (adjustedRssi > maxSeenRawRssi)
							maxSeenRawRssi = (int) adjustedRssi + 8;
					}
				}
			}

			int deviceModelFloor = ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi;
			deviceModelToDataStoreMaxRssi = Math.Max(deviceModelToDataStoreMaxRssi, deviceModelFloor + 30);

			if (deviceModelToDataStoreMaxRssi > ItsMaxRssiEver || ((float) (ItsMaxRssiEver - deviceModelToDataStoreMaxRssi)/(deviceModelToDataStoreMaxRssi - deviceModelFloor)) > 0.35f) {
				deviceModelToDataStoreMaxRssi += (int) ((deviceModelToDataStoreMaxRssi - deviceModelFloor)*0.2f);

				if (deviceModelToDataStoreMaxRssi >= ItsDataStore.ItsSessionInfo.ItsMaxRssi)
					deviceModelToDataStoreMaxRssi = ItsDataStore.ItsSessionInfo.ItsMaxRssi - 1;
			} else
				deviceModelToDataStoreMaxRssi = ItsMaxRssiEver;

			// The result is used directly as an index into the device model lookup table below to
			// get the dBm ceiling.
			ItsMaxRssiEver = Math.Max(maxSeenRawRssi, deviceModelToDataStoreMaxRssi);

			ItsDensityMapDefinition.ItsDataCeilingRssi = ItsMaxRssiEver;
			ItsDensityMapDefinition.ItsDataCeilingDbm = ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[ItsMaxRssiEver];
		}

		/// <summary>
		/// Fills a channel's statistics from the current traces over the steps its frequency range
		/// covers. Average, current and max RSSI traces are turned into power through the session's
		/// RSSI-to-power table and summed. Each mean is then mapped back to an RSSI index by binary
		/// search, which needs that table in ascending order, and from there to amplitude. Grade is
		/// reset to 0 first and stays 0 when the range falls outside the sweep or an index fails.
		/// </summary>
		private void AdjustMaxRssiToWifi(Channel channel) {
			double[] toAmplitude = ItsDataStore.ItsSessionInfo.ItsRssiToPowerLookupTable;
			float[] fromAmplitude = ItsDataStore.ItsSessionInfo.ItsRssiToAmpLookupTable;
			int channelStart = ItsDataStore.MhzToStepIndex(channel.MinFreqMhz);
			int channelEnd = ItsDataStore.MhzToStepIndex(channel.MaxFreqMhz);
			channel.Grade = 0;

			if (channelStart < 0 || channelEnd > ItsDataStore.ItsSessionInfo.ItsReadingsPerSweep)
				return;

			// A channel ending at the session's top frequency, one step past the last reading,
			// takes the readings up to the last one.
			if (channelEnd == ItsDataStore.ItsSessionInfo.ItsReadingsPerSweep)
				--channelEnd;

			int channelSpan = channelEnd - channelStart + 1;
			int channelMid = channelStart + channelSpan/2;
			double average = 0;
			float averageRssi = 0;
			float grade = 0;
			double current = 0;
			double max = 0;
			float utilization = 0;
			// An out-of-range index logs and returns, so Grade stays 0 and the other channel
			// fields keep their earlier values.
			for (uint step = (uint) channelStart; step <= channelEnd; ++step) {
				try {
					average += toAmplitude[(int) Math.Round(ItsDensityTraceDefinition.ItsAveragePowerInRssiPerStep[step])];
					current += toAmplitude[ItsDensityTraceDefinition.ItsCurrentRssiPerStep[step]];
					max += toAmplitude[ItsDensityTraceDefinition.ItsMaxRssiPerStep[step]];
					averageRssi += ItsDensityTraceDefinition.ItsAverageRssiPerStep[step];
					utilization += ItsUtilizationDataArray[step];
					// The weight falls off linearly from 1.5 at the channel middle; with start 0
					// and span 11 the middle is 5, and step 0 gets 1.5 - 5/11 ≈ 1.05.
					float factor = (1.5f - (float) Math.Abs(channelMid - step)/channelSpan);

					// Density counts from RSSI 100 up to the step's max are weighted more the
					// higher they lie, gaining 3% of the amplitude resolution for each RSSI step
					// above 100.
					for (int rssi = 100; rssi <= ItsDensityTraceDefinition.ItsMaxRssiPerStep[step]; ++rssi) {
						var multi = (rssi - 100)*ItsDataStore.ItsSessionInfo.ItsAmplitudeResolutionDbm*0.03f + 1;

						grade += ItsDensityMapDefinition.ItsRawDensityMap[step, rssi]*multi*factor;
					}
				} catch (IndexOutOfRangeException iore) {
					ItsLogger.Warn(iore.ToString());
					return;
				}
			}

			// With no exact match BinarySearch returns the complement of the next larger entry, so
			// ~ picks the first table entry above the mean power.
			var rssiClosest = Array.BinarySearch(toAmplitude, average/channelSpan);
			channel.Average = fromAmplitude[rssiClosest < 0 ? ~rssiClosest : rssiClosest];

			rssiClosest = Array.BinarySearch(toAmplitude, current/channelSpan);
			channel.Current = fromAmplitude[rssiClosest < 0 ? ~rssiClosest : rssiClosest];

			rssiClosest = Array.BinarySearch(toAmplitude, max/channelSpan);
			channel.Max = fromAmplitude[rssiClosest < 0 ? ~rssiClosest : rssiClosest];

			// The mean average-RSSI is truncated to an index and clamped to the table's last
			// entry.
			var noiseFloorClosest = (int) (averageRssi/channelSpan);
			if (noiseFloorClosest >= fromAmplitude.Length)
				noiseFloorClosest = fromAmplitude.Length - 1;
			channel.NoiseFloor = fromAmplitude[noiseFloorClosest];
			channel.Utilization = utilization/channelSpan;
			// The weighted density per step per sweep is subtracted from 1 and scaled to percent,
			// floored at 0; a value of 0.5 gives a grade of 50.
			channel.Grade = Math.Max((1 - grade/channelSpan/ItsDataWindow.ItsSweepCount)*100, 0);
		}

		private void CreateClassifierFilter(object sender, StartStopIndicesEventArgs e) {
			CreateClassifierEvent.Raise(this, new StartStopIndicesEventArgs(e.ItsStartFreqIndex, e.ItsStopFreqIndex));
		}

		/// <summary>
		/// sends the appropriate definitions to the density view.<br/>
		/// that data class must have been populated with new data before this is called.
		/// </summary>
		private void ConfigureDensityView() {
			ItsDensityView.ItsConfigDataDefinition = ItsConfigDataDefinition;
			ItsDensityView.ItsDensityTraceDefinition = ItsDensityTraceDefinition;
			ItsDensityView.ItsDensityMapDefinition = ItsDensityMapDefinition;
		}

		private void ConfigureFrequencyAxis() {
			// The axis descriptor is left unchanged for the one capture device type compared here.
			if (ItsDataStore.ItsSessionInfo.ItsDeviceName.Equals(RalnoVan.CaptureDataThread.CAPTURE_DEVICE_TYPE_WISPY_2GHZ))
				return;

			var freqMarkerDescriptor = new FrequencyDescriptor {
				ItsNumberOfFrequencyPoints = ItsDataStore.ItsSessionInfo.ItsReadingsPerSweep,
				ItsMinFrequencyMhz = ItsDataStore.ItsSessionInfo.ItsMinFrequencyMhz,
				ItsMaxFrequencyMhz = ItsDataStore.ItsSessionInfo.ItsMaxFrequencyMhz
			};

			ItsDensityView.ItsFrequencyDescriptor = freqMarkerDescriptor;
		}

		private void AttachToEvents() {
			ItsDensityDataProcessor.NewDensityDataEvent.ItsEvent += NewData;
			UpdateFrequencyAxisEvent.ItsEvent += UpdateDensityView_FrequencyAxis;

			// Removing before adding leaves a single subscription even if this handler was already
			// attached.
			ItsDensityView.CreateClassifierEvent.ItsEvent -= CreateClassifierFilter;
			ItsDensityView.CreateClassifierEvent.ItsEvent += CreateClassifierFilter;

			ItsDensityView.MouseUp += DensityView_HandleMouseUp;
			ItsDensityView.Resize += DensityView_HandleResize;
		}

		private void DensityView_HandleMouseUp(object sender, MouseEventArgs e) {
			// The classifier menu item is enabled only once the outline controller reports enough
			// data, before the view handles the click.
			ItsDensityView.SetClassifierToolStripEnableFlag(ItsOutlineController.ItsHasEnoughDataFlag);
			ItsDensityView.HandleMouseUp(e);
		}

		private void Initialize() {
			InitializeReportData();
			// Assigning through the property means this -80 also overwrites the stored setting
			// each time a controller is built.
			ItsUtilizationAmplitudeThreshold = -80;
		}

		private void InitializeReportData() {
			var reportData = new ReportData {
				ItsName = ItsDensityView.Name,
				ItsReportType = ReportType.DENSITY,
				ItsDefaultDescription = Settings.Resources.DensityViewDefaultDescription,
				ItsTimestamp = DateTime.Now.ToLongTimeString()
			};


			var userDescription = Settings.Settings.DensityViewUserDescription;
			// A missing or empty saved description falls back to the default resource text.
			if (string.IsNullOrEmpty(userDescription))
				reportData.ItsUserDescription = reportData.ItsDefaultDescription;
			else
				reportData.ItsUserDescription = userDescription;

			ItsReportData = reportData;
		}

		private void DensityView_HandleResize(object sender, EventArgs e) {
			// Raised before the null check so the axis refreshes even before the first data set
			// arrives.
			UpdateFrequencyAxisEvent.Raise(this, new FrequencyAxisRedrawEventArgs {
				Style = (RalnoVan.Enum.XAxisStyles) Settings.Settings.XAxisStyle
			});

			if (ItsDensityMapDefinition == null)
				return;

			ItsDensityView.ItsAmplitudeDefinition = new AmplitudeDefinition();
			ItsDensityView.ItsAmplitudeDefinition.ItsMaxDbm = ItsDensityMapDefinition.ItsDataCeilingDbm;
			ItsDensityView.ItsAmplitudeDefinition.ItsMaxRssi = ItsDensityMapDefinition.ItsDataCeilingRssi;
		}

		/// <summary>
		/// The definitions are stored even when the config is null, but the rest is then skipped,
		/// so the view keeps its earlier definitions.
		/// </summary>
		private void NewData(object sender, NewDensityDataEventArgs e) {
			ItsDensityMapDefinition = e.ItsDensityMapDefinition;
			ItsConfigDataDefinition = e.ItsConfigDataDefinition;
			ItsDensityTraceDefinition = e.ItsDensityTraceDefinition;

			if (ItsConfigDataDefinition == null)
				return;

			ItsMaxRssiEver = e.ItsMaxRssiEver;
			ItsUtilizationDataArray = new float[ItsConfigDataDefinition.ItsMaxReadingsPerSweep];

			AdjustMaxRssiToDeviceModel();
			UpdateColorMap_Amplitude();
			UpdateDensityView_DensityModel();
			ConfigureDensityView();
			UpdateUtilization();
			UpdateChannelTable();
			UpdateDensityView();
		}

		private void DetachFromEvents() {
			ItsDensityDataProcessor.NewDensityDataEvent.ItsEvent -= NewData;
			ItsDensityView.CreateClassifierEvent.ItsEvent -= CreateClassifierFilter;
			UpdateFrequencyAxisEvent.ItsEvent -= UpdateDensityView_FrequencyAxis;

			ItsDensityView.MouseUp -= DensityView_HandleMouseUp;
			ItsDensityView.Resize -= DensityView_HandleResize;
		}

		private void UpdateColorMap_Amplitude() {
			if (ItsDensityMapDefinition == null)
				return;

			ItsDensityView.ItsAmplitudeDefinition = new AmplitudeDefinition {
				ItsMaxDbm = ItsDensityMapDefinition.ItsDataCeilingDbm,
				ItsMaxRssi = ItsDensityMapDefinition.ItsDataCeilingRssi
			};
		}

		private void UpdateChannelTable() {
			lock (ItsChannelTableView.ItsChannelsLock) {
				foreach (Channel channel in ItsChannelTableView.ItsChannels)
					AdjustMaxRssiToWifi(channel);

				ItsChannelTableView.InvalidateChannelGrid();
			}
		}

		private void UpdateDensityView_DensityModel() {
			// Nothing is recolored until a normalized map exists.
			if (ItsDensityMapDefinition == null || ItsDensityMapDefinition.ItsNormalizedDensityMap == null)
				return;

			// The color map is reconfigured for the current sweep width and noise floor before it
			// translates the model.
			ItsTopoColorMap.Reconfigure(ItsDataStore.ItsSessionInfo.ItsReadingsPerSweep, ItsDataStore.ItsSessionInfo.ItsExpectedNoiseFloorRssi);
			ItsTopoColorMap.TranslateModel(ItsDensityMapDefinition.ItsNormalizedDensityMap, ItsUtilizationGraphHeight);
			ItsDensityMapDefinition.ItsColorMap = ItsTopoColorMap.ItsColorMap;
		}

		private void UpdateDensityView() {
			ItsDensityView.Invalidate();
		}

		private void UpdateDensityView_FrequencyAxis(object sender, FrequencyAxisRedrawEventArgs eventArgs) {
			ItsDensityView.ItsXAxisStyle = eventArgs.Style;
			ConfigureFrequencyAxis();
		}

		/// <summary>
		/// Looks up the threshold in the amplitude table, taking the next higher index when there
		/// is no exact match. Each step's normalized density is summed from that index up to the
		/// step's max RSSI and then scaled to percent. For example, densities of 0.2 and 0.1 above
		/// the threshold give 30.
		/// </summary>
		private void UpdateUtilization() {
			var toAmplitudeLookupTable = ItsDataStore.ItsSessionInfo.ItsRssiToAmpLookupTable;
			int closestAmplitudeIndex = Array.BinarySearch(toAmplitudeLookupTable, ItsUtilizationAmplitudeThreshold);
			closestAmplitudeIndex = closestAmplitudeIndex < 0 ? ~closestAmplitudeIndex : closestAmplitudeIndex;

			for (var step = 0; step < ItsUtilizationDataArray.Length; ++step) {
				float totalCounts = 0;

				for (int rssi = closestAmplitudeIndex; rssi <= ItsDensityTraceDefinition.ItsMaxRssiPerStep[step]; ++rssi)
					totalCounts += ItsDensityMapDefinition.ItsNormalizedDensityMap[step, rssi];

				ItsUtilizationDataArray[step] = totalCounts*100;
			}
		}
	}
}
