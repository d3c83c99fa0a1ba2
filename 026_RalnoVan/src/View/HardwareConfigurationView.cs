/*
 * Shows and edits the active sweep device's sweep settings (start, stop, center, span, step,
 * dwell, bandwidth) and manages a list of named configurations made of device presets plus
 * user-saved ones. Device-manager events drive the setup: on device initialization the user
 * configurations are loaded from a binary file, and on an active-device change the combo box is
 * rebuilt and UpdateView copies the controller's values into the boxes. A user edit in a box goes
 * to the controller, and UpdateBackgroundBox then rewrites every box from the controller. The
 * AutomaticUpdates flag tells user edits apart from those programmatic writes. Apply, Save and
 * Delete build a settings object from the boxes, push it to the device, and either persist the
 * user list or remove from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using RalnoVan.Controller;
using RalnoVan.Diagnostics;
using RalnoVan.Model.WiSpy;
using RalnoVan.WiSpy;
using Ninject;

namespace RalnoVan.View
{
    public partial class HardwareConfigurationView : UserControl, IDisposable
    {
        /// <summary>
        /// Configurations the user saved, held here and also appended to ItsConfigurationsList.
        /// This list is what gets serialized to UserConfigurationsPath.
        /// </summary>
        private List<ISweepSettings> userCreatedConfigurations;
        /// <summary>
        /// SerializeObject passes this to File.Create, so it names a single file called
        /// "Configurations" in the parent folder of the per-user local app-data path.
        /// </summary>
        private readonly string userConfigurationsPath = Path.GetDirectoryName(Application.LocalUserAppDataPath) + Path.DirectorySeparatorChar + "Configurations";
        private List<ISweepSettings> sweepSettingsList;
        private Logger itsLogger;
        /// <summary>
        /// Name given to the next captured configuration. When it is null,
        /// CaptureCurrentConfiguration builds a name from the start and stop frequencies.
        /// </summary>
        private string itsLastBackgroundConfig;
        /// <summary>
        /// Starts false and is set true by UpdateView. While it is false, the ValueChanged handlers
        /// ignore box changes and the bandwidth combo snaps back to ItsBandwidthIndex.
        /// </summary>
        private bool itsAutomaticUpdatesFlag;
        
        /// <summary>
        /// Bandwidth selection recorded by UpdateView, which BandwidthCombobox_SelectedIndexChanged
        /// restores whenever AutomaticUpdates is false.
        /// </summary>
        private int itsBandwidthIndex;

        

        public RegisteredEventHandler<ConfigurationListChangedEventArgs> ConfigurationDeletedEvent = new RegisteredEventHandler<ConfigurationListChangedEventArgs>();
        public RegisteredEventHandler<ConfigurationListChangedEventArgs> ConfigurationSavedEvent = new RegisteredEventHandler<ConfigurationListChangedEventArgs>();

        private string LastBackgroundConfig
        {
            get
            {
                return itsLastBackgroundConfig;
            }
            set
            {
                itsLastBackgroundConfig = value;
            }
        }

        private string UserConfigurationsPath
        {
            get
            {
                
                return userConfigurationsPath;
            }
        }

     
        private bool AutomaticUpdates
        {
            get
            {
                return itsAutomaticUpdatesFlag;
            }
            set
            {
                itsAutomaticUpdatesFlag = value;
            }
        }

        /// <summary>
        /// The setter takes hertz and looks up the combo index by kilohertz, so 300000 is passed on
        /// as 300.
        /// </summary>
        private float Bandwidth {
            get {
                return (float) bandWidthCombobox.SelectedItem;
            }
            set {
                // The first time this runs, it binds the controller's bandwidth array and selects
                // the controller's index before doing the lookup.
                if (bandWidthCombobox.DataSource == null) {
                    bandWidthCombobox.DataSource = ItsConfigurationManager.ItsBandWidthArray;
                    bandWidthCombobox.SelectedIndex = ItsConfigurationManager.ItsBandWidthIndex;
                }
                bandWidthCombobox.SelectedIndex = ItsConfigurationManager.GetBandwidthIndex(value / 1000);
            }
        }

        private int ItsBandwidthIndex {
            get {
                return itsBandwidthIndex;
            }
            set {
                itsBandwidthIndex = value;
            }
        }

        private decimal CenterFrequency
        {
            set
            {
                centerMhzBox.Value = value;
            }
        }

        /// <summary>
        /// The getter creates an empty list on first use. The setter ignores null and rebuilds the
        /// combo box from the new list.
        /// </summary>
        public List<ISweepSettings> ItsConfigurationsList
        {
            get
            {                
                return sweepSettingsList ??
                       (sweepSettingsList = new List<ISweepSettings>());
            }

            set
            {
                if (value != null)
                {
                    sweepSettingsList = value;
                    PopulateConfigurationComboBox(sweepSettingsList);
                }
            }
        }

        private decimal BackgroundNickName
        {
            get
            {
                return backgroundNickNameBox.Value;
            }
        }

        private decimal DwellDisplay
        {
            get
            {
                return dwellTimeBox.Value;
            }
            set
            {
                dwellTimeBox.Value = value;
            }
        }

        private HardwareConfigurationController ItsConfigurationManager
        {
            get
            {
                return itsConfigurationManager;
            }

            set
            {
                itsConfigurationManager = value;
            }
        }

        private decimal SpanDisplay
        {
            set
            {
                spanMhzBox.Value = value;
            }
        }

        private decimal StartFrequencyDisplay
        {
            get
            {
                return startMHzBox.Value;
            }
            set
            {
                startMHzBox.Value = value;
            }
        }

        private decimal StepSize
        {
            get
            {
                return stepSizeBox.Value;
            }
            set
            {
                stepSizeBox.Value = value;
            }
        }

        private decimal StopFrequencyDisplay
        {
            get
            {
                return stopMHzBox.Value;
            }
            set
            {
                stopMHzBox.Value = value;
            }
        }

        private SweepDeviceManager ItsSweepDeviceManager
        {
            get
            {
                return itsSweepDeviceManager;
            }
            set
            {
                itsSweepDeviceManager = value;
            }
        }

        /// <summary>
        /// The configuration last chosen in the combo box or built by the Apply button.
        /// </summary>
        public ISweepSettings ItsWorkingConfiguration { private get; set; }

        /// <summary>
        /// CaptureCurrentConfiguration resets this to 0 before every capture and passes it to the
        /// settings factory.
        /// </summary>
        private int SettingsConfirmationIgnoreCount
        {
            get
            {
                return itsSettingsConfirmationIgnoreCount;
            }
            set
            {
                itsSettingsConfirmationIgnoreCount = value;
            }
        }

        public List<ISweepSettings> UserCreatedConfigurations
        {
            get
            {
                return userCreatedConfigurations ??
                       (userCreatedConfigurations =
                        new List<ISweepSettings>());
            }
            set
            {
                userCreatedConfigurations = value;
            }
        }
        
        private SweepDeviceManager itsSweepDeviceManager;
        private RalnoVan.Controller.HardwareConfigurationController itsConfigurationManager;
        private int itsSettingsConfirmationIgnoreCount;

        /// <summary>
        /// The dependencies are stored before Initialize runs, because Initialize subscribes to the
        /// device manager's events.
        /// </summary>
        public HardwareConfigurationView(SweepDeviceManager sweepDeviceManager, RalnoVan.Controller.HardwareConfigurationController hardwareConfigurationController)
        {
            itsLogger = new Logger(this);
            this.ItsSweepDeviceManager = sweepDeviceManager;
            this.ItsConfigurationManager = hardwareConfigurationController;

            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// This hides the base method, but because the class re-implements IDisposable, a call
        /// through IDisposable lands here and also unsubscribes from the device manager. A call
        /// through a Control or Component reference reaches only the base Dispose.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
            Uninitialize();
        }


        /// <summary>
        /// Points the controller at the active device and the given settings, then reads the
        /// controller's values back into the boxes. ItsBandwidthIndex is captured right after
        /// Bandwidth is set, so it matches the selection just made.
        /// </summary>
        public void UpdateView(ISweepSettings settings)
        {
            ItsConfigurationManager.ItsSweepDevice = ItsSweepDeviceManager.ItsActiveSweepDevice;
            ItsConfigurationManager.ItsSettings = settings;

            configurationDropDownComboBox.Text = settings.MyName;            
            StopFrequencyDisplay = ItsConfigurationManager.ItsStopFrequencyMhz;
            StartFrequencyDisplay = ItsConfigurationManager.ItsStartFrequencyMhz;
            StepSize = ItsConfigurationManager.ItsStepSizeKhz;
            Bandwidth = ItsConfigurationManager.ItsSettings.MyResolutionBandwidthHz;
            ItsBandwidthIndex = bandWidthCombobox.SelectedIndex;
            DwellDisplay = ItsConfigurationManager.ItsDwellTime;
            CenterFrequency = ItsConfigurationManager.ItsCenterFrequencyMhz;
            SpanDisplay = ItsConfigurationManager.ItsSpanMhz;

            this.AutomaticUpdates = true;
        }

        // Clears background configuration name and repopulate all fields on each update event
        private void UpdateBackgroundBox()
        {
            // The values have changed, so the old name no longer fits; clearing it makes the next
            // capture name itself by frequency range. AutomaticUpdates is off while the boxes are
            // rewritten, so their ValueChanged handlers don't call the controller again and
            // recurse.
            LastBackgroundConfig = null;
            AutomaticUpdates = false;

            StopFrequencyDisplay = ItsConfigurationManager.ItsStopFrequencyMhz;
            StartFrequencyDisplay = ItsConfigurationManager.ItsStartFrequencyMhz;
            StepSize = ItsConfigurationManager.ItsStepSizeKhz;
            DwellDisplay = ItsConfigurationManager.ItsDwellTime;
            CenterFrequency = ItsConfigurationManager.ItsCenterFrequencyMhz;
            SpanDisplay = ItsConfigurationManager.ItsSpanMhz;
            // Rebinding the data source may move the combo selection; because AutomaticUpdates is
            // still false, the selection handler puts back ItsBandwidthIndex.
            bandWidthCombobox.DataSource = ItsConfigurationManager.ItsBandWidthArray;
            AutomaticUpdates = true;
        }

        private void ApplyConfiguration(ISweepSettings configuration)
        {
            // The device change runs between showing and hiding the working screen.
            WorkingScreenController.ShowWorkingScreen();
            ItsSweepDeviceManager.ChangeSettingsFromMenuOrZoom(configuration);
            WorkingScreenController.HideWorkingScreen();
            
            AutomaticUpdates = true;
        }

        private void ApplyConfigBackgroundButton_Click(object sender, EventArgs e)
        {
            ItsWorkingConfiguration = CaptureCurrentConfiguration();
            ApplyConfiguration(ItsWorkingConfiguration);
            // Keeps the applied name so later captures reuse it until an edit clears it again.
            LastBackgroundConfig = ItsWorkingConfiguration.MyName;
        }

        private void DeleteCurrentConfigButton_Click(object sender, EventArgs e)
        {
                // Only user-created configurations are searched, matched by the name shown in the
                // combo box, so device presets can't be deleted. The break is required, because
                // removing from the list and then continuing the foreach would throw.
                foreach (ISweepSettings configuration in UserCreatedConfigurations)
                {
                    if (configuration.MyName.Equals(configurationDropDownComboBox.Text))
                    {
                        bool userCreatedRemoved = UserCreatedConfigurations.Remove(configuration);
                        bool removed = ItsConfigurationsList.Remove(configuration);
                        ConfigurationDeletedEvent.Raise(this, new ConfigurationListChangedEventArgs(configuration));
                        break;
                    }
                }
            // The file is rewritten and the combo rebuilt even when no name matched.
            SerializeObject(UserCreatedConfigurations, UserConfigurationsPath);
            PopulateConfigurationComboBox(ItsConfigurationsList);
        }

        private void DeviceManagerOnActiveDeviceChangedEvent(object source, EventArgs e)
        {
            // The property setter fills the combo before the user configurations are appended, so
            // the explicit PopulateConfigurationComboBox call below is what makes them appear.
            ItsConfigurationsList = SweepSettingsFactory.GetDeviceConfigs(ItsSweepDeviceManager.ItsActiveSweepDevice);

            foreach (ISweepSettings configuration in UserCreatedConfigurations)
                ItsConfigurationsList.Add(configuration);
            PopulateConfigurationComboBox(ItsConfigurationsList);
            UpdateView(ItsSweepDeviceManager.ItsActiveSweepDevice.ItsSweepSettings);
        }

        private void DeviceManagerOnDeviceInitializedEvent(object source, DeviceManagerEventArgs e)
        {
            // DeserializeObject gives null when the file is missing or unreadable. The getter then
            // replaces null with an empty list.
            UserCreatedConfigurations =
                DeserializeObject<List<ISweepSettings>>(UserConfigurationsPath);
        }

        private void DwellTimeBox_ValueChanged(object sender, EventArgs e)
        {
            if (AutomaticUpdates)
            {
                // Every box handler follows this pattern: push one value to the controller, then
                // reload all boxes from it, because one setting can change the others the
                // controller reports.
                ItsConfigurationManager.SetNewDwellTime((decimal)dwellTimeBox.Value);
                UpdateBackgroundBox();
            }
        }

        private ISweepSettings CaptureCurrentConfiguration()
        {
            SweepDevice device = ItsSweepDeviceManager.ItsActiveSweepDevice;

            SettingsConfirmationIgnoreCount = 0;
            if (LastBackgroundConfig == null)
            {
                // For example, start 2400.04 and stop 2483.5 give "2400.0-2483.5 MHz", formatted
                // with the current culture.
                LastBackgroundConfig = Math.Round(StartFrequencyDisplay, 1) + "-" +
                                         Math.Round(StopFrequencyDisplay, 1) + " MHz";
            }

            // Dwell and nickname are cast to int; the designer limits them to whole numbers from 2
            // to 255 and from 1 to 16.
            return SweepSettingsFactory.CreateSettingsFromPresetConfig(device, LastBackgroundConfig,
                           (float)StartFrequencyDisplay, (float)StopFrequencyDisplay,
                           (float)StepSize, Bandwidth, (int)DwellDisplay, (int)BackgroundNickName,
                           SettingsConfirmationIgnoreCount);
        }

        private void ConfigurationDropDownComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (ISweepSettings configuration in ItsConfigurationsList)
            {
                // The combo items are the name strings added by PopulateConfigurationComboBox, so
                // comparing against SelectedItem works. When names repeat, the first match in the
                // list wins.
                if (configuration.MyName.Equals(configurationDropDownComboBox.SelectedItem))
                {
                    ItsWorkingConfiguration = configuration;
                    UpdateView(configuration);
                    LastBackgroundConfig = configuration.MyName;
                    break;
                }
            }
        }

        
        private void Initialize()
        {
            ApplyUserInterfaceColorScheme(ColorSchemes.Instance.ItsDisplayScheme);
            AddEventHandlers();
        }

        /// <summary>
        /// Hover highlight for the flat icon buttons; MouseLeave restores the black background.
        /// </summary>
        private static void Button_MouseEnter(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = Color.DarkGray;
        }

        private static void Button_MouseLeave(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = Color.Black;
        }

        private void UpdateConfigButton_Click(object sender, EventArgs e)
        {
            // Rereads the device's current settings into the boxes and discards any unapplied
            // edits.
            UpdateView(ItsSweepDeviceManager.ItsActiveSweepDevice.ItsSweepSettings);
        }

        private void BandwidthCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The revert happens only while AutomaticUpdates is false; otherwise the user's choice
            // stays and is read later by Bandwidth during a capture.
            if (!AutomaticUpdates) {
                bandWidthCombobox.SelectedIndex = ItsBandwidthIndex;
            }
        }

        /// <summary>
        /// Returns default(T), which is null for the list, when the file doesn't exist or a
        /// SerializationException is caught and logged. Other exceptions, such as I/O failures or a
        /// failed cast to T, reach the caller.
        /// </summary>
        private T DeserializeObject<T>(string filePath)
        {
            T loadedConfig = default(T);

            try
            {
                if (File.Exists(filePath))
                {
                    using (FileStream openConfig = File.OpenRead(filePath))
                    {
                        var binarySerializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        loadedConfig = (T)binarySerializer.Deserialize(openConfig);
                    }
                }
            }
            catch (System.Runtime.Serialization.SerializationException serializationException)
            {
                itsLogger.Warn(serializationException.Message);
            }
            return loadedConfig;
        }

        private void SaveCurrentConfigButton_Click(object sender, EventArgs e)
        {
            // Capturing first lets the dialog offer the default or last-applied name. If the user
            // cancels, nothing is saved, but the capture may already have set
            // LastBackgroundConfig.
            ISweepSettings config = CaptureCurrentConfiguration();
            
            HardwareConfigurationNameForm nameForm = new HardwareConfigurationNameForm(config.MyName);
            nameForm.ShowDialog();

            if (nameForm.DialogResult == DialogResult.OK)
            {
                config.MyName = nameForm.ConfigName;
                UserCreatedConfigurations.Add(config);
                ItsConfigurationsList.Add(config);

                SerializeObject(UserCreatedConfigurations,
                                     UserConfigurationsPath);
                PopulateConfigurationComboBox(ItsConfigurationsList);

                // The new name becomes both the combo text and the name for later captures.
                LastBackgroundConfig = configurationDropDownComboBox.Text = config.MyName;

                ConfigurationSavedEvent.Raise(this, new ConfigurationListChangedEventArgs(config));
            }
            
        }

        private void SerializeObject<T>(T obj, string filePath)
        {
            // File.Create overwrites any existing file, so the whole user list is written again
            // each time.
            using (FileStream configurationFile = File.Create(filePath))
            {
                var binarySerializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binarySerializer.Serialize(configurationFile, obj);
            }
        }

        #region Configuration Color Scheme

        /// <summary>
        /// Only the group box text and the labels are recolored; the buttons and input boxes keep
        /// their designer colors.
        /// </summary>
        private void ApplyUserInterfaceColorScheme(ColorScheme sc)
        {
            combinedGroupBox.ForeColor = sc.LabelForeColor;
            spanLabel.ForeColor = sc.LabelForeColor;
            centerMhzLabel.ForeColor = sc.LabelForeColor;
            startMhzLabel.ForeColor = sc.LabelForeColor;
            stopMhzLabel.ForeColor = sc.LabelForeColor;
            dwellTimemsLabel.ForeColor = sc.LabelForeColor;
            sweepTimeLabel.ForeColor = sc.LabelForeColor;
            applyToBackgroundLabel.ForeColor = sc.LabelForeColor;
        }

        #endregion Configuration Color Scheme

        private void CenterMhzBox_ValueChanged(object sender, EventArgs e)
        {
            if (AutomaticUpdates)
            {
                ItsConfigurationManager.SetNewCenterFrequencyMhz((decimal)centerMhzBox.Value);
                UpdateBackgroundBox();
                
            }
        }

        private void SpanMhzBox_ValueChanged(object sender, EventArgs e)
        {
            if (AutomaticUpdates)
            {
                ItsConfigurationManager.SetNewSpanMhz((decimal)spanMhzBox.Value, true);
                UpdateBackgroundBox();
            }
        }
        
        private void StartMhzBox_ValueChanged(object sender, EventArgs e)
        {
            if (AutomaticUpdates)
            {
                ItsConfigurationManager.SetNewStartFrequencyMhz((decimal)startMHzBox.Value);
                UpdateBackgroundBox();
            }
        }

        private void StepSizeBox_ValueChanged(object sender, EventArgs e)
        {
            if (AutomaticUpdates)
            {
                ItsConfigurationManager.SetNewStepSizeKhz((decimal)stepSizeBox.Value);
                UpdateBackgroundBox();
            }
        }

        private void StopMhzBox_ValueChanged(object sender, EventArgs e)
        {
            if (AutomaticUpdates)
            {
                ItsConfigurationManager.SetNewStopFrequencyMhz((decimal)stopMHzBox.Value);
                UpdateBackgroundBox();
            }
        }

        /// <summary>
        /// Uninitialize must remove exactly these handlers; otherwise the device manager keeps this
        /// control reachable after disposal.
        /// </summary>
        private void AddEventHandlers()
        {
            ItsSweepDeviceManager.DeviceInitializedEvent.ItsEvent += DeviceManagerOnDeviceInitializedEvent;
            ItsSweepDeviceManager.ActiveDeviceChangedEvent.ItsEvent += DeviceManagerOnActiveDeviceChangedEvent;
        }
        
        private void PopulateConfigurationComboBox(IEnumerable<ISweepSettings> presetSettingsList)
        {
            // The list is rebuilt from scratch, so it never carries names from an earlier device.
            configurationDropDownComboBox.Text = "";
            configurationDropDownComboBox.Items.Clear();

            if (presetSettingsList != null)
            {
                foreach (var wiSpySweepSettings in presetSettingsList)
                {
                    // Configurations that can't be applied to the active device are left out of
                    // the combo but stay in the lists.
                    if (wiSpySweepSettings.CanBeAppliedToDevice(ItsSweepDeviceManager.ItsActiveSweepDevice))
                    {
                        configurationDropDownComboBox.Items.Add(wiSpySweepSettings.MyName);
                    }
                }
            }

            // The search runs over ItsConfigurationsList, not over the list passed in. Setting
            // SelectedItem raises SelectedIndexChanged, which loads that configuration through
            // UpdateView.
            ISweepSettings sweepSettings = ItsSweepDeviceManager.ItsActiveSweepDevice.ItsSweepSettings;
            foreach (var wiSpySweepSettings in ItsConfigurationsList)
            {
                if (wiSpySweepSettings.MyName.Equals(sweepSettings.MyName))
                {
                    configurationDropDownComboBox.SelectedItem = wiSpySweepSettings.MyName;
                    break;
                }
            }
        }

        /// <summary>
        /// Mirrors AddEventHandlers and is called from Dispose.
        /// </summary>
        private void Uninitialize()
        {
            ItsSweepDeviceManager.DeviceInitializedEvent.ItsEvent -= DeviceManagerOnDeviceInitializedEvent;
            ItsSweepDeviceManager.ActiveDeviceChangedEvent.ItsEvent -= DeviceManagerOnActiveDeviceChangedEvent;
        }
    }
}
