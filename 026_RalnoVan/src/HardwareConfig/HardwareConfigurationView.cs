/*
 * Edits the sweep settings of the active sweep device in a WinForms panel: start, stop, center,
 * span, step size, resolution bandwidth and dwell. Each edit goes into
 * HardwareConfigurationController, and RefreshFromController then reads every field back from it.
 * FirstInLine stops those programmatic writes from re-entering the change handlers. The
 * configuration combo box lists the device's presets plus user-saved configurations, which are
 * kept as CSV rows in a local file and rewritten on Save As and delete. Apply builds a new device
 * config from the controls and publishes it as ZoomToNewConfigEvent, while session, device-list
 * and device-initialized events reload everything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.SweepDevice.Configs;
using RalnoVan.Local.SweepDevice.Interface;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.Resources.Properties;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.View;
using DeviceManagerEventArgs = RalnoVan.SweepDeviceBase.Events.DeviceManagerEventArgs;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using Ninject;
using File = System.IO.File;
using FileManager = RalnoVan.Core.IO.FileManager;
using ISweepSettings = RalnoVan.Local.SweepDevice.Interface.ISweepSettings;

namespace RalnoVan.HardwareConfig
{
    public class HardwareConfigurationView : UserControl, IDisposable
    {
        /// <summary>
        /// Raised by OnDeleteClicked with the removed user configuration; the saved event below is
        /// raised by OnSaveAsClicked with the stored one.
        /// </summary>
        public RegisteredEventHandler<ConfigurationListChangedEventArgs> ConfigurationDeletedEvent = new RegisteredEventHandler<ConfigurationListChangedEventArgs>();
        public RegisteredEventHandler<ConfigurationListChangedEventArgs> ConfigurationSavedEvent = new RegisteredEventHandler<ConfigurationListChangedEventArgs>();

        /// <summary>
        /// Path.GetDirectoryName drops the last folder of Application.LocalUserAppDataPath, which
        /// WinForms builds from company, product and version, so the file sits one level above that
        /// version folder. SaveConfigurations writes it as CSV rows, and LoadConfigurations also
        /// accepts a binary-serialized list as a fallback.
        /// </summary>
        private readonly string itsConfigurationSaveFile = Path.GetDirectoryName(Application.LocalUserAppDataPath) + Path.DirectorySeparatorChar + "UserSaveConfigs.btc";
        private IEventAggregator itsEventAggregator;
        private IList<IDeviceConfig> itsConfigurationsList;
        private StyleProvider itsStyleProvider;
        /// <summary>
        /// Holds only the configurations the user saved, while itsConfigurationsList holds the
        /// device presets; both properties create an empty list when read while unset.
        /// </summary>
        private IList<IDeviceConfig> itsUserCreatedConfigurations;
        private SubscriptionToken itsSessionSwappedToken;
        private SubscriptionToken itsDeviceListUpdatedToken;
        private SubscriptionToken itsDeviceInitializedToken;
        private string itsConfigName;
        /// <summary>
        /// Guard for the change handlers: while false, the numeric handlers do nothing and the
        /// bandwidth handler reverts its selection. It starts false, is cleared during
        /// RefreshFromController's writes, and is set to true by UpdateView, RefreshFromController
        /// and PublishZoomToConfig.
        /// </summary>
        private bool itsFirstInLine;
        /// <summary>
        /// Last bandwidth combo index the view accepted; OnBandwidthSelectionChanged compares
        /// against it to decide whether Apply lights up, and restores it when a change arrives
        /// while FirstInLine is false.
        /// </summary>
        private int itsBandwidthIndex;
        private HardwareConfigurationController itsHardwareConfigurationController;
        private SweepDeviceManager itsSweepDeviceManager;
        /// <summary>
        /// The configuration last chosen in the combo box or built by Apply; SelectConfiguration
        /// compares against it to skip reselecting the same config.
        /// </summary>
        private IDeviceConfig itsWorkingConfiguration;
        private int itsSweepConfigTag;
        private IContainer components;
        private ColorGroupBox configGroupBox;
        private NumericUpDown spanNumeric;
        private NumericUpDown centerNumeric;
        private NumericUpDown dwellNumeric;
        private NumericUpDown stepSizeNumeric;
        private NumericUpDown stopNumeric;
        private NumericUpDown startNumeric;
        private ComboBox configComboBox;
        private Label configurationLabel;
        private Label stopLabel;
        private Label startLabel;
        private Label centerLabel;
        private Label dwellLabel;
        private Label stepSizeLabel;
        private ToolStripMenuItem saveMenuItem;
        private Button defaultButton;
        private Button deleteButton;
        private Button saveAsButton;
        private Button applyButton;
        private Label hiddenSpanLabel;
        private NumericUpDown hiddenSpanNumeric;
        private ComboBox bandwidthComboBox;
        private Label bandwidthLabel;

        #region Public Properties

        private string ConfigName
        {
            get { return itsConfigName; }
            set { itsConfigName = value; }
        }

        private string ConfigurationSaveFile
        {
            get { return itsConfigurationSaveFile; }
        }

        private bool FirstInLine
        {
            get { return itsFirstInLine; }
            set { itsFirstInLine = value; }
        }

        private float ItsBandwidthKhz
        {
            // Unboxes SelectedItem as float, so the controller's bandwidth array must hold float
            // values and an item must be selected, otherwise the cast throws.
            get { return (float)bandwidthComboBox.SelectedItem; }
            set
            {
                // Binds the controller's bandwidth list on first use so that the index set below
                // has items to select from.
                if (bandwidthComboBox.DataSource == null)
                {
                    bandwidthComboBox.DataSource = ItsHardwareConfigurationController.ItsBandWidthArray;
                    bandwidthComboBox.SelectedIndex = ItsHardwareConfigurationController.ItsBandWidthIndex;
                }

                // Setting SelectedIndex raises SelectedIndexChanged, so
                // OnBandwidthSelectionChanged runs for this write and applies its FirstInLine
                // rules to it.
                bandwidthComboBox.SelectedIndex = ItsHardwareConfigurationController.GetBandwidthIndex(value);
            }
        }

        private int ItsBandwidthIndex
        {
            get { return itsBandwidthIndex; }
            set { itsBandwidthIndex = value; }
        }

        private decimal ItsCenterFreqMhz
        {
            set { centerNumeric.Value = value; }
        }

        public IList<IDeviceConfig> ItsConfigurationsList
        {
            get
            {
                return itsConfigurationsList ?? (itsConfigurationsList = new List<IDeviceConfig>());
            }
            set
            {
                // A null assignment is ignored, so the list is never set back to null; any real
                // list immediately refills the configuration combo box.
                if (value == null)
                {
                    return;
                }

                itsConfigurationsList = value;
                PopulateConfigComboBox();
            }
        }

        public string ItsDisplayName
        {
            get { return "Hardware Configuration"; }
        }

        /// <summary>
        /// The dwell control shows one hundredth of the stored dwell value: a stored 25 appears as
        /// 0.25 and reads back as 25. CreateConfigFromView casts this product to byte.
        /// </summary>
        private decimal ItsDwellTime
        {
            get { return dwellNumeric.Value * 100; }
            set { dwellNumeric.Value = value / 100; }
        }

        private HardwareConfigurationController ItsHardwareConfigurationController
        {
            get { return itsHardwareConfigurationController; }
            set { itsHardwareConfigurationController = value; }
        }

        private decimal ItsSpanMhz
        {
            set { spanNumeric.Value = value; }
        }

        private decimal ItsStartFreqMhz
        {
            get { return startNumeric.Value; }
            set { startNumeric.Value = value; }
        }

        private decimal ItsStepSizeKhz
        {
            get { return stepSizeNumeric.Value; }
            set { stepSizeNumeric.Value = value; }
        }

        private decimal ItsStopFreqMhz
        {
            get { return stopNumeric.Value; }
            set { stopNumeric.Value = value; }
        }

        private SweepDeviceManager ItsSweepDeviceManager
        {
            get { return itsSweepDeviceManager; }
            set { itsSweepDeviceManager = value; }
        }

        public IDeviceConfig ItsWorkingConfiguration
        {
            get { return itsWorkingConfiguration; }
            set { itsWorkingConfiguration = value; }
        }

        private int SweepConfigTag => itsSweepConfigTag;

        public IList<IDeviceConfig> UserCreatedConfigurations
        {
            get
            {
                return itsUserCreatedConfigurations ?? (itsUserCreatedConfigurations = new List<IDeviceConfig>());
            }
            set { itsUserCreatedConfigurations = value; }
        }
        #endregion Public Properties

        /// <summary>
        /// InitializeComponent must create the controls before SetChromeStyle colors them and hands
        /// this view to the controller.
        /// </summary>
        public HardwareConfigurationView(SweepDeviceManager sweepDeviceManager, HardwareConfigurationController hardwareConfigurationController, IEventAggregator eventAggregator)
        {
            itsEventAggregator = eventAggregator;
            ItsSweepDeviceManager = sweepDeviceManager;
            ItsHardwareConfigurationController = hardwareConfigurationController;
            InitializeComponent();
            SetChromeStyle();
            HookEvents();
        }

        public new void Dispose()
        {
            base.Dispose();
            UnhookEvents();
        }

        /// <summary>
        /// The tokens kept here are the only handles UnhookEvents has for unsubscribing; all three
        /// events lead to ReloadConfigurations.
        /// </summary>
        public void HookEvents()
        {
            itsSessionSwappedToken = itsEventAggregator.GetEvent<ActiveSessionSwappedEvent>().SubscribeOnUIThread(OnActiveSessionSwapped, true, null);
            itsDeviceListUpdatedToken = itsEventAggregator.GetEvent<SweepDeviceListUpdatedEvent>().SubscribeOnUIThread(OnSweepDeviceListUpdated, true, null);
            itsDeviceInitializedToken = itsEventAggregator.GetEvent<SweepDeviceInitializedEvent>().SubscribeOnUIThread(OnSweepDeviceInitialized, true, null);
        }

        /// <summary>
        /// A null config hides the whole control and returns before FirstInLine or Apply are
        /// touched. Otherwise the controller is pointed at the active device and the given config,
        /// and every field is loaded from it. The view then ends ready for editing, with
        /// FirstInLine true and Apply disabled until the user changes something. Writes made here
        /// while FirstInLine is already true also pass through the change handlers.
        /// </summary>
        public void UpdateView(IDeviceConfig config)
        {
            if (config != null)
            {
                Show();
                ItsHardwareConfigurationController.ItsSweepDevice = ItsSweepDeviceManager.ItsActiveSweepDevice;
                ItsHardwareConfigurationController.ItsDeviceConfig = config;
                configComboBox.Text = GetDisplayName(config.ItsName);
                ItsStopFreqMhz = ItsHardwareConfigurationController.ItsStopFrequencyMhz;
                ItsStartFreqMhz = ItsHardwareConfigurationController.ItsStartFrequencyMhz;
                ItsStepSizeKhz = ItsHardwareConfigurationController.ItsStepSizeKhz;
                // Device configs carry the filter bandwidth in Hz while the combo lists kHz, so
                // 375000 Hz becomes 375 kHz.
                ItsBandwidthKhz = (float)ItsHardwareConfigurationController.ItsDeviceConfig.ItsFilterBwHz / 1000f;
                // Records the index the combo actually settled on, which becomes the baseline for
                // OnBandwidthSelectionChanged.
                ItsBandwidthIndex = bandwidthComboBox.SelectedIndex;

                ItsDwellTime = ItsHardwareConfigurationController.ItsDwellTime;
                ItsCenterFreqMhz = ItsHardwareConfigurationController.ItsCenterFrequencyMhz;
                ItsSpanMhz = ItsHardwareConfigurationController.ItsSpanMhz;
                UpdateControlAvailability();
            }
            else
            {
                Hide();
                return;
            }

            FirstInLine = true;
            applyButton.Enabled = false;
        }

        /// <summary>
        /// Every dwell and bandwidth control is first made visible or enabled, so with no active
        /// device the full set shows; the hardware check below then hides dwell for two device
        /// models.
        /// </summary>
        private void UpdateControlAvailability()
        {
            dwellNumeric.Visible = true;
            dwellLabel.Visible = true;
            spanNumeric.Enabled = true;
            stepSizeNumeric.Enabled = true;
            bandwidthComboBox.Visible = true;
            bandwidthLabel.Visible = true;
            if (ItsSweepDeviceManager.ItsActiveSweepDevice == null)
            {
                return;
            }

            // For WiSpydBm and WiSpydBJ hardware the dwell field is hidden, made read-only, given
            // a zero increment, and its spin buttons are disabled; any other model gets an
            // editable dwell stepping by 0.01.
            if (ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier.ItsHardwareVersion == WiSpy.Enums.HardwareVersion.WiSpydBm ||
                ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier.ItsHardwareVersion == WiSpy.Enums.HardwareVersion.WiSpydBJ)
            {
                dwellNumeric.Increment = 0;
                dwellNumeric.Visible = false;
                dwellLabel.Visible = false;
                dwellNumeric.ReadOnly = true;
                // Controls[0] of a NumericUpDown is its up/down button pair; ReadOnly only blocks
                // typing, so the buttons must be disabled separately to stop spinning.
                dwellNumeric.Controls[0].Enabled = false;
            }
            else
            {
                dwellNumeric.Increment = 0.01M;
                dwellNumeric.Visible = true;
                dwellLabel.Visible = true;
                dwellNumeric.ReadOnly = false;
                dwellNumeric.Controls[0].Enabled = true;
            }
        }

        /// <summary>
        /// Copies every value back from the controller after an edit, so all fields show the
        /// controller's state once it has taken the change.
        /// </summary>
        private void RefreshFromController()
        {
            // Clearing the cached name makes the next CreateConfigFromView generate a name from
            // the current start and stop, so an edited preset is not applied or saved under the
            // preset's name.
            ConfigName = null;
            // Turns the change handlers off for the writes below, which would otherwise call back
            // into the controller and re-enter this method.
            FirstInLine = false;
            ItsStopFreqMhz = ItsHardwareConfigurationController.ItsStopFrequencyMhz;
            ItsStartFreqMhz = ItsHardwareConfigurationController.ItsStartFrequencyMhz;
            ItsStepSizeKhz = ItsHardwareConfigurationController.ItsStepSizeKhz;
            ItsDwellTime = ItsHardwareConfigurationController.ItsDwellTime;
            ItsCenterFreqMhz = ItsHardwareConfigurationController.ItsCenterFrequencyMhz;
            ItsSpanMhz = ItsHardwareConfigurationController.ItsSpanMhz;

            // Because FirstInLine is still false here, OnBandwidthSelectionChanged reverts any
            // selection change this rebinding raises to the stored index.
            bandwidthComboBox.DataSource = ItsHardwareConfigurationController.ItsBandWidthArray;
            FirstInLine = true;
            // Expects an active device, and leaves Apply as it was when that device reports
            // WiSpyNone hardware.
            DeviceIdentifier identifier = ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier;
            if (identifier.ItsHardwareVersion != WiSpy.Enums.HardwareVersion.WiSpyNone)
            {
                applyButton.Enabled = true;
            }
        }

        /// <summary>
        /// Center, start, stop, span and dwell edits all follow this pattern: ignore the event
        /// unless FirstInLine is true, push the new value into the controller, then refresh every
        /// field from it.
        /// </summary>
        private void OnCenterFrequencyChanged(object sender, EventArgs e)
        {
            if (FirstInLine)
            {
                ItsHardwareConfigurationController.SetNewCenterFrequencyMhz(centerNumeric.Value);
                RefreshFromController();
            }
        }

        /// <summary>
        /// The published range is read from the start and stop controls, and the config sent with
        /// it is ItsWorkingConfiguration.
        /// </summary>
        private void PublishZoomToConfig(IDeviceConfig config)
        {
            itsEventAggregator.GetEvent<ZoomToNewConfigEvent>().Publish(new FrequencyRangeEventArgs((float)ItsStartFreqMhz,
                (float)ItsStopFreqMhz, ItsWorkingConfiguration));
            FirstInLine = true;
        }

        /// <summary>
        /// Skips null configs and those named exactly "Auto", lists a config only when it can be
        /// applied to the active device, and selects the entry whose display name matches the
        /// device's current config. Selecting raises SelectedIndexChanged, which runs
        /// OnConfigSelectionChanged. Items are not deduplicated, so a user config sharing a
        /// preset's display name appears twice.
        /// </summary>
        private void AddConfigToComboBox(ComboBox comboBox, IDeviceConfig config, IDeviceConfig currentConfig)
        {
            if (config == null)
            {
                return;
            }

            if (config.ItsName.Equals("Auto"))
            {
                return;
            }

            string displayName = GetDisplayName(config.ItsName);
            string currentDisplayName = GetDisplayName(currentConfig.ItsName);

            if (config.CanBeAppliedToDevice(ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier))
            {
                comboBox.Items.Add(displayName);
            }

            if (displayName.Equals(currentDisplayName))
            {
                comboBox.SelectedItem = displayName;
            }
        }

        /// <summary>
        /// Builds a fresh config from the controls rather than sending the controller's config. It
        /// then records it as the working configuration, publishes it and caches its display name,
        /// so later Apply or Save As calls reuse that name until the next edit clears it.
        /// </summary>
        private void OnApplyClicked(object sender, EventArgs e)
        {
            IDeviceConfig ItsOldConfig = CreateConfigFromView();
            ItsWorkingConfiguration = ItsOldConfig;
            PublishZoomToConfig(ItsWorkingConfiguration);
            ConfigName = GetDisplayName(ItsWorkingConfiguration.ItsName);

            applyButton.Enabled = false;
        }

        /// <summary>
        /// Only digit keys from the top row or the keypad enable Apply, and only when the hardware
        /// is not WiSpyNone. Arrows, Backspace, Delete and the decimal point do not enable it here;
        /// the value change then enables it through RefreshFromController.
        /// </summary>
        private void OnNumericKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||
                e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)
            {
                DeviceIdentifier identifier = ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier;
                if (identifier.ItsHardwareVersion != WiSpy.Enums.HardwareVersion.WiSpyNone)
                {
                    applyButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Searches only user configs, so presets cannot be deleted, matching by display name
        /// against the combo text. The file is rewritten and the combo rebuilt even when nothing
        /// matched.
        /// </summary>
        private void OnDeleteClicked(object sender, EventArgs e)
        {
            foreach (IDeviceConfig ItsConfig in UserCreatedConfigurations)
            {
                if (GetDisplayName(ItsConfig.ItsName).Equals(configComboBox.Text))
                {
                    UserCreatedConfigurations.Remove(ItsConfig);
                    ItsConfigurationsList.Remove(ItsConfig);
                    ConfigurationDeletedEvent.Raise(this, new ConfigurationListChangedEventArgs(ItsConfig));
                    // Leaving the loop right after the removal stops the enumeration over a list
                    // that has just changed, which a List<T> enumerator rejects with
                    // InvalidOperationException.
                    break;
                }
            }

            SaveConfigurations(UserCreatedConfigurations, ConfigurationSaveFile);
            PopulateConfigComboBox();
        }

        private void OnActiveSessionSwapped(SessionStateContainer container)
        {
            ReloadConfigurations();
        }

        private void OnSweepDeviceListUpdated(IList<ISweepDevice> devices)
        {
            ReloadConfigurations();
        }

        private void OnSweepDeviceInitialized(DeviceManagerEventArgs args)
        {
            ReloadConfigurations();
        }

        /// <summary>
        /// Does nothing without an active device or when its current config is named "N/A".
        /// Otherwise the presets for the device replace the list, and its setter fills the combo.
        /// User configs are then loaded from disk, and the combo is rebuilt so it includes them.
        /// Last, the view is loaded from the device's current config, which hides it when that
        /// config is null.
        /// </summary>
        private void ReloadConfigurations()
        {
            ISweepDevice ItsSweepDevice = ItsSweepDeviceManager.ItsActiveSweepDevice;
            if (ItsSweepDevice != null)
            {
                string ItsName;
                IDeviceConfig ItsConfig = ItsSweepDevice.ItsDeviceConfig;
                if (ItsConfig != null)
                {
                    ItsName = ItsConfig.ItsName;
                }
                else
                {
                    ItsName = null;
                }

                if (ItsName == "N/A")
                {
                    return;
                }

                DeviceIdentifier ItsIdentifier = ItsSweepDevice.ItsDeviceIdentifier;
                ItsConfigurationsList = SweepDeviceConfigFactory.GetAllPresetConfigsForDevice(ItsIdentifier);
                UserCreatedConfigurations = LoadConfigurations(ConfigurationSaveFile);
                PopulateConfigComboBox();
                UpdateView(ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceConfig);
            }
        }

        /// <summary>
        /// ItsDwellTime scales the control value by 100 before it reaches the controller.
        /// </summary>
        private void OnDwellTimeChanged(object sender, EventArgs e)
        {
            if (FirstInLine)
            {
                ItsHardwareConfigurationController.SetNewDwellTime(ItsDwellTime);
                RefreshFromController();
            }
        }

        /// <summary>
        /// For the two hardware models whose dwell field is hidden, focus is taken off the control
        /// as soon as it arrives, so keyboard entry cannot reach it. The null-conditional checks
        /// make this a no-op without an active device.
        /// </summary>
        private void OnDwellGotFocus(object sender, EventArgs e)
        {
            if (ItsSweepDeviceManager.ItsActiveSweepDevice?.ItsDeviceIdentifier.ItsHardwareVersion == WiSpy.Enums.HardwareVersion.WiSpydBm ||
                ItsSweepDeviceManager.ItsActiveSweepDevice?.ItsDeviceIdentifier.ItsHardwareVersion == WiSpy.Enums.HardwareVersion.WiSpydBJ)
            {
                ActiveControl = null;
            }
        }

        /// <summary>
        /// Keeps a name already cached by selection or Apply; otherwise it builds one from the
        /// current start and stop values in the form "&lt;start&gt; MHz -- &lt;stop&gt; MHz Sweep"
        /// and caches it. Requires an active device.
        /// </summary>
        private IDeviceConfig CreateConfigFromView()
        {
            DeviceIdentifier ItsConfigId = ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier;

            if (ConfigName == null)
            {
                ConfigName = $"{ItsStartFreqMhz} MHz -- {ItsStopFreqMhz} MHz Sweep";
            }

            // Start, stop and step are cast from decimal to float and dwell to byte. The bandwidth
            // comes straight from the combo selection, because OnBandwidthSelectionChanged does
            // not pass the chosen bandwidth to the controller.
            return SweepDeviceConfigFactory.CreateConfigFromPresetConfig(
                new PresetConfig(ItsConfigId, ConfigName,
                    (float)ItsStartFreqMhz, (float)ItsStopFreqMhz,
                    (float)ItsStepSizeKhz, ItsBandwidthKhz,
                    (byte)ItsDwellTime, (byte)SweepConfigTag, 0, true));
        }

        /// <summary>
        /// Checks presets first and user configs second and stops at the first hit, so a user
        /// config sharing a preset's display name resolves to the preset. No match leaves the view
        /// unchanged.
        /// </summary>
        private void OnConfigSelectionChanged(object sender, EventArgs e)
        {
            foreach (IDeviceConfig ItsConfig in ItsConfigurationsList)
            {
                if (GetDisplayName(ItsConfig.ItsName).Equals(configComboBox.SelectedItem))
                {
                    SelectConfiguration(ItsConfig);
                    return;
                }
            }

            foreach (IDeviceConfig ItsConfig in UserCreatedConfigurations)
            {
                if (GetDisplayName(ItsConfig.ItsName).Equals(configComboBox.SelectedItem))
                {
                    SelectConfiguration(ItsConfig);
                    return;
                }
            }
        }

        private void OnButtonMouseEnter(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = Color.DarkGray;
        }

        private void OnButtonMouseLeave(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = itsStyleProvider.ItsDisplayColorScheme.ItsBackColor;
        }

        /// <summary>
        /// Resolves the StyleProvider from the Ninject kernel before ApplyColorScheme and the
        /// mouse-leave handler read it, and registers this control as the controller's view.
        /// </summary>
        private void SetChromeStyle()
        {
            itsStyleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();
            ResetColorScheme();
            HookEvents();

            ItsHardwareConfigurationController.ItsView = this;
        }

        public void ResetColorScheme()
        {
            ApplyColorScheme();
        }

        /// <summary>
        /// Only the group box, labels and the two image buttons follow the scheme; Apply and
        /// Default keep system styling.
        /// </summary>
        private void ApplyColorScheme()
        {
            configGroupBox.BackColor = itsStyleProvider.ItsDisplayColorScheme.ItsBackColor;
            configGroupBox.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            configGroupBox.BorderColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            configurationLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            centerLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            startLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            stopLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            stepSizeLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            bandwidthLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            dwellLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            hiddenSpanLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            saveAsButton.FlatAppearance.CheckedBackColor = itsStyleProvider.ItsDisplayColorScheme.ItsBackColor;
            saveAsButton.BackColor = itsStyleProvider.ItsDisplayColorScheme.ItsBackColor;
            deleteButton.FlatAppearance.CheckedBackColor = itsStyleProvider.ItsDisplayColorScheme.ItsBackColor;
            deleteButton.BackColor = itsStyleProvider.ItsDisplayColorScheme.ItsBackColor;
        }

        /// <summary>
        /// Discards unapplied edits by reloading the view from the config the active device
        /// currently holds.
        /// </summary>
        private void OnDefaultClicked(object sender, EventArgs e)
        {
            applyButton.Enabled = false;
            UpdateView(ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceConfig);
        }

        /// <summary>
        /// Apply is enabled only when the selection moved away from the stored index and the
        /// hardware is not WiSpyNone. With FirstInLine true the new index becomes the baseline and
        /// the fields are refreshed. Otherwise the selection is forced back, so changes raised
        /// during programmatic updates do not stick.
        /// </summary>
        private void OnBandwidthSelectionChanged(object sender, EventArgs e)
        {
            DeviceIdentifier ItsIdentifier = ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier;
            if (bandwidthComboBox.SelectedIndex != ItsBandwidthIndex)
            {
                if (ItsIdentifier.ItsHardwareVersion != WiSpy.Enums.HardwareVersion.WiSpyNone)
                {
                    applyButton.Enabled = true;
                }
            }

            if (FirstInLine)
            {
                ItsBandwidthIndex = bandwidthComboBox.SelectedIndex;
                RefreshFromController();
            }
            else
            {
                bandwidthComboBox.SelectedIndex = ItsBandwidthIndex;
            }
        }

        /// <summary>
        /// Returns an empty list when the file is missing. Each CSV row holds name, start Hz, stop
        /// Hz, step Hz, filter bandwidth Hz, dwell, dither steps, config tag and squelch flag, the
        /// order SaveConfigurations writes, and becomes a config for the active device.
        /// </summary>
        private IList<IDeviceConfig> LoadConfigurations(string fileName)
        {

            List<IDeviceConfig> ItsConfigList = new List<IDeviceConfig>();
            if (!File.Exists(fileName))
            {
                return ItsConfigList;
            }

            try
            {
                using (CsvFileReader ItsReader = new CsvFileReader(fileName))
                {
                    CsvRow ItsRow = new CsvRow();
                    while (ItsReader.ReadRow(ItsRow))
                    {
                        // Every row is bound to the active device's identifier, so saved configs
                        // attach to whichever device is active when they are loaded.
                        DeviceIdentifier ItsId = ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier;
                        string ItsName = ItsRow[0];
                        // Frequencies go from Hz to MHz and step and bandwidth from Hz to kHz:
                        // "2400000000" gives 2400 MHz and "375000" gives 375 kHz, the units
                        // CreateConfigFromView passes to PresetConfig.
                        float ItsStartFreq = Convert.ToSingle(ItsRow[1], CultureInfo.InvariantCulture) / 1000000;
                        float ItsStopFreq = Convert.ToSingle(ItsRow[2], CultureInfo.InvariantCulture) / 1000000;
                        float ItsStepSize = Convert.ToSingle(ItsRow[3], CultureInfo.InvariantCulture) / 1000;
                        float ItsBandwidth = Convert.ToSingle(ItsRow[4], CultureInfo.InvariantCulture) / 1000;
                        // Convert.ToByte throws OverflowException above 255 and FormatException
                        // for non-numeric text; only the FormatException is caught below.
                        byte ItsDwellTime = Convert.ToByte(ItsRow[5]);
                        byte ItsDitherSteps = Convert.ToByte(ItsRow[6]);
                        byte ItsSweepConfigTag = Convert.ToByte(ItsRow[7]);
                        bool ItsSquelch = Convert.ToBoolean(ItsRow[8]);
                        PresetConfig ItsPreset = new PresetConfig(ItsId, ItsName, ItsStartFreq, ItsStopFreq, ItsStepSize, ItsBandwidth, ItsDwellTime, ItsDitherSteps, ItsSweepConfigTag, ItsSquelch);
                        ItsConfigList.Add(SweepDeviceConfigFactory.CreateConfigFromPresetConfig(ItsPreset));
                    }
                }
            }
            catch (FormatException e)
            {
                // A FormatException from any row switches to reading the whole file as a
                // binary-serialized List<ISweepSettings>. Rows parsed before the failure stay in
                // the list unless deserialization succeeds and replaces it.
                System.Diagnostics.Trace.TraceWarning(e.Message);
                try
                {
                    using (FileStream ItsFileIn = File.OpenRead(fileName))
                    {
                        BinaryFormatter binfor = new BinaryFormatter();
                        List<ISweepSettings> ItsSSList = (List<ISweepSettings>)binfor.Deserialize(ItsFileIn);
                        ItsConfigList = new List<IDeviceConfig>();
                        foreach (ISweepSettings ss in ItsSSList)
                        {
                            // Start is converted from Hz to kHz, so 2400000000 Hz becomes 2400000
                            // kHz; readings and step size are cast to ushort, and bandwidth to
                            // uint.
                            DeviceConfigAuto ItsDevConfig = new DeviceConfigAuto
                            {
                                ItsStartFreqKhz = ss.MyStartFrequencyHz / 1000f,
                                ItsPointsPerSweep = (ushort)ss.MyReadingsPerSweep,
                                ItsStepSizeHz = (ushort)ss.MyStepSizeHz,
                                ItsFilterBwHz = (uint)ss.MyResolutionBandwidthHz,
                                ItsDwellTime = ss.MyDwellTime,
                                ItsDitherSteps = ss.MyDitherSteps,
                                ItsConfigTag = ss.MySweepConfigTag,
                            };
                            ItsConfigList.Add(ItsDevConfig);
                        }
                    }
                }
                catch (SerializationException se)
                {
                    System.Diagnostics.Trace.TraceWarning(se.Message);
                }
                finally
                {
                    // Runs whether or not deserialization worked, renaming the file with an ".old"
                    // suffix, so the next load finds no file and returns an empty list until
                    // SaveConfigurations writes a new one.
                    FileManager.MoveFile(fileName, fileName + ".old");
                }
            }
            return ItsConfigList;
        }

        /// <summary>
        /// Proposes the view's config name in the naming dialog and does nothing unless the result
        /// is OK. An existing user config with the same display name is replaced, which keeps user
        /// names unique. The list is then written to disk, the combo is rebuilt and pointed at the
        /// new entry, and ConfigurationSavedEvent is raised.
        /// </summary>
        private void OnSaveAsClicked(object sender, EventArgs e)
        {
            IDeviceConfig ItsesConfig = CreateConfigFromView();
            string ItsName = GetDisplayName(ItsesConfig.ItsName);
            HardwareConfigurationNameForm ItsForm = new HardwareConfigurationNameForm(ItsName);
            ItsForm.ShowDialog();

            if (ItsForm.DialogResult != DialogResult.OK)
            {
                return;
            }

            // ToList gives access to List<T>.Find; the match itself is then removed from the
            // original list.
            IDeviceConfig TempDevConfig = UserCreatedConfigurations.ToList().Find(delegate (IDeviceConfig ItsConfig)
            {
                return GetDisplayName(ItsConfig.ItsName) == ItsForm.ConfigName;
            });
            if (TempDevConfig != null)
            {
                UserCreatedConfigurations.Remove(TempDevConfig);
            }

            ItsesConfig.ItsName = ItsForm.ConfigName;
            UserCreatedConfigurations.Add(ItsesConfig);

            SaveConfigurations(UserCreatedConfigurations, ConfigurationSaveFile);
            PopulateConfigComboBox();
            // Assigning Text on a DropDownList combo selects the matching item if it was listed,
            // which raises OnConfigSelectionChanged.
            ConfigName = configComboBox.Text = ItsesConfig.ItsName;
            ConfigurationSavedEvent.Raise(this, new ConfigurationListChangedEventArgs(ItsesConfig));
        }

        /// <summary>
        /// Writes one row per config, with the name stored in its display form. Frequencies, step,
        /// bandwidth and dwell use invariant culture to match the invariant parsing in
        /// LoadConfigurations.
        /// </summary>
        private void SaveConfigurations(IEnumerable<IDeviceConfig> configs, string fileName)
        {
            using (CsvFileWriter ItsWriter = new CsvFileWriter(fileName))
            {
                foreach (IDeviceConfig ItsConfig in configs)
                {
                    CsvRow ItsRow = new CsvRow();
                    ItsRow.Add(GetDisplayName(ItsConfig.ItsName));
                    // Frequencies are cast to float before writing, so the stored text is the
                    // float's invariant representation.
                    ItsRow.Add(((float)ItsConfig.ItsStartFreqHz).ToString(CultureInfo.InvariantCulture));
                    ItsRow.Add(((float)ItsConfig.ItsStopFreqHz).ToString(CultureInfo.InvariantCulture));
                    ItsRow.Add(ItsConfig.ItsStepSizeHz.ToString(CultureInfo.InvariantCulture));
                    ItsRow.Add(ItsConfig.ItsFilterBwHz.ToString(CultureInfo.InvariantCulture));
                    ItsRow.Add(ItsConfig.ItsDwellTime.ToString(CultureInfo.InvariantCulture));
                    ItsRow.Add(ItsConfig.ItsDitherSteps.ToString());
                    ItsRow.Add(ItsConfig.ItsConfigTag.ToString());
                    ItsRow.Add(ItsConfig.ItsSquelchFlag.ToString());
                    ItsWriter.WriteRow(ItsRow);
                }
            }
        }

        /// <summary>
        /// A true FirstInLine is required, as with the other numeric handlers, so refresh writes do
        /// not loop back here.
        /// </summary>
        private void OnSpanChanged(object sender, EventArgs e)
        {
            if (!FirstInLine)
            {
                return;
            }

            ItsHardwareConfigurationController.SetNewSpanMhz(spanNumeric.Value, true);
            RefreshFromController();
        }

        private void OnStartFrequencyChanged(object sender, EventArgs e)
        {
            if (!FirstInLine)
            {
                return;
            }

            ItsHardwareConfigurationController.SetNewStartFrequencyMhz(startNumeric.Value);
            RefreshFromController();
        }

        private void OnStepSizeChanged(object sender, EventArgs e)
        {
            if (!FirstInLine)
            {
                return;
            }

            // RBW tracks step size at 1.25 times: a 300 kHz step gives 375 kHz. That value is
            // pushed to the controller and selected in the bandwidth combo.
            float ItsNewRbw = (float)ItsStepSizeKhz * 1.25f;
            ItsHardwareConfigurationController.SetNewStepSizeKhz(stepSizeNumeric.Value);
            ItsHardwareConfigurationController.SetNewBandwidthKhz(ItsNewRbw);
            // Setting SelectedIndex raises OnBandwidthSelectionChanged; since FirstInLine is true
            // here, that handler stores the index and refreshes.
            ItsBandwidthIndex = ItsHardwareConfigurationController.GetBandwidthIndex(ItsNewRbw);
            bandwidthComboBox.SelectedIndex = ItsBandwidthIndex;
            ItsBandwidthKhz = ItsNewRbw;
            RefreshFromController();
        }

        private void OnStopFrequencyChanged(object sender, EventArgs e)
        {
            if (!FirstInLine)
            {
                return;
            }

            ItsHardwareConfigurationController.SetNewStopFrequencyMhz(stopNumeric.Value);
            RefreshFromController();
        }

        /// <summary>
        /// Drops the three subscriptions made by HookEvents, using the tokens it stored.
        /// </summary>
        private void UnhookEvents()
        {
            itsEventAggregator.GetEvent<ActiveSessionSwappedEvent>().Unsubscribe(itsSessionSwappedToken);
            itsEventAggregator.GetEvent<SweepDeviceListUpdatedEvent>().Unsubscribe(itsDeviceListUpdatedToken);
            itsEventAggregator.GetEvent<SweepDeviceInitializedEvent>().Unsubscribe(itsDeviceInitializedToken);
        }

        /// <summary>
        /// Leaves the combo empty when the active device has no current config, and requires an
        /// active device. Presets are added before user configs, which sets the display order.
        /// </summary>
        private void PopulateConfigComboBox()
        {
            configComboBox.Text = "";
            ISweepDevice ItsSndDvc = ItsSweepDeviceManager.ItsActiveSweepDevice;
            configComboBox.Items.Clear();
            IDeviceConfig ItsCurrentConfig = ItsSndDvc.ItsDeviceConfig;
            if (ItsCurrentConfig != null)
            {
                foreach (IDeviceConfig ItsConfig in ItsConfigurationsList)
                {
                    AddConfigToComboBox(configComboBox, ItsConfig, ItsCurrentConfig);
                }

                foreach (IDeviceConfig ItsConfig in UserCreatedConfigurations)
                {
                    AddConfigToComboBox(configComboBox, ItsConfig, ItsCurrentConfig);
                }
            }
        }

        /// <summary>
        /// Looks the config name up as a resource key and uses the resource text when it exists and
        /// is not blank. Otherwise the name is returned unchanged, as for a user name with no
        /// resource entry.
        /// </summary>
        private string GetDisplayName(string configName)
        {
            string ItsItsDisplayConfigName = RalnoVan.Resources.Properties.Resources.ResourceManager.GetString(configName);
            if (!string.IsNullOrWhiteSpace(ItsItsDisplayConfigName))
            {
                return ItsItsDisplayConfigName;
            }

            return configName;
        }

        /// <summary>
        /// Reselecting the working configuration does nothing. Otherwise the view is reloaded from
        /// the config and its name is cached. Apply is enabled only after UpdateView, which ends by
        /// disabling it, so this order must stay.
        /// </summary>
        private void SelectConfiguration(IDeviceConfig config)
        {
            if (config.Equals(ItsWorkingConfiguration))
            {
                return;
            }

            DeviceIdentifier ItsIdentifier = ItsSweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier;

            ItsWorkingConfiguration = config;
            UpdateView(config);
            ConfigName = GetDisplayName(config.ItsName);
            if (ItsIdentifier.ItsHardwareVersion != WiSpy.Enums.HardwareVersion.WiSpyNone)
            {
                applyButton.Enabled = true;
            }
        }

        /// <summary>
        /// With disposing true, the aggregator subscriptions are dropped before the designer
        /// components, so no event reaches a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnhookEvents();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires their handlers. Each numeric's ValueChanged
        /// also fires on programmatic writes, which is why those handlers check FirstInLine. The
        /// hidden span label and numeric stay hidden and have no handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HardwareConfigurationView));
            saveMenuItem = new ToolStripMenuItem();
            configGroupBox = new ColorGroupBox();
            bandwidthComboBox = new ComboBox();
            bandwidthLabel = new Label();
            hiddenSpanLabel = new Label();
            hiddenSpanNumeric = new NumericUpDown();
            applyButton = new Button();
            deleteButton = new Button();
            saveAsButton = new Button();
            defaultButton = new Button();
            dwellLabel = new Label();
            stepSizeLabel = new Label();
            stopLabel = new Label();
            startLabel = new Label();
            centerLabel = new Label();
            configurationLabel = new Label();
            configComboBox = new ComboBox();
            dwellNumeric = new NumericUpDown();
            stepSizeNumeric = new NumericUpDown();
            stopNumeric = new NumericUpDown();
            startNumeric = new NumericUpDown();
            spanNumeric = new NumericUpDown();
            centerNumeric = new NumericUpDown();
            configGroupBox.SuspendLayout();
            ((ISupportInitialize)hiddenSpanNumeric).BeginInit();
            ((ISupportInitialize)dwellNumeric).BeginInit();
            ((ISupportInitialize)stepSizeNumeric).BeginInit();
            ((ISupportInitialize)stopNumeric).BeginInit();
            ((ISupportInitialize)startNumeric).BeginInit();
            ((ISupportInitialize)spanNumeric).BeginInit();
            ((ISupportInitialize)centerNumeric).BeginInit();
            SuspendLayout();
            // 
            // Save_Btn
            // 
            saveMenuItem.Name = "Save_Btn";
            saveMenuItem.Size = new Size(175, 22);
            saveMenuItem.Text = "Save Configurations...";
            // 
            // ColGroup_Config
            // 
            configGroupBox.BackColor = Color.Black;
            configGroupBox.BorderColor = Color.Gray;
            configGroupBox.Controls.Add(bandwidthComboBox);
            configGroupBox.Controls.Add(bandwidthLabel);
            configGroupBox.Controls.Add(hiddenSpanLabel);
            configGroupBox.Controls.Add(hiddenSpanNumeric);
            configGroupBox.Controls.Add(applyButton);
            configGroupBox.Controls.Add(deleteButton);
            configGroupBox.Controls.Add(saveAsButton);
            configGroupBox.Controls.Add(defaultButton);
            configGroupBox.Controls.Add(dwellLabel);
            configGroupBox.Controls.Add(stepSizeLabel);
            configGroupBox.Controls.Add(stopLabel);
            configGroupBox.Controls.Add(startLabel);
            configGroupBox.Controls.Add(centerLabel);
            configGroupBox.Controls.Add(configurationLabel);
            configGroupBox.Controls.Add(configComboBox);
            configGroupBox.Controls.Add(dwellNumeric);
            configGroupBox.Controls.Add(stepSizeNumeric);
            configGroupBox.Controls.Add(stopNumeric);
            configGroupBox.Controls.Add(startNumeric);
            configGroupBox.Controls.Add(spanNumeric);
            configGroupBox.Controls.Add(centerNumeric);
            configGroupBox.Dock = DockStyle.Fill;
            configGroupBox.ForeColor = Color.Gray;
            configGroupBox.Location = new Point(0, 0);
            configGroupBox.MinimumSize = new Size(525, 185);
            configGroupBox.Name = "ColGroup_Config";
            configGroupBox.Size = new Size(525, 185);
            configGroupBox.TabIndex = 0;
            configGroupBox.TabStop = false;
            configGroupBox.Text = "Hardware Configuration";
            // 
            // lbl_Bandwidth
            // 
            bandwidthComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            bandwidthComboBox.FormattingEnabled = true;
            bandwidthComboBox.Location = new Point(28, 134);
            bandwidthComboBox.MaxDropDownItems = 16;
            bandwidthComboBox.Name = "lbl_Bandwidth";
            bandwidthComboBox.Size = new Size(70, 21);
            bandwidthComboBox.TabIndex = 11;
            bandwidthComboBox.SelectedIndexChanged += new EventHandler(OnBandwidthSelectionChanged);
            // 
            // lbl_bandwidth
            // 
            bandwidthLabel.AutoSize = true;
            bandwidthLabel.Location = new Point(28, 119);
            bandwidthLabel.Name = "lbl_bandwidth";
            bandwidthLabel.Size = new Size(79, 13);
            bandwidthLabel.TabIndex = 14;
            bandwidthLabel.Text = "Width (kHz)";
            // 
            // lbl_spn
            // 
            hiddenSpanLabel.AutoSize = true;
            hiddenSpanLabel.Location = new Point(210, 73);
            hiddenSpanLabel.Name = "lbl_spn";
            hiddenSpanLabel.Size = new Size(71, 13);
            hiddenSpanLabel.TabIndex = 0;
            hiddenSpanLabel.Text = "Span (MHz)";
            hiddenSpanLabel.Visible = false;
            // 
            // nud_spn
            // 
            hiddenSpanNumeric.Location = new Point(210, 89);
            hiddenSpanNumeric.Maximum = new decimal(new int[]
            {
                16,
                0,
                0,
                0
            });
            hiddenSpanNumeric.Minimum = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            hiddenSpanNumeric.Name = "nud_spn";
            hiddenSpanNumeric.Size = new Size(70, 20);
            hiddenSpanNumeric.TabIndex = 11;
            hiddenSpanNumeric.TextAlign = HorizontalAlignment.Right;
            hiddenSpanNumeric.Value = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            hiddenSpanNumeric.Visible = false;
            // 
            // btn_Apply
            // 
            applyButton.Enabled = false;
            applyButton.FlatStyle = FlatStyle.System;
            applyButton.ForeColor = Color.Black;
            applyButton.Location = new Point(326, 134);
            applyButton.Name = "btn_Apply";
            applyButton.Size = new Size(75, 23);
            applyButton.TabIndex = 12;
            applyButton.Text = "Apply";
            applyButton.UseVisualStyleBackColor = true;
            applyButton.Click += new EventHandler(OnApplyClicked);
            // 
            // btn_Save
            // 
            deleteButton.BackColor = Color.Transparent;
            deleteButton.Cursor = Cursors.Hand;
            deleteButton.FlatAppearance.BorderSize = 0;
            deleteButton.FlatStyle = FlatStyle.Flat;
            deleteButton.ForeColor = Color.Transparent;
            deleteButton.Image = (Image)resources.GetObject("btn_Save.Image");
            deleteButton.Location = new Point(472, 71);
            deleteButton.Name = "btn_Save";
            deleteButton.Size = new Size(25, 25);
            deleteButton.TabIndex = 3;
            deleteButton.UseVisualStyleBackColor = true;
            deleteButton.Click += new EventHandler(OnDeleteClicked);
            deleteButton.MouseEnter += new EventHandler(OnButtonMouseEnter);
            deleteButton.MouseLeave += new EventHandler(OnButtonMouseLeave);
            // 
            // btn_SaveAs
            // 
            saveAsButton.BackColor = Color.Transparent;
            saveAsButton.Cursor = Cursors.Hand;
            saveAsButton.FlatAppearance.BorderSize = 0;
            saveAsButton.FlatStyle = FlatStyle.Flat;
            saveAsButton.ForeColor = Color.Transparent;
            saveAsButton.Image = (Image)resources.GetObject("btn_SaveAs.Image");
            saveAsButton.Location = new Point(442, 71);
            saveAsButton.Name = "btn_SaveAs";
            saveAsButton.Size = new Size(25, 25);
            saveAsButton.TabIndex = 2;
            saveAsButton.UseVisualStyleBackColor = false;
            saveAsButton.Click += new EventHandler(OnSaveAsClicked);
            saveAsButton.MouseEnter += new EventHandler(OnButtonMouseEnter);
            saveAsButton.MouseLeave += new EventHandler(OnButtonMouseLeave);
            // 
            // btn_Default
            // 
            defaultButton.FlatStyle = FlatStyle.System;
            defaultButton.ForeColor = Color.Black;
            defaultButton.Location = new Point(422, 134);
            defaultButton.Name = "btn_Default";
            defaultButton.Size = new Size(75, 23);
            defaultButton.TabIndex = 13;
            defaultButton.Text = "Default";
            defaultButton.UseVisualStyleBackColor = true;
            defaultButton.Click += new EventHandler(OnDefaultClicked);
            // 
            // lbl_dwl
            // 
            dwellLabel.AutoSize = true;
            dwellLabel.Location = new Point(118, 119);
            dwellLabel.Name = "lbl_dwl";
            dwellLabel.Size = new Size(55, 13);
            dwellLabel.TabIndex = 0;
            dwellLabel.Text = "Dwell (ms)";
            // 
            // lbl_cfr
            // 
            stepSizeLabel.AutoSize = true;
            stepSizeLabel.Location = new Point(210, 27);
            stepSizeLabel.Name = "lbl_cfr";
            stepSizeLabel.Size = new Size(58, 13);
            stepSizeLabel.TabIndex = 0;
            stepSizeLabel.Text = "RBW (kHz)";
            // 
            // lbl_sta
            // 
            stopLabel.AutoSize = true;
            stopLabel.Location = new Point(118, 27);
            stopLabel.Name = "lbl_sta";
            stopLabel.Size = new Size(60, 13);
            stopLabel.TabIndex = 0;
            stopLabel.Text = "Stop (MHz)";
            // 
            // lbl_stp
            // 
            startLabel.AutoSize = true;
            startLabel.Location = new Point(28, 27);
            startLabel.Name = "lbl_stp";
            startLabel.Size = new Size(60, 13);
            startLabel.TabIndex = 0;
            startLabel.Text = "Start (MHz)";
            // 
            // lblr_cfr
            // 
            centerLabel.AutoSize = true;
            centerLabel.Location = new Point(118, 73);
            centerLabel.Name = "lblr_cfr";
            centerLabel.Size = new Size(63, 13);
            centerLabel.TabIndex = 0;
            centerLabel.Text = "Center (MHz)";
            // 
            // lbl_cfg
            // 
            configurationLabel.AutoSize = true;
            configurationLabel.Location = new Point(28, 73);
            configurationLabel.Name = "lbl_cfg";
            configurationLabel.Size = new Size(69, 13);
            configurationLabel.TabIndex = 0;
            configurationLabel.Text = "Configuration";
            // 
            // cmb_Config
            // 
            configComboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            configComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            configComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            configComboBox.FormattingEnabled = true;
            configComboBox.Location = new Point(326, 44);
            configComboBox.Name = "cmb_Config";
            configComboBox.Size = new Size(171, 21);
            configComboBox.TabIndex = 1;
            configComboBox.SelectedIndexChanged += new EventHandler(OnConfigSelectionChanged);
            // 
            // nud_Dwell
            // 
            dwellNumeric.DecimalPlaces = 2;
            dwellNumeric.Increment = new decimal(new int[]
            {
                1,
                0,
                0,
                131072
            });
            dwellNumeric.Location = new Point(118, 134);
            dwellNumeric.Maximum = new decimal(new int[]
            {
                255,
                0,
                0,
                131072
            });
            dwellNumeric.Minimum = new decimal(new int[]
            {
                2,
                0,
                0,
                131072
            });
            dwellNumeric.Name = "nud_Dwell";
            dwellNumeric.Size = new Size(70, 20);
            dwellNumeric.TabIndex = 10;
            dwellNumeric.TextAlign = HorizontalAlignment.Right;
            dwellNumeric.Value = new decimal(new int[]
            {
                2,
                0,
                0,
                131072
            });
            dwellNumeric.ValueChanged += new EventHandler(OnDwellTimeChanged);
            dwellNumeric.GotFocus += new EventHandler(OnDwellGotFocus);
            dwellNumeric.KeyDown += new KeyEventHandler(OnNumericKeyDown);
            // 
            // nud_Rbw
            // 
            stepSizeNumeric.DecimalPlaces = 3;
            stepSizeNumeric.Increment = new decimal(new int[]
            {
                10,
                0,
                0,
                0
            });
            stepSizeNumeric.Location = new Point(210, 44);
            stepSizeNumeric.Maximum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                0
            });
            stepSizeNumeric.Minimum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                -2147483648
            });
            stepSizeNumeric.Name = "nud_Rbw";
            stepSizeNumeric.Size = new Size(70, 20);
            stepSizeNumeric.TabIndex = 9;
            stepSizeNumeric.TextAlign = HorizontalAlignment.Right;
            stepSizeNumeric.Value = new decimal(new int[]
            {
                300,
                0,
                0,
                0
            });
            stepSizeNumeric.ValueChanged += new EventHandler(OnStepSizeChanged);
            stepSizeNumeric.KeyDown += new KeyEventHandler(OnNumericKeyDown);
            // 
            // nud_Sta
            // 
            stopNumeric.DecimalPlaces = 1;
            stopNumeric.Increment = new decimal(new int[]
            {
                5,
                0,
                0,
                0
            });
            stopNumeric.Location = new Point(119, 44);
            stopNumeric.Maximum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                0
            });
            stopNumeric.Minimum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                -2147483648
            });
            stopNumeric.Name = "nud_Sta";
            stopNumeric.Size = new Size(70, 20);
            stopNumeric.TabIndex = 8;
            stopNumeric.TextAlign = HorizontalAlignment.Right;
            stopNumeric.Value = new decimal(new int[]
            {
                2300,
                0,
                0,
                0
            });
            stopNumeric.ValueChanged += new EventHandler(OnStopFrequencyChanged);
            stopNumeric.KeyDown += new KeyEventHandler(OnNumericKeyDown);
            // 
            // nud_Stp
            // 
            startNumeric.DecimalPlaces = 1;
            startNumeric.Increment = new decimal(new int[]
            {
                5,
                0,
                0,
                0
            });
            startNumeric.Location = new Point(28, 44);
            startNumeric.Maximum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                0
            });
            startNumeric.Minimum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                -2147483648
            });
            startNumeric.Name = "nud_Stp";
            startNumeric.Size = new Size(70, 20);
            startNumeric.TabIndex = 7;
            startNumeric.TextAlign = HorizontalAlignment.Right;
            startNumeric.Value = new decimal(new int[]
            {
                2300,
                0,
                0,
                0
            });
            startNumeric.ValueChanged += new EventHandler(OnStartFrequencyChanged);
            startNumeric.KeyDown += new KeyEventHandler(OnNumericKeyDown);
            // 
            // nud_Spn
            // 
            spanNumeric.DecimalPlaces = 1;
            spanNumeric.Increment = new decimal(new int[]
            {
                5,
                0,
                0,
                0
            });
            spanNumeric.Location = new Point(119, 89);
            spanNumeric.Maximum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                0
            });
            spanNumeric.Minimum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                -2147483648
            });
            spanNumeric.Name = "nud_Spn";
            spanNumeric.Size = new Size(70, 20);
            spanNumeric.TabIndex = 5;
            spanNumeric.TextAlign = HorizontalAlignment.Right;
            spanNumeric.ValueChanged += new EventHandler(OnSpanChanged);
            spanNumeric.KeyDown += new KeyEventHandler(OnNumericKeyDown);
            // 
            // nud_Cfr
            // 
            centerNumeric.DecimalPlaces = 1;
            centerNumeric.Increment = new decimal(new int[]
            {
                5,
                0,
                0,
                0
            });
            centerNumeric.Location = new Point(28, 89);
            centerNumeric.Maximum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                0
            });
            centerNumeric.Minimum = new decimal(new int[]
            {
                1000000,
                0,
                0,
                -2147483648
            });
            centerNumeric.Name = "nud_Cfr";
            centerNumeric.Size = new Size(70, 20);
            centerNumeric.TabIndex = 4;
            centerNumeric.TextAlign = HorizontalAlignment.Right;
            centerNumeric.Value = new decimal(new int[]
            {
                2300,
                0,
                0,
                0
            });
            centerNumeric.ValueChanged += new EventHandler(OnCenterFrequencyChanged);
            centerNumeric.KeyDown += new KeyEventHandler(OnNumericKeyDown);
            // 
            // HardwareConfigurationControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Black;
            Controls.Add(configGroupBox);
            Name = "HardwareConfigurationControl";
            Size = new Size(525, 185);
            configGroupBox.ResumeLayout(false);
            configGroupBox.PerformLayout();
            ((ISupportInitialize)hiddenSpanNumeric).EndInit();
            ((ISupportInitialize)dwellNumeric).EndInit();
            ((ISupportInitialize)stepSizeNumeric).EndInit();
            ((ISupportInitialize)stopNumeric).EndInit();
            ((ISupportInitialize)startNumeric).EndInit();
            ((ISupportInitialize)spanNumeric).EndInit();
            ((ISupportInitialize)centerNumeric).EndInit();
            ResumeLayout(false);
        }
    }
}
