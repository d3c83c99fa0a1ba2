/*
 * Drives a density view: it keeps the latest density map, trace and config definitions, works out
 * the amplitude ceiling for the color scale, and pushes these plus the frequency axis to the view.
 * Data arrives through NormalizedDensityDataProcessor_NewDensityDataEvent, is filtered to the
 * current session, processed on a pool thread under _dataLock, and then copied into the view and
 * redrawn. Session changes, active-session swaps and data-model changes arrive through the event
 * aggregator and trigger Reconfigure or PushFrequencyDescriptor. It also acts as a report source,
 * producing a snapshot image (watermarked in trial mode) and description text. Derived classes
 * supply the session info through GetSessionInfoFromDataModel.
 */
using RalnoVan.Model;
using System;
using System.Linq;
using System.Drawing;
using System.Threading.Tasks;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.View;
using RalnoVan.Chrome;
using RalnoVan.Interface;
using RalnoVan.Resources.Properties;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Interface;
using IReportable = RalnoVan.ReportBuilder.Interface.IReportable;
using ReportData = RalnoVan.ReportBuilder.ReportData;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using Ninject;
using Trace = System.Diagnostics.Trace;
using RalnoVan.Infrastructure.Windows.Helpers;
using RalnoVan.View.DataContext;



namespace RalnoVan.Controller
{
    using Settings = RalnoVan.Settings.Properties.Settings;

    public abstract class AbstractDensityController : IReportable, IDisposable
    {
        #region Fields and Properties

        protected RalnoVan.Model.DataModelType _dataModelType;
        /// <summary>
        /// Guards the session info and the three definitions so a data update and a reconfigure
        /// never interleave.
        /// </summary>
        readonly object _dataLock = new object(); 
        protected readonly IEventAggregator _eventAggregator;
        
        bool _itsClassicSaturationFlag;
        
        ApplicationProperties _itsApplicationProperties;
        protected ApplicationProperties ItsApplicationProperties
        {
            get { return _itsApplicationProperties; }
            set { _itsApplicationProperties = value; }       
        }

        ConfigDataDefinition _itsConfigDataDefinition;
        protected ConfigDataDefinition ItsConfigDataDefinition
        {
            get { return _itsConfigDataDefinition; }
            set { _itsConfigDataDefinition = value; }
        }

        /// <summary>
        /// Current color-scale ceiling in RSSI steps; it is also used as an index into the config's
        /// RSSI-to-dBm lookup table.
        /// </summary>
        int _itsDataCeilingRssi;
        int ItsDataCeilingRssi
        {
            get { return _itsDataCeilingRssi; }
            set { _itsDataCeilingRssi = value; }
        }

        IDataModel _itsDataModel;
        protected IDataModel ItsDataModel
        {
            get { return _itsDataModel; }
            set { _itsDataModel = value; }
        }
        
        DensityMapDefinition _itsDensityMapDefinition;
        protected DensityMapDefinition ItsDensityMapDefinition
        {
            get { return _itsDensityMapDefinition; }
            set { _itsDensityMapDefinition = value; }
        }
        
        DensityTraceDefinition _itsDensityTraceDefinition;
        protected DensityTraceDefinition ItsDensityTraceDefinition
        {
            get { return _itsDensityTraceDefinition; }
            set { _itsDensityTraceDefinition = value; }
        }

        DensityView _itsDensityView;
        public DensityView ItsDensityView
        {
            get { return _itsDensityView; }
            set { _itsDensityView = value; }
        }

        bool _itsShowInAddToReportFlag = false;

        public bool ItsShowInAddToReportFlag
        {
            get { return _itsShowInAddToReportFlag; }
            private set { _itsShowInAddToReportFlag = value; }
        }

        ReportData _reportData;

        public ReportData ItsReportData
        {
            get { return _reportData; }
            private set { _reportData = value; }
        }

        SweepDeviceSessionInfo _itsSweepDeviceSessionInfo;
        protected SweepDeviceSessionInfo ItsSweepDeviceSessionInfo
        {
            get { return _itsSweepDeviceSessionInfo; }
            set { _itsSweepDeviceSessionInfo = value; }
        }
        #endregion


        #region Constructors and Disposal

