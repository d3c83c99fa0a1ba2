/*
 * Builds the overview panel: a toolbar, a range tool strip that starts hidden, and a horizontal
 * splitter with the density view above the waterfall view. Toolbar clicks switch density traces,
 * the overlays, utilization, inspector and networks display, and each change is also written into
 * the persisted user settings. Trace colour drop-downs publish colour and overlay events through
 * the event aggregator, which this control handles itself. Incoming Wi‑Fi data replaces the
 * density view's table under that view's lock. The constructor runs InitializeComponent, then
 * InitializeView, then SubscribeToEvents; Dispose(bool) unsubscribes and saves the splitter ratio,
 * and the host calls InitializeSplitterLocation separately.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Interface;
using RalnoVan.Local.Wifi;
using RalnoVan.Resources.Properties;
using Ninject;

namespace RalnoVan.View
{
	using Settings = RalnoVan.Properties.Settings;

	public partial class OverviewUnit : UserControl
	{
		private TraceColorsMenuItem _averageColorsMenuItem;
		private AbstractColorScheme _colorScheme;
		private TraceColorsMenuItem _currentColorsMenuItem;
		/// <summary>
		/// Backing value for DisplayInspectorButton; it is also read by ApplyToolbarSettings to set
		/// the inspector button's visibility.
		/// </summary>
		private bool _displayInspectorButton;
		private readonly IEventAggregator _eventAggregator;
		private IImageScheme _imageScheme;
		private IAppSettingsAccessor _appSettingsAccessor;
		private TraceColorsMenuItem _maxColorsMenuItem;
		private StyleProvider _styleProvider;
		private readonly SelectedGroupTypeSynchronizer _groupTypeSynchronizer;
		/// <summary>
		/// Subscription tokens are kept so UnsubscribeFromEvents can remove exactly these two
		/// subscriptions.
		/// </summary>
		private SubscriptionToken _wifiDataToken;
		private SubscriptionToken _rangeSelectorToken;
		internal ToolStripSplitButton _averageDensitySwitch;
		private IContainer components;
		internal ToolStripSplitButton _currentDensitySwitch;
		private ToolStripButton _densityToggle;
		private ToolStripButton _inspectorToggle;
		private ToolStripButton _networksToggle;
		private DensityToolView _densityToolView;
		/// <summary>
		/// Comes from the components store rather than InitializeComponent, which only lays it out
		/// and places it in the splitter's top panel.
		/// </summary>
		public DensityView ItsDensityView;
		private GripSplitContainer _statsPanels;
		public WaterfallView ItsWaterfallView;
		internal ToolStripSplitButton _maxDensitySwitch;
		private ToolStrip _playbackToolStrip;
		private ToolStripSeparator _menusSeperator;

		public bool DisplayInspectorButton
		{
			get
			{
				return _displayInspectorButton;
			}
			set
			{
				_displayInspectorButton = value;
				// Touches a designer-created button, so it can only be set after
				// InitializeComponent has run; an earlier set would throw NullReferenceException.
				_inspectorToggle.Visible = _displayInspectorButton;
			}
		}

		public bool WaterfallVisible
		{
			get
			{
				// Only the bottom (waterfall) panel is collapsed or restored; the density panel
				// stays shown.
				return !_statsPanels.Panel2Collapsed;
			}
			set
			{
				_statsPanels.Panel2Collapsed = !value;
			}
		}

		public OverviewUnit(IEventAggregator eventAggregator, IVisualizationComponentsStore componentsStore, SelectedGroupTypeSynchronizer synchronizer, WaterfallView waterfallView, IAppSettingsAccessor appSettingsAccessor)
		{
			this._eventAggregator = eventAggregator;
			this._groupTypeSynchronizer = synchronizer;
			this._appSettingsAccessor = appSettingsAccessor;
			// Must be assigned before InitializeComponent, which sets this view's dock and size
			// and adds it to Panel1.
			this.ItsDensityView = componentsStore.ItsActiveDensityView;
			this.ItsWaterfallView = waterfallView;
			// Order matters: InitializeView needs the designer controls, and events are subscribed
			// only after menus and schemes exist, so no handler sees a half-built control.
			this.InitializeComponent();
			this.InitializeView();
			this.SubscribeToEvents();
		}

		/// <summary>
		/// This hides UserControl.Dispose() rather than overriding it. The unsubscribe and splitter
		/// save run in Dispose(bool), so calls through Control or IDisposable run them as well.
		/// </summary>
		public void Dispose()
		{
			base.Dispose();
		}

		public void InitializeSplitterLocation()
		{
			// The SplitterMoved handler is attached only after the stored ratio is applied, so
			// that initial move is not written back into the settings.
			this._statsPanels.UpdateSplitterDistanceWithRatio(Settings.Default.OverviewSplitterTopPanelRatio);
			this._statsPanels.SplitterMoved += new SplitterEventHandler(this.StatsPanels_SplitterMoved);
		}

		public KeyValuePair<int, int> GetDensityWaterfallPixels()
		{
			int height = this._statsPanels.Height;
			// Uses the stored ratio, not the live splitter position. Example: height 306 and ratio
			// 0.49 give 149.94, truncated to 149 density pixels and 157 waterfall pixels.
			int densityPixels = (int)(Settings.Default.OverviewSplitterTopPanelRatio * (float)height);
			int waterfallPixels = height - densityPixels;
			return new KeyValuePair<int, int>(densityPixels, waterfallPixels);
		}

		public void WifiController_WifiDataAvailableEvent(WifiTableRowListEventArgs e)
		{
			// The lock object belongs to the density view, so the table swap cannot interleave
			// with other code that locks the same object; try/finally releases it even if the
			// assignment throws.
			object itsWifiTableDataLock = this.ItsDensityView.ItsWifiTableDataLock;
			Monitor.Enter(itsWifiTableDataLock);
			try
			{
				// ESSID grouping takes the ESSID rows; every other group type takes the radio
				// rows.
				this.ItsDensityView.ItsWifiTableData = ((this._groupTypeSynchronizer.ItsSelectedGroupType == RalnoVan.WiFi.Enums.GroupType.ESSID) ? e.ItsWifiTableData.ItsEssidRows : e.ItsWifiTableData.ItsRadioRows);
			}
			finally
			{
				Monitor.Exit(itsWifiTableDataLock);
			}
		}

		/// <summary>
		/// Stores the picked colour both in the colour scheme and on the view, so a later
		/// ApplyColorScheme keeps it, and switches that trace on. Unknown trace types are ignored.
		/// </summary>
		private void OnTraceColorSelected(TraceColorSelectedEventArgs a)
		{
            System.Drawing.Color selectedColor = a.SelectedColor;
            switch (a.TraceType)
            {
            default:
                return;
            case TraceType.Current:
                this._colorScheme.ItsDefaultCurrentLineColor = selectedColor;
                this.ItsDensityView.ItsCurrentLineColor = selectedColor;
                this.SetCurrentTraceState(CheckState.Checked);
                return;
            case TraceType.Average:
                this._colorScheme.ItsDefaultAverageLineColor = selectedColor;
                this.ItsDensityView.ItsAverageLineColor = selectedColor;
                this.SetAverageTraceState(CheckState.Checked);
                return;
            case TraceType.Max:
                this._colorScheme.ItsDefaultMaxLineColor = selectedColor;
                this.ItsDensityView.ItsMaxLineColor = selectedColor;
                this.SetMaxTraceState(CheckState.Checked);
                return;
            }
        }

		/// <summary>
		/// Turns an overlay on only when the state is Checked; Indeterminate counts as off. The
		/// choice is also persisted.
		/// </summary>
		private void OnTraceOverlayChecked(TraceOverlayCheckedEventArgs a)
		{
            bool isChecked = a.ItsOverlayCheckState == CheckState.Checked;
            switch (a.TraceType)
            {
            default:
                return;
            case TraceType.Current:
                this.ItsDensityView.ItsDisplayCurrentOverlayFlag = isChecked;
                Settings.Default.ShowCurrentTraceOverlay = isChecked;
                return;
            case TraceType.Average:
                this.ItsDensityView.ItsDisplayAverageOverlayFlag = isChecked;
                Settings.Default.ShowAverageTraceOverlay = isChecked;
                return;
            case TraceType.Max:
                this.ItsDensityView.ItsDisplayMaxOverlayFlag = isChecked;
                Settings.Default.ShowMaxTraceOverlay = isChecked;
                return;
            }
        }

		private void SubscribeToTraceMenuEvents()
		{
			this._eventAggregator.GetEvent<TraceColorSelectedEvent>().Subscribe(new Action<TraceColorSelectedEventArgs>(this.OnTraceColorSelected));
			this._eventAggregator.GetEvent<TraceOverlayCheckedEvent>().Subscribe(new Action<TraceOverlayCheckedEventArgs>(this.OnTraceOverlayChecked));
		}

		/// <summary>
		/// The toggle is based on the view's current flag rather than the button's own state.
		/// </summary>
		private void CurrentDensitySwitch_ButtonClick(object sender, EventArgs e)
		{
			this.SetCurrentTraceState(this.ItsDensityView.ItsDisplayCurrentTraceFlag ? CheckState.Unchecked : CheckState.Checked);
		}

		private void SetCurrentTraceState(CheckState a)
		{
            bool isChecked = a == CheckState.Checked;
			// Does nothing when the trace is already in the requested state, so the button Tag and
			// settings are only written on a real change.
			if (isChecked != this.ItsDensityView.ItsDisplayCurrentTraceFlag)
			{
				this.ItsDensityView.ItsDisplayCurrentTraceFlag = isChecked;
				// The Tag holds the pressed or not-pressed resource matching the new state.
				this._currentDensitySwitch.Tag = (isChecked ? Resources.Pressed : Resources.NotPressed);
				Settings.Default.DensityDisplayCurrent = isChecked;
			}
		}

		private void MaxDensitySwitch_ButtonClick(object sender, EventArgs e)
		{
			this.SetMaxTraceState(this.ItsDensityView.ItsDisplayMaxTraceFlag ? CheckState.Unchecked : CheckState.Checked);
		}

		private void SetMaxTraceState(CheckState a)
		{
            bool isChecked = a == CheckState.Checked;
			if (isChecked != this.ItsDensityView.ItsDisplayMaxTraceFlag)
			{
				this.ItsDensityView.ItsDisplayMaxTraceFlag = isChecked;
				this._maxDensitySwitch.Tag = (isChecked ? Resources.Pressed : Resources.NotPressed);
				Settings.Default.DensityDisplayMax = isChecked;
			}
		}

		private void AverageDensitySwitch_ButtonClick(object sender, EventArgs e)
		{
			this.SetAverageTraceState(this.ItsDensityView.ItsDisplayAverageTraceFlag ? CheckState.Unchecked : CheckState.Checked);
		}

		private void SetAverageTraceState(CheckState a)
		{
            bool isChecked = a == CheckState.Checked;
			if (isChecked != this.ItsDensityView.ItsDisplayAverageTraceFlag)
			{
				this.ItsDensityView.ItsDisplayAverageTraceFlag = isChecked;
				this._averageDensitySwitch.Tag = (isChecked ? Resources.Pressed : Resources.NotPressed);
				Settings.Default.DensityDisplayAverage = isChecked;
			}
		}

		private void DensityToggle_Click(object sender, EventArgs e)
		{
            // With CheckOnClick the button flips Checked before Click is raised, so this reads the
            // new state.
            bool isChecked = this._densityToggle.Checked;
			this.ItsDensityView.ItsDisplayUtilizationFlag = isChecked;
			Settings.Default.DensityDisplayUtilization = isChecked;
		}

		private void OnDeviceFinder(FrequencyRangeEventArgs a)
		{
			// Relays the device-finder range unchanged under the DeviceFinderChangedEvent.
			this._eventAggregator.GetEvent<DeviceFinderChangedEvent>().Publish(a);
		}

		private void SubscribeToEvents()
		{
			this._wifiDataToken = this._eventAggregator.GetEvent<WifiDataAvailableEvent>().Subscribe(new Action<WifiTableRowListEventArgs>(this.WifiController_WifiDataAvailableEvent), true);
			this._eventAggregator.GetEvent<DeviceFinderEvent>().Subscribe(new Action<FrequencyRangeEventArgs>(this.OnDeviceFinder));
			this._eventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(new Action<EventArgs>(this.OnColorSchemeChanged));
			this._rangeSelectorToken = this._eventAggregator.GetEvent<RangeSelectorEvent>().Subscribe(new Action<RangeSelectorModeEnum>(this.OnRangeSelectorModeChanged));
		}

		private void OnColorSchemeChanged(EventArgs a)
		{
			// Re-reads both schemes from the style provider; ApplyColorScheme then resets the
			// three line colours to the scheme's defaults.
			this._colorScheme = this._styleProvider.ItsDisplayColorScheme;
			this._imageScheme = this._styleProvider.ItsDispalyImageScheme;
			this.ApplyColorScheme();
			this.ApplyImageScheme();
		}

		private void ApplyDensityViewSettings()
		{
            var defaultSettings = Settings.Default;
            this.ItsDensityView.ItsDisplayCurrentTraceFlag = defaultSettings.DensityDisplayCurrent;
            this.ItsDensityView.ItsDisplayCurrentOverlayFlag = defaultSettings.ShowCurrentTraceOverlay;
            this.ItsDensityView.ItsDisplayMaxTraceFlag = defaultSettings.DensityDisplayMax;
            this.ItsDensityView.ItsDisplayMaxOverlayFlag = defaultSettings.ShowMaxTraceOverlay;
            this.ItsDensityView.ItsDisplayAverageTraceFlag = defaultSettings.DensityDisplayAverage;
            this.ItsDensityView.ItsDisplayAverageOverlayFlag = defaultSettings.ShowAverageTraceOverlay;
            this.ItsDensityView.ItsDisplayInspectorFlag = defaultSettings.DisplayInspectorData;
            this.ItsDensityView.ItsDisplayUtilizationFlag = defaultSettings.DensityDisplayUtilization;
            this.ItsDensityView.ItsDisplayNetworksFlag = defaultSettings.DisplayNetworksData;
            // Markers are switched on unconditionally; there is no stored setting for them.
            this.ItsDensityView.ItsDisplayMarkersFlag = true;
        }

		private void InitializeView()
		{
			// The style provider comes from the Ninject kernel rather than the constructor.
			this._styleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();
            this._colorScheme = this._styleProvider.ItsDisplayColorScheme;
            this._imageScheme = this._styleProvider.ItsDispalyImageScheme;
            // Set through the property so the inspector button is made visible as well.
            this.DisplayInspectorButton = true;
            this.ApplyToolbarSettings();
            // Must run before ApplyColorScheme, which dereferences the three colour menu items
            // created here.
            this.InitializeTraceColorMenus();
            this.ApplyImageScheme();
            this.ApplyColorScheme();
            this.ApplyDensityViewSettings();
            this.ApplyWaterfallViewSettings();
        }

		private void ApplyWaterfallViewSettings()
		{
			this.ItsWaterfallView.ItsDisplayInspectorFlag = Settings.Default.DisplayInspectorData;
		}

		private void ApplyToolbarSettings()
		{
            var defaultSettings = Settings.Default;
            // Only true settings mark a switch as pressed; false leaves the Tag as
            // InitializeComponent left it.
            if (defaultSettings.DensityDisplayCurrent)
            {
                this._currentDensitySwitch.Tag = Resources.Pressed;
            }
            if (defaultSettings.DensityDisplayAverage)
            {
                this._averageDensitySwitch.Tag = Resources.Pressed;
            }
            if (defaultSettings.DensityDisplayMax)
            {
                this._maxDensitySwitch.Tag = Resources.Pressed;
            }
            this._densityToggle.Checked = defaultSettings.DensityDisplayUtilization;
            this._inspectorToggle.Checked = defaultSettings.DisplayInspectorData;
            this._networksToggle.Checked = defaultSettings.DisplayNetworksData;
            this._inspectorToggle.Visible = this.DisplayInspectorButton;
        }

		private string GetLocalAppDataFolder()
		{
			// Combines a placeholder segment with the local app data path and then strips it,
			// leaving whatever prefix the helper puts before it.
			return PathHelpers.CombineWithLocalAppDataPath("~/Temp").Replace("~/Temp", "");
		}

		private void InitializeTraceColorMenus()
		{
            string localAppDataFolder = this.GetLocalAppDataFolder();
			// Each trace type's recent-colour list file is this prefix plus a resource file name.
			string folderPrefix = localAppDataFolder + Path.DirectorySeparatorChar;
            bool useHighDpiScaling = this._appSettingsAccessor.ReadDefaultSetting<bool>("UseHighDpiScaling");
            this._currentColorsMenuItem = new TraceColorsMenuItem(this._eventAggregator, folderPrefix + Resources.RecentCurrentTraceColors, Settings.Default.ShowCurrentTraceOverlay, TraceType.Current, useHighDpiScaling);
            ToolStripControlHost menuHost = new ToolStripControlHost(this._currentColorsMenuItem);
            // Index 0 puts the colour menu at the top of the split button's drop-down.
            this._currentDensitySwitch.DropDownItems.Insert(0, menuHost);
            this._averageColorsMenuItem = new TraceColorsMenuItem(this._eventAggregator, folderPrefix + Resources.RecentAverageTraceColors, Settings.Default.ShowAverageTraceOverlay, TraceType.Average, useHighDpiScaling);
            menuHost = new ToolStripControlHost(this._averageColorsMenuItem);
            this._averageDensitySwitch.DropDownItems.Insert(0, menuHost);
            this._maxColorsMenuItem = new TraceColorsMenuItem(this._eventAggregator, folderPrefix + Resources.RecentMaxTraceColors, Settings.Default.ShowMaxTraceOverlay, TraceType.Max, useHighDpiScaling);
            menuHost = new ToolStripControlHost(this._maxColorsMenuItem);
            this._maxDensitySwitch.DropDownItems.Insert(0, menuHost);
            // Subscribed after all three menus exist, because the handlers act on the colour
            // scheme and the density view.
            this.SubscribeToTraceMenuEvents();
        }

		private void InspectorToggle_Click(object sender, EventArgs e)
		{
            bool isChecked = this._inspectorToggle.Checked;
			// The chained assignment gives both views the same inspector flag.
			this.ItsDensityView.ItsDisplayInspectorFlag = (this.ItsWaterfallView.ItsDisplayInspectorFlag = isChecked);
			Settings.Default.DisplayInspectorData = isChecked;
		}

		private void NetworksToggle_Click(object sender, EventArgs e)
		{
            bool isChecked = this._networksToggle.Checked;
			this.ItsDensityView.ItsDisplayNetworksFlag = isChecked;
			Settings.Default.DisplayNetworksData = isChecked;
		}

		private void SaveSplitterRatio()
		{
			// Example: splitter distance 150 over height 306 saves about 0.49. A height of 0 makes
			// the float division return Infinity or NaN instead of throwing.
			Settings.Default.OverviewSplitterTopPanelRatio = (float)this._statsPanels.SplitterDistance / (float)this._statsPanels.Height;
        }

		private void ApplyColorScheme()
		{
            Color foreColor = this._colorScheme.ItsForeColor;
			// Each menu item gets the fore colour first, then refreshes its own colours.
			this._currentColorsMenuItem.ForeColor = foreColor;
			this._currentColorsMenuItem.UpdateColorScheme();
			this._currentDensitySwitch.ForeColor = foreColor;
			this._averageColorsMenuItem.ForeColor = foreColor;
			this._averageColorsMenuItem.UpdateColorScheme();
			this._averageDensitySwitch.ForeColor = foreColor;
			this._maxColorsMenuItem.ForeColor = foreColor;
			this._maxColorsMenuItem.UpdateColorScheme();
			this._maxDensitySwitch.ForeColor = foreColor;
			this._densityToggle.ForeColor = foreColor;
			this._inspectorToggle.ForeColor = foreColor;
			this._networksToggle.ForeColor = foreColor;
			this._statsPanels.BackColor = this._colorScheme.ItsBackColor;
			this._statsPanels.ItsSplitterColor = this._colorScheme.ItsBorderColor;
			// These overwrite the view's line colours with the scheme defaults, which
			// OnTraceColorSelected keeps up to date.
			this.ItsDensityView.ItsCurrentLineColor = this._colorScheme.ItsDefaultCurrentLineColor;
			this.ItsDensityView.ItsMaxLineColor = this._colorScheme.ItsDefaultMaxLineColor;
			this.ItsDensityView.ItsAverageLineColor = this._colorScheme.ItsDefaultAverageLineColor;
		}

		private void ApplyImageScheme()
		{
			this._currentDensitySwitch.Image = this._imageScheme.ItsCurrentImage;
			this._averageDensitySwitch.Image = this._imageScheme.ItsAverageImage;
			this._maxDensitySwitch.Image = this._imageScheme.ItsMaxImage;
			this._densityToggle.Image = this._imageScheme.ItsUtilizationImage;
			this._inspectorToggle.Image = this._imageScheme.ItsInspectorImage;
			this._networksToggle.Image = this._imageScheme.ItsNetworksImage;
		}

		private void UnsubscribeFromEvents()
		{
			// Removing a new delegate still works, because delegates compare equal when their
			// target and method match.
			this._statsPanels.SplitterMoved -= new SplitterEventHandler(this.StatsPanels_SplitterMoved);
			this._eventAggregator.GetEvent<WifiDataAvailableEvent>().Unsubscribe(this._wifiDataToken);
			this._eventAggregator.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(new Action<EventArgs>(this.OnColorSchemeChanged));
			this._eventAggregator.GetEvent<RangeSelectorEvent>().Unsubscribe(this._rangeSelectorToken);
		}

		private void StatsPanels_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Moves while the control is hidden leave the stored ratio unchanged.
			if (!base.Visible)
			{
				return;
			}
			// With a horizontal splitter e.Y is the splitter's position. Example: 153 over 306
			// stores 0.5.
			Settings.Default.OverviewSplitterTopPanelRatio = (float)e.Y / (float)this._statsPanels.Height;
		}

		private void OnRangeSelectorModeChanged(RangeSelectorModeEnum a)
		{
			// The tool strip is shown for every range selector mode except None.
			this._densityToolView.Visible = (a != RangeSelectorModeEnum.None);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Matches the control's width once on load; its left and right anchors then keep it
			// stretched.
			this._densityToolView.Width = base.Width;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribing and saving the ratio run only for explicit disposal, not from a
				// finalizer.
				this.UnsubscribeFromEvents();
				this.SaveSplitterRatio();
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-style layout: the toolbar docks at the top, the range tool strip sits undocked
		/// at the origin, and the splitter fills the rest with the density and waterfall views. The
		/// two views are configured here, so ItsDensityView and ItsWaterfallView must already be
		/// assigned. Layout is suspended during setup and resumed at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this._statsPanels = new GripSplitContainer();
			this._playbackToolStrip = new SmartOverflowToolStrip();
			this._currentDensitySwitch = new ToolStripSplitButton();
			this._averageDensitySwitch = new ToolStripSplitButton();
			this._maxDensitySwitch = new ToolStripSplitButton();
			this._densityToggle = new ToolStripButton();
			this._menusSeperator = new ToolStripSeparator();
			this._inspectorToggle = new ToolStripButton();
			this._networksToggle = new ToolStripButton();
			this._densityToolView = new DensityToolView();
			((ISupportInitialize)this._statsPanels).BeginInit();
			this._statsPanels.SuspendLayout();
			this._playbackToolStrip.SuspendLayout();
			base.SuspendLayout();
			this._statsPanels.BackColor = Color.Black;
			this._statsPanels.Dock = DockStyle.Fill;
			this._statsPanels.ForeColor = Color.Black;
			this._statsPanels.Location = new Point(0, 25);
			this._statsPanels.MinimumSize = new Size(0, 151);
			this._statsPanels.Name = "_statsPanels";
			this._statsPanels.Orientation = Orientation.Horizontal;
			this._statsPanels.Panel1MinSize = 90;
			this._statsPanels.Panel2MinSize = 50;
			this._statsPanels.Size = new Size(782, 306);
			this._statsPanels.SplitterDistance = 150;
			this._statsPanels.SplitterWidth = Resources.longGripOn.Height;
			this._statsPanels.TabIndex = 2;
			this._densityToolView.Dock = DockStyle.None;
			this._densityToolView.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this._densityToolView.Location = new Point(0, 0);
			this._densityToolView.Name = "_densityToolView";
			this._densityToolView.Size = new Size(782, 25);
			this._densityToolView.TabIndex = 5;
			this._densityToolView.Visible = false;
			this._playbackToolStrip.Dock = DockStyle.Top;
			this._playbackToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this._playbackToolStrip.Items.AddRange(new ToolStripItem[]
			{
				this._currentDensitySwitch,
				this._averageDensitySwitch,
				this._maxDensitySwitch,
				this._densityToggle,
				this._menusSeperator,
				this._inspectorToggle,
				this._networksToggle
			});
			this._playbackToolStrip.Location = new Point(0, 0);
			this._playbackToolStrip.Name = "_playbackToolStrip";
			this._playbackToolStrip.Size = new Size(782, 25);
			this._playbackToolStrip.TabIndex = 4;
			this._playbackToolStrip.Text = "ToolStrip1";
			this._playbackToolStrip.OverflowButton.Image = Resources.Overflow_Button;
			this._currentDensitySwitch.BackgroundImageLayout = ImageLayout.Stretch;
			this._currentDensitySwitch.ImageScaling = ToolStripItemImageScaling.None;
			this._currentDensitySwitch.ImageTransparentColor = Color.Magenta;
			this._currentDensitySwitch.Name = "_currentDensitySwitch";
			this._currentDensitySwitch.Margin = new Padding(2, 2, 2, 2);
			this._currentDensitySwitch.Size = new Size(82, 22);
			this._currentDensitySwitch.Text = "Current";
			this._currentDensitySwitch.Font = new Font("Tahoma", 6.25f);
			this._currentDensitySwitch.ToolTipText = "Toggle current line on density graph";
			this._currentDensitySwitch.ButtonClick += new EventHandler(this.CurrentDensitySwitch_ButtonClick);
			this._averageDensitySwitch.ImageScaling = ToolStripItemImageScaling.None;
			this._averageDensitySwitch.ImageTransparentColor = Color.Magenta;
			this._averageDensitySwitch.Name = "_averageDensitySwitch";
			this._averageDensitySwitch.Margin = new Padding(2, 2, 2, 2);
			this._averageDensitySwitch.Size = new Size(35, 22);
			this._averageDensitySwitch.Text = "Avg";
			this._averageDensitySwitch.Font = new Font("Tahoma", 6.25f);
			this._averageDensitySwitch.ToolTipText = "Toggle average line on density graph";
			this._averageDensitySwitch.ButtonClick += new EventHandler(this.AverageDensitySwitch_ButtonClick);
			this._maxDensitySwitch.ImageScaling = ToolStripItemImageScaling.None;
			this._maxDensitySwitch.ImageTransparentColor = Color.Magenta;
			this._maxDensitySwitch.Margin = new Padding(2, 2, 2, 2);
			this._maxDensitySwitch.Name = "_maxDensitySwitch";
			this._maxDensitySwitch.Size = new Size(64, 22);
			this._maxDensitySwitch.Text = "Max";
			this._maxDensitySwitch.Font = new Font("Tahoma", 6.25f);
			this._maxDensitySwitch.ToolTipText = "Toggle max line on density graph";
			this._maxDensitySwitch.ButtonClick += new EventHandler(this.MaxDensitySwitch_ButtonClick);
			this._densityToggle.CheckOnClick = true;
			this._densityToggle.ImageScaling = ToolStripItemImageScaling.None;
			this._densityToggle.ImageTransparentColor = Color.Magenta;
			this._densityToggle.Margin = new Padding(2, 2, 2, 2);
			this._densityToggle.Name = "_densityToggle";
			this._densityToggle.Size = new Size(69, 22);
			this._densityToggle.Text = "Density";
			this._densityToggle.Font = new Font("Tahoma", 6.25f);
			this._densityToggle.ToolTipText = "Toggle density overview";
			this._densityToggle.Click += new EventHandler(this.DensityToggle_Click);
			this._menusSeperator.Name = "_menusSeperator";
			this._menusSeperator.Size = new Size(6, 25);
			this._inspectorToggle.CheckOnClick = true;
			this._inspectorToggle.ImageScaling = ToolStripItemImageScaling.None;
			this._inspectorToggle.ImageTransparentColor = Color.Magenta;
			this._inspectorToggle.Margin = new Padding(2, 2, 2, 2);
			this._inspectorToggle.Name = "_inspectorToggle";
			this._inspectorToggle.Size = new Size(79, 22);
			this._inspectorToggle.Text = "Inspector";
			this._inspectorToggle.Font = new Font("Tahoma", 6.25f);
			this._inspectorToggle.ToolTipText = "Toggle Inspector Panel";
			this._inspectorToggle.Click += new EventHandler(this.InspectorToggle_Click);
			this._networksToggle.CheckOnClick = true;
			this._networksToggle.Font = new Font("Tahoma", 6.25f);
			this._networksToggle.ImageScaling = ToolStripItemImageScaling.None;
			this._networksToggle.ImageTransparentColor = Color.Magenta;
			this._networksToggle.Margin = new Padding(2);
			this._networksToggle.Name = "_networksToggle";
			this._networksToggle.Size = new Size(74, 35);
			this._networksToggle.Text = "Networks";
			this._networksToggle.ToolTipText = "Toggle Networks Panel";
			this._networksToggle.Click += new EventHandler(this.NetworksToggle_Click);
			this.ItsDensityView.Dock = DockStyle.Fill;
			this.ItsDensityView.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ItsDensityView.ForeColor = Color.FromArgb(204, 204, 204);
			this.ItsDensityView.Location = new Point(0, 0);
			this.ItsDensityView.Margin = new Padding(0);
			this.ItsDensityView.Padding = new Padding(5);
			this.ItsDensityView.Size = new Size(782, 150);
			this.ItsDensityView.TabIndex = 1;
			this.ItsWaterfallView.BackColor = Color.Black;
			this.ItsWaterfallView.Cursor = Cursors.Default;
			this.ItsWaterfallView.Dock = DockStyle.Fill;
			this.ItsWaterfallView.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ItsWaterfallView.ForeColor = Color.FromArgb(10, 10, 10);
			this.ItsWaterfallView.Location = new Point(0, 0);
			this.ItsWaterfallView.Margin = new Padding(0);
			this.ItsWaterfallView.Name = Resources.WaterfallDisplayName;
			this.ItsWaterfallView.Padding = new Padding(5);
			this.ItsWaterfallView.Size = new Size(782, 149);
			this.ItsWaterfallView.TabIndex = 0;
			this._statsPanels.Panel1.Controls.Add(this.ItsDensityView);
			this._statsPanels.Panel2.Controls.Add(this.ItsWaterfallView);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this._statsPanels);
			base.Controls.Add(this._densityToolView);
			base.Controls.Add(this._playbackToolStrip);
			base.ForeColor = Color.FromArgb(10, 10, 10);
			base.Name = "OverviewUnit";
			base.Size = new Size(782, 331);
			((ISupportInitialize)this._statsPanels).EndInit();
			this._statsPanels.ResumeLayout(false);
			this._playbackToolStrip.ResumeLayout(false);
			this._playbackToolStrip.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