        /// <summary>
        /// Order matters: the view must be taken from the store before InitExistingComponents,
        /// which configures it and reads its name. The virtual initializers and
        /// HookDensityViewEvents run from here, before any derived constructor body. The properties
        /// cast throws if a different IApplicationProperties implementation is passed.
        /// </summary>
        protected AbstractDensityController(IEventAggregator eventAggregator, IApplicationProperties properties, IVisualizationComponentsStore componentsStore)
        {
            // Save away the event aggregator
            this._eventAggregator = eventAggregator;

            // Initialize the density view
            this.ItsDensityView = componentsStore.ItsActiveDensityView;
            
            // Save away the reference to the substrate that contains the Application Properties
            this.ItsApplicationProperties = (ApplicationProperties)properties;

            // Initialize our components, plural because we need the Density View and need stuff to do updates properly
            this.InitExistingComponents();

            // Setup the events we listen to
            this.SetupEventHooks();
        }

        /// <summary>
        /// Disposal only unsubscribes; it does not dispose the view.
        /// </summary>
        public void Dispose()
        {
            this.UnSetupEventHooks();
        }
        #endregion


        #region Initialization

        void InitExistingComponents()
        {
            this.InitializeDensityView();
            this.InitializeReportDataDefinition();
        }

        protected virtual void InitializeDensityView()
        {
            this.ItsDensityView.ItsDragOverlaySupportFlag = true;
            this.ItsDensityView.ItsDrawXAxisValueLabelsFlag = true;
            this.ItsDensityView.ItsDrawYAxisValueLabelsFlag = true;
            this.ItsDensityView.ItsDrawBottomTicksFlag = true;
            this.ItsDensityView.ItsDrawLeftTicksFlag = true;
            
            // Also caches the scheme's saturation flag before the view rebuilds its colors.
            this.ResetColorScheme();
        }

        public Image GetCurrentViewSnapshotForReport(int width, int height)
        {
            // Falls back to time zero when no data window exists, as InitializeReportDataDefinition does.
            ItsReportData.ItsTimestamp = DataWindowProvider.ItsDataWindow != null ? DataWindowProvider.ItsDataWindow.ItsHeadTime.ToLongTimeString() : DateTime.MinValue.ToLongTimeString();
            
            // Trial mode stamps two text lines over the image, the first at size 26.5 and the
            // second at 13.
            if (ItsApplicationProperties.ItsTrialFlag)
            {
                var watermark = LocalizedValueResolver.Localize(RalnoVan.Resources.Properties.Resources.Watermark);
                var websiteOnly = LocalizedValueResolver.Localize(RalnoVan.Resources.Properties.Resources.WebsiteOnly);
                
                WatermarkTextDefinition[] watermarkDefinition = new WatermarkTextDefinition[]
                {
                    new WatermarkTextDefinition(watermark,26.5f),
                    new WatermarkTextDefinition(websiteOnly,13)
                };


                return this.ItsDensityView.DrawCustomGraph(width, height, watermarkDefinition);
            }

            // Without a trial, null means no watermark is drawn.
            return this.ItsDensityView.DrawCustomGraph(width, height, null);
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Resets the ceiling to a fixed starting value, then reads fresh session info from the
        /// derived class under the lock so an in-flight data update cannot see a half-applied
        /// session. The frequency axis is pushed after the lock is released.
        /// </summary>
        public void Reconfigure()
        {
            ItsDataCeilingRssi = 265;
            lock (_dataLock)
            {
                ItsSweepDeviceSessionInfo = GetSessionInfoFromDataModel();
                this.ItsDensityView.ItsSweepDeviceSessionInfo = ItsSweepDeviceSessionInfo;
            }

            PushFrequencyDescriptor();
        }

        public void UpdateReportDescription(string userDescription)
        {
            // Saving to settings lets the next InitializeReportDataDefinition pick this text up
            // again.
            Settings.Default.DensityViewUserDescription = userDescription;
            ItsReportData.ItsUserDescription = userDescription;
        }
        #endregion


        #region Private and Protected Methods

        /// <summary>
        /// Derived classes return the session this view shows. Incoming data is matched against it,
        /// and NULL or null stops the frequency push.
        /// </summary>
        protected abstract SweepDeviceSessionInfo GetSessionInfoFromDataModel();
        
        /// <summary>
        /// Expects ItsDataCeilingRssi to be seeded with the highest RSSI seen. It raises that
        /// ceiling for graphed access points and headroom, clamps it to the lookup table, and
        /// writes both RSSI and dBm ceilings into the map definition.
        /// </summary>
        void HandleAmplitudeRange()
        {
            int dataCeilingRssi = ItsDataCeilingRssi;
            int maxDataDbm = int.MinValue;
            lock (ItsDensityView.ItsWifiTableDataLock)
            {
                try
                {
                    // Calculate the maximum RSSI over the session for the group that includes the table entry we're hovered over (as applicable)
                    if (ItsDensityView.ItsWifiTableData != null)
                    {
                        foreach (var tableRow in ItsDensityView.ItsWifiTableData)
                        {
                            if (tableRow.ItsGraphFlag)
                            {
                                foreach (var accessPoint in tableRow.ItsGroupApList)
                                {
                                    // Converts the AP reading to RSSI steps. With offset -110,
                                    // resolution 0.5 and a reading of -60, this gives 100, so the
                                    // max becomes 108.
                                    float rssiTemp = (accessPoint.ItsRssiData.ItsLastReadRssi - ItsSweepDeviceSessionInfo.ItsAmplitudeOffsetDbm) / ItsSweepDeviceSessionInfo.ItsAmplitudeResolutionDbm;
                                    // The running max already includes the +8, so a later AP must
                                    // beat it: after 108, a value of 105 changes nothing, while
                                    // 110 gives 118.
                                    if (rssiTemp > maxDataDbm)
                                        maxDataDbm = (int)rssiTemp + 8;
                                }
                            }
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // An enumeration failure is only traced, and whatever maximum was found so far
                    // is kept.
                    Trace.TraceWarning(ex.Message);
                }
            }

            // Ensure we aren't too low
            dataCeilingRssi = Math.Max(dataCeilingRssi, ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi + (int)(35f / ItsSweepDeviceSessionInfo.ItsAmplitudeResolutionDbm));

            if (dataCeilingRssi >= ItsDataCeilingRssi || (float)(ItsDataCeilingRssi - dataCeilingRssi) / (float)(dataCeilingRssi - ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi) > 0.35f)
            {
                // Adds 20% of the span above the noise floor. A ceiling of 110 over a floor of 40
                // becomes 110 + 14 = 124, capped just under the session's max RSSI.
                dataCeilingRssi = dataCeilingRssi + (int)((dataCeilingRssi - ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi) * 0.20f);

                if (dataCeilingRssi >= ItsSweepDeviceSessionInfo.ItsMaxRssi)
                    dataCeilingRssi = ItsSweepDeviceSessionInfo.ItsMaxRssi - 1;
            }
            else
            {
                dataCeilingRssi = ItsDataCeilingRssi;
            }

            // apply ap data
            ItsDataCeilingRssi = Math.Max(maxDataDbm, dataCeilingRssi);

            // Make sure we are still in a valid range
            if (ItsDataCeilingRssi >= ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable.Length)
                ItsDataCeilingRssi = ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable.Length - 1;

            // Set the max to our max sim data
            ItsDensityMapDefinition.ItsDataCeilingRssi = ItsDataCeilingRssi;
            // The clamp above keeps this index inside the table; for example, a table of 256
            // entries caps the ceiling at 255.
            ItsDensityMapDefinition.ItsDataCeilingDbm = ItsConfigDataDefinition.ItsDeviceModelRssiToAmpLookupTable[ItsDataCeilingRssi];
        }

        /// <summary>
        /// Copies the three definitions into the view as one unit under the same lock used for data
        /// updates.
        /// </summary>
        void PushConfiguration()
        {
            // Make sure nothing changes while we are pushing a new configuration through
            lock (_dataLock)
            {
                this.ItsDensityView.ItsConfigDataDefinition = ItsConfigDataDefinition;
                this.ItsDensityView.ItsDensityTraceDefinition = ItsDensityTraceDefinition;
                this.ItsDensityView.ItsDensityMapDefinition = ItsDensityMapDefinition;
            }
        }

        void PushFrequencyDescriptor()
        {
            // Needs a data model and a real session; before either arrives the view's axis is left
            // unchanged.
            if (ItsDataModel == null)
                return;

            SweepDeviceSessionInfo sweepDeviceSessionInfo = ItsSweepDeviceSessionInfo;
            if (sweepDeviceSessionInfo == null)
                return;
            if (ItsSweepDeviceSessionInfo.Equals(SweepDeviceSessionInfo.NULL))
                return;

            FrequencyDescriptor frequencyDescriptor =
            new FrequencyDescriptor
            {
                ItsNumberOfFrequencyPoints = ItsSweepDeviceSessionInfo.ItsReadingsPerSweep,
                ItsMinFrequencyMhz = ItsSweepDeviceSessionInfo.ItsMinFrequencyMhz,
                ItsMaxFrequencyMhz = ItsSweepDeviceSessionInfo.ItsMaxFrequencyMhz
            };

            this.ItsDensityView.ItsFrequencyDescriptor = frequencyDescriptor;
        }

        /// <summary>
        /// Subscribes to five aggregator events plus the view's Resize. UnSetupEventHooks must
        /// remove each one, including anything added by HookDensityViewEvents overrides, or the
        /// disposed controller keeps receiving events.
        /// </summary>
        void SetupEventHooks()
        {
            this._eventAggregator.GetEvent<UpdateFrequencyAxisEvent>().Subscribe(UpdateDensityView);
            this._eventAggregator.GetEvent<DataModelProviderEvent>().Subscribe(DataModelProvider_DataModelProviderEvent);
            this._eventAggregator.GetEvent<SessionMapChangedEvent>().Subscribe(DataModel_SessionMapChangedEvent);
            this._eventAggregator.GetEvent<ActiveSessionSwappedEvent>().Subscribe(ActiveSessionSwap);
            this._eventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(ColorSchemeChanged);

            HookDensityViewEvents();
        }

        protected virtual void HookDensityViewEvents()
        {
            // Only Resize is detached in UnSetupEventHooks; handlers added by overrides need their
            // own removal.
            this.ItsDensityView.Resize += DensityView_Resize;
        }

        void ResetColorScheme()
        {
            _itsClassicSaturationFlag = Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<StyleProvider>().ItsDisplayColorScheme.ItsSaturationDensityFlag;
            this.ItsDensityView.ResetColorScheme();
        }

        void ActiveSessionSwap(SessionStateContainer ssc)
        {
            Reconfigure();
        }

        protected virtual void DataModel_SessionMapChangedEvent(SessionStateContainer sessionStateContainer)
        {
            this.Reconfigure();
        }

        void DataModelProvider_DataModelProviderEvent(DataModelProviderEventArgs args)
        {
            ItsDataModel = args.ItsDataModel;
            this._dataModelType = args.ItsType;
            // This is the point where PushFrequencyDescriptor first has a model to work with.
            this.PushFrequencyDescriptor();
        }

        /// <summary>
        /// Builds the report entry named after the view. A stored user description is used unless
        /// it is null or empty, and the timestamp falls back to DateTime.MinValue's time when no
        /// data window exists.
        /// </summary>
        protected virtual void InitializeReportDataDefinition()
        {
            /// time zero
            DateTime timeZero = DateTime.MinValue;
            ReportData reportData = new ReportData
            {
                ItsBaseName = this.ItsDensityView.Name,
                ItsTitle = this.ItsDensityView.Name,
                ItsReportBlockType = ReportBlockTypeEnum.Density,
                ItsDefaultDescription = RalnoVan.Resources.Properties.Resources.DensityViewDefaultDescription,
                ItsTimestamp = DataWindowProvider.ItsDataWindow != null ? DataWindowProvider.ItsDataWindow.ItsHeadTime.ToLongTimeString() : timeZero.ToLongTimeString()
            };

            var userDescription = Settings.Default.DensityViewUserDescription;
            reportData.ItsUserDescription = string.IsNullOrEmpty(userDescription) ? reportData.ItsDefaultDescription : userDescription;

            this.ItsReportData = reportData;

            // Set last, so the view is offered for reports only after ItsReportData exists.
            this.ItsShowInAddToReportFlag = true;
        }
        #endregion


        #region Event Methods

        void DensityView_Resize(object sender, EventArgs eventArgs)
        {
            FrequencyAxisRedrawEventArgs args = new FrequencyAxisRedrawEventArgs
            {
                Style = (XAxisStyles)Settings.Default.XAxisStyle
            };
            
            // This controller subscribes to the same event, so a resize also reapplies the axis
            // style and frequency descriptor through UpdateDensityView.
            this._eventAggregator.GetEvent<UpdateFrequencyAxisEvent>().Publish(args);
            // Before the first data update there is no map, so the amplitude scale is left alone.
            if (this.ItsDensityMapDefinition == null)
                return;

            // Recalculate the maximum of the density map if necessary.
            this.ItsDensityView.ItsAmplitudeDefinition = new AmplitudeDefinition
            {
                ItsMaxDbm = this.ItsDensityMapDefinition.ItsDataCeilingDbm,
                ItsMaxRssi = this.ItsDensityMapDefinition.ItsDataCeilingRssi
            };
        }

        /// <summary>
        /// Data for another session, or any data while the view is hidden, is dropped before any
        /// work is queued.
        /// </summary>
        protected void NormalizedDensityDataProcessor_NewDensityDataEvent(NewDensityDataEventArgs e)
        {
            // Filter data as it passes us by for this session only.
            // Also filter based on current app state.
            if (!e.ItsConfigDataDefinition.ItsSweepDeviceSessionInfo.Equals(ItsSweepDeviceSessionInfo) || !ItsDensityView.Visible)
                return;

            // Processing runs on a pool thread. The lock keeps it ordered against Reconfigure and
            // other updates, while the push and redraw happen after the lock is released.
            Task.Factory.StartNew(() =>
            {
                lock (_dataLock)
                {
                    ItsDensityMapDefinition = e.ItsDensityMapDefinition;
                    // Writes the session's expected noise floor into the map object that came with
                    // the event.
                    ItsDensityMapDefinition.ItsExpectedNoiseFloorRssi = ItsSweepDeviceSessionInfo.ItsExpectedNoiseFloorRssi;

                    ItsConfigDataDefinition = e.ItsConfigDataDefinition;
                    ItsDensityTraceDefinition = e.ItsDensityTraceDefinition;

                    if (ItsConfigDataDefinition == null)
                        return;

                    // Seeds the ceiling with the highest RSSI ever seen, which
                    // HandleAmplitudeRange then adjusts.
                    ItsDataCeilingRssi = e.ItsMaxRssiEver;
                    HandleAmplitudeRange();
                    HandleData();
                }

                PushConfiguration();
                ItsDensityView.Invalidate();
            });
        }

        /// <summary>
        /// Sends the map's current dBm and RSSI ceilings to the view as its amplitude scale; the
        /// resize handler does the same.
        /// </summary>
        void HandleData()
        {
            if (ItsDensityMapDefinition == null)
                return;

            // Recalculate the maximum of the density map if necessary.
            this.ItsDensityView.ItsAmplitudeDefinition = new AmplitudeDefinition
            {
                ItsMaxDbm = this.ItsDensityMapDefinition.ItsDataCeilingDbm,
                ItsMaxRssi = this.ItsDensityMapDefinition.ItsDataCeilingRssi
            };
        }

        void UnSetupEventHooks()
        {
            this._eventAggregator.GetEvent<UpdateFrequencyAxisEvent>().Unsubscribe(UpdateDensityView);
            this.ItsDensityView.Resize -= DensityView_Resize;
            this._eventAggregator.GetEvent<DataModelProviderEvent>().Unsubscribe(DataModelProvider_DataModelProviderEvent);
            this._eventAggregator.GetEvent<SessionMapChangedEvent>().Unsubscribe(DataModel_SessionMapChangedEvent);
            this._eventAggregator.GetEvent<ActiveSessionSwappedEvent>().Unsubscribe(ActiveSessionSwap);
            this._eventAggregator.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(ColorSchemeChanged);
        }
        
        #endregion

        void ColorSchemeChanged(System.EventArgs e)
        {
            ResetColorScheme();
        }

        void UpdateDensityView(FrequencyAxisRedrawEventArgs args)
        {
            // Stores the axis style on the view, then rebuilds the frequency descriptor, subject
            // to the same model and session checks.
            this.ItsDensityView.ItsXAxisStyle = args.Style;
            PushFrequencyDescriptor();
        }
    }
}
