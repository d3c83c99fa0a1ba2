/*
 * Builds a panel that stacks a DensityView above a WaterfallView in a horizontal split container,
 * under a toolbar of trace, color, network, transmitter, outline and inspector toggles. The
 * constructor stores both views and builds the layout. InitializeState then pushes stored Settings
 * values into the buttons and the density view, creates the per-trace color drop-downs and
 * subscribes their handlers. Each toolbar handler writes its change both to the density view and
 * back to Settings.Settings, so the choice is restored on the next start. The public Dispose
 * unsubscribes from the density view and the trace menu items, then stores the splitter position
 * as a ratio of the container height.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using RalnoVan.Diagnostics;
using RalnoVan.Settings;

namespace RalnoVan.View
{
    /// <summary>
    /// IDisposable is listed again in the base list so that the interface's Dispose maps to the
    /// public new Dispose declared below rather than to the one inherited through UserControl.
    /// </summary>
    public class OverviewUnit : UserControl, IDisposable
    {
        //This is required by the Windows Form Designer.
        private System.ComponentModel.IContainer components = null;

        private ToolStripSplitButton averageLineSplitButton;
        private ToolStripSplitButton currentLineSplitButton;
        private ToolStripButton densityColorButton;
        private ToolStripButton utilizationColorButton;
        private ToolStripButton ampColorButton;
        /// <summary>
        /// Public so hosts can reach the views directly. The same instances are parented into the
        /// split panels, and their display flags are driven by the toolbar handlers below.
        /// </summary>
        public DensityView ItsDensityView;
        private GripSplitContainer gripSplitContainer2;
        private ToolStripSplitButton maxLineSplitButton;
        private ToolStripButton outlineButton;
        public WaterfallView ItsWaterfallView;
        private ToolStripButton inspectorButton;
        private ToolStrip overviewStrip;
        private ToolStripSeparator bcpSeperator;
        private ToolStripSeparator colorSeperator;
        private ToolStripSeparator drawSeperator;
        private ToolStripSeparator gridSeperator;
        private ToolStripButton networkButton;
        /// <summary>
        /// These color and overlay pickers sit in the drop-downs of the three trace split buttons.
        /// They stay null until CreateTraceMenuItems runs, which is why ConnectOverlayEvents and
        /// DisconnectOverlayEvents test each one before touching it.
        /// </summary>
        private TraceColorsMenuItem currentTraceMenuItem;
        private TraceColorsMenuItem averageTraceMenuItem;
        /// <summary>
        /// Backing fields for the Display*Button properties. All four start false. InitializeState
        /// turns on only networks and outline, so the transmitter and inspector buttons stay hidden
        /// unless a caller sets their properties.
        /// </summary>
        private bool itsDisplayInspectorButton = false;
        private bool itsDisplayNetworksButton = false;
        private bool itsDisplayOutlineButton = false;
        private bool itsDisplayTransmittersButton = false;
        private TraceColorsMenuItem maxTraceMenuItem;
        private ToolStripButton transmitterButton;

        /// <summary>
        /// OverviewUnit constructor
        /// </summary>
        public OverviewUnit(DensityView densityView, WaterfallView waterfallView)
        {
            // The views must be stored before InitializeBackupComponent runs, because that method
            // adds them to the split panels and sets their properties through these fields.
            ItsDensityView = densityView;
            ItsWaterfallView = waterfallView;
            // Layout must come first. InitializeState reads and writes the buttons' Checked, Tag
            // and Visible values, and those fields are still null until InitializeBackupComponent
            // creates them.
            InitializeBackupComponent();
            InitializeState();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required to initialize only this control
        /// </summary>
        private void InitializeBackupComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (OverviewUnit));
            gripSplitContainer2 = new GripSplitContainer();
            overviewStrip = new ToolStrip();
            currentLineSplitButton = new ToolStripSplitButton();
            averageLineSplitButton = new ToolStripSplitButton();
            maxLineSplitButton = new ToolStripSplitButton();
            bcpSeperator = new ToolStripSeparator();
            ampColorButton = new ToolStripButton();
            densityColorButton = new ToolStripButton();
            utilizationColorButton = new ToolStripButton();
            colorSeperator = new ToolStripSeparator();
            networkButton = new ToolStripButton();
            outlineButton = new ToolStripButton();
            transmitterButton = new ToolStripButton();
            drawSeperator = new ToolStripSeparator();
            inspectorButton = new ToolStripButton();
            gridSeperator = new ToolStripSeparator();
            // Layout is suspended on every container touched here, so the many property
            // assignments below don't each start a layout pass. The ResumeLayout(false) calls at
            // the end, followed by PerformLayout, do one pass.
            gripSplitContainer2.Panel1.SuspendLayout();
            gripSplitContainer2.Panel2.SuspendLayout();
            gripSplitContainer2.SuspendLayout();
            overviewStrip.SuspendLayout();
            SuspendLayout();

            //gripSplitContainer2
            gripSplitContainer2.BackColor = Color.Black;
            // Fill docking makes the container take whatever area the top-docked toolbar leaves.
            // The Location below is replaced by the docking layout.
            gripSplitContainer2.Dock = DockStyle.Fill;
            gripSplitContainer2.ForeColor = Color.Black;
            gripSplitContainer2.Location = new Point(0, 25);
            gripSplitContainer2.MinimumSize = new Size(0, 151);
            gripSplitContainer2.Name = "gripSplitContainer2";
            gripSplitContainer2.Orientation = Orientation.Horizontal;
            //Panel 1
            gripSplitContainer2.Panel1.Controls.Add(ItsDensityView);
            // Panel1MinSize 60 and Panel2MinSize 80 bound where the splitter can be dragged. With
            // a 306 px container and a 7 px splitter, SplitterDistance can range from 60 to 306 −
            // 7 − 80 = 219.
            gripSplitContainer2.Panel1MinSize = 60;
            //Panel 2
            gripSplitContainer2.Panel2.Controls.Add(ItsWaterfallView);
            gripSplitContainer2.Panel2MinSize = 80;
            gripSplitContainer2.Size = new Size(782, 306);
            // The starting sizes add up: 150 top + 7 splitter + 149 bottom = 306, the container
            // height and the sizes given to the two views below. InitializeSplitterLocation can
            // later replace this distance with the saved ratio.
            gripSplitContainer2.SplitterDistance = 150;
            gripSplitContainer2.SplitterWidth = 7;
            gripSplitContainer2.TabIndex = 2;

            //ItsDensityView
            ItsDensityView.Cursor = Cursors.Default;
            // These literal flags are only the starting state. ApplySettingsToDensityView
            // overwrites every one of them except DisplayInspectorFlag during InitializeState, so
            // stored settings decide what is drawn at start.
            ItsDensityView.ItsDisplayAverageOverlayFlag = false;
            ItsDensityView.ItsDisplayAverageTraceFlag = true;
            ItsDensityView.ItsDisplayCurrentOverlayFlag = false;
            ItsDensityView.ItsDisplayCurrentTraceFlag = true;
            ItsDensityView.ItsDisplayDensityFlag = true;
            ItsDensityView.DisplayInspectorFlag = false;
            ItsDensityView.ItsDisplayMaxOverlayFlag = false;
            ItsDensityView.ItsDisplayMaxTraceFlag = true;
            ItsDensityView.ItsDisplayNetworksFlag = true;
            ItsDensityView.ItsDisplayOutlineFlag = false;
            ItsDensityView.ItsDisplayTransmittersFlag = true;
            ItsDensityView.Dock = DockStyle.Fill;
            ItsDensityView.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
                                           ((Byte) (0)));
            // The density view gets a light grey foreground, while the waterfall view and this
            // control use a near-black 10,10,10 foreground against black backgrounds.
            ItsDensityView.ForeColor = Color.FromArgb(((Int32) (((Byte) (204))))
                                                      , ((Int32) (((Byte) (204))))
                                                      , ((Int32) (((Byte) (204)))));
            ItsDensityView.Location = new Point(0, 0);
            ItsDensityView.Margin = new Padding(0);
            ItsDensityView.Padding = new Padding(5, 5, 5, 2);
            ItsDensityView.Size = new Size(782, 150);
            ItsDensityView.TabIndex = 1;

            // ItsWaterfallView.
            ItsWaterfallView.BackColor = Color.Black;
            ItsWaterfallView.Cursor = Cursors.Default;
            ItsWaterfallView.DisplayInspectorFlag = false;
            ItsWaterfallView.Dock = DockStyle.Fill;
            ItsWaterfallView.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
                                            ((Byte) (0)));
            ItsWaterfallView.ForeColor = Color.FromArgb(((Int32) (((Byte) (10))))
                                                        , ((Int32) (((Byte) (10))))
                                                        , ((Int32) (((Byte) (10)))));
            ItsWaterfallView.Location = new Point(0, 0);
            ItsWaterfallView.Margin = new Padding(0);
            ItsWaterfallView.Name = "ItsWaterfallView";
            ItsWaterfallView.Padding = new Padding(5);
            ItsWaterfallView.Size = new Size(782, 149);
            ItsWaterfallView.TabIndex = 0;

            // overviewStrip

            overviewStrip.BackgroundImage = Resources.GradientDark;
            overviewStrip.GripStyle = ToolStripGripStyle.Hidden;
            // Items appear left to right in this order. gridSeperator sits between the network and
            // transmitter buttons and is shown or hidden with the outline button. drawSeperator
            // sits before the inspector button and follows its visibility, as set in
            // ApplySettingsValues.
            overviewStrip.Items.AddRange(new ToolStripItem[]
                                             {
                                                 currentLineSplitButton,
                                                 averageLineSplitButton,
                                                 maxLineSplitButton,
                                                 bcpSeperator,
                                                 ampColorButton,
                                                 densityColorButton,
                                                 utilizationColorButton,
                                                 colorSeperator,
                                                 networkButton,
                                                 gridSeperator,
                                                 transmitterButton,
                                                 outlineButton,
                                                 drawSeperator,
                                                 inspectorButton
                                             });
            overviewStrip.Location = new Point(0, 0);
            overviewStrip.Name = "overviewStrip";
            overviewStrip.Size = new Size(782, 25);
            overviewStrip.TabIndex = 4;
            overviewStrip.Text = "toolStrip1";

            //currentLineSplitButton
            currentLineSplitButton.BackgroundImageLayout = ImageLayout.Stretch;
            currentLineSplitButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            currentLineSplitButton.Image = Resources.Current;
            currentLineSplitButton.ImageScaling = ToolStripItemImageScaling.None;
            currentLineSplitButton.ImageTransparentColor = Color.Magenta;
            currentLineSplitButton.Name = "currentLineSplitButton";
            currentLineSplitButton.Size = new Size(35, 22);
            currentLineSplitButton.Text = "toolStripSplitButton1";
            currentLineSplitButton.ToolTipText = "Show/Hide current trace.";
            // Split buttons are wired through ButtonClick, not Click, so only the main part
            // toggles the trace. The arrow part opens the drop-down that holds the
            // TraceColorsMenuItem added in CreateTraceMenuItems.
            currentLineSplitButton.ButtonClick += CurrentLineSplitButtonClicked;

            //averageLineSplitButton
            averageLineSplitButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            averageLineSplitButton.Image = Resources.Average;
            averageLineSplitButton.ImageScaling = ToolStripItemImageScaling.None;
            averageLineSplitButton.ImageTransparentColor = Color.Magenta;
            averageLineSplitButton.Name = "averageLineSplitButton";
            averageLineSplitButton.Size = new Size(35, 22);
            averageLineSplitButton.ToolTipText = "Show/Hide average trace.";
            averageLineSplitButton.ButtonClick += AverageLineSplitButtonClicked;

            //maxLineSplitButton
            maxLineSplitButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            maxLineSplitButton.Image = Resources.Max;
            maxLineSplitButton.ImageScaling = ToolStripItemImageScaling.None;
            maxLineSplitButton.ImageTransparentColor = Color.Magenta;
            maxLineSplitButton.Name = "maxLineSplitButton";
            maxLineSplitButton.Size = new Size(35, 22);
            maxLineSplitButton.ToolTipText = "Show/Hide max trace.";
            // The max trace handler has a different naming style, but it follows the same
            // toggle-and-save pattern as the current and average handlers.
            maxLineSplitButton.ButtonClick += ToggleDisplayMaxTrace;

            //bcpSeperator
            bcpSeperator.Name = "bcpSeperator";
            bcpSeperator.Size = new Size(6, 25);

            //ampColorButton
            ampColorButton.Checked = true;
            // With CheckOnClick the button flips its own Checked before Click is raised, so
            // AmpColorButtonClick reads the state after the click.
            ampColorButton.CheckOnClick = true;
            ampColorButton.CheckState = CheckState.Checked;
            ampColorButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            ampColorButton.Image = Resources.ColorByAmplitudeIcon;
            ampColorButton.ImageScaling = ToolStripItemImageScaling.None;
            ampColorButton.ImageTransparentColor = Color.Magenta;
            ampColorButton.Margin = new Padding(2, 1, 0, 2);
            ampColorButton.Name = "ampColorButton";
            ampColorButton.Size = new Size(23, 22);
            ampColorButton.Text = "OLD_DENSITY_MAP_TOGGLE";
            ampColorButton.ToolTipText = "Colorize the spectrum with the professional color map.";
            ampColorButton.Click += new EventHandler(AmpColorButtonClick);

            //densityColorButton
            densityColorButton.CheckOnClick = true;
            densityColorButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            densityColorButton.Image = Resources.ColorByDensityIcon;
            densityColorButton.ImageScaling = ToolStripItemImageScaling.None;
            densityColorButton.ImageTransparentColor = Color.Magenta;
            densityColorButton.Name = "densityColorButton";
            densityColorButton.Size = new Size(23, 22);
            densityColorButton.Text = "OLD_DENSITY_MAP_TOGGLE";
            densityColorButton.ToolTipText = "Colorize the spectrum according to the density.";
            densityColorButton.Click += new EventHandler(DensityColorButtonClick);

            //utilizationColorButton.
            utilizationColorButton.CheckOnClick = true;
            utilizationColorButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            utilizationColorButton.Image = Resources.ColorByUtilizationIcon;
            utilizationColorButton.ImageScaling = ToolStripItemImageScaling.None;
            utilizationColorButton.ImageTransparentColor = Color.Magenta;
            utilizationColorButton.Margin = new Padding(0, 1, 1, 2);
            utilizationColorButton.Name = "utilizationColorButton";
            utilizationColorButton.Size = new Size(23, 22);
            utilizationColorButton.Text = "OLD_DENSITY_MAP_TOGGLE";
            utilizationColorButton.ToolTipText = "Colorize the spectrum with the utilization color map.";
            utilizationColorButton.Click += new EventHandler(UtilizationColorButtonClick);

            //colorSeperator
            colorSeperator.Name = "colorSeperator";
            colorSeperator.Size = new Size(6, 25);

            //networkButton
            networkButton.CheckOnClick = true;
            networkButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            networkButton.Image = Resources.Networks;
            networkButton.ImageScaling = ToolStripItemImageScaling.None;
            networkButton.ImageTransparentColor = Color.Magenta;
            networkButton.Margin = new Padding(2, 1, 2, 2);
            networkButton.Name = "networkButton";
            networkButton.Size = new Size(23, 22);
            networkButton.Text = "Show network lines.";
            networkButton.ToolTipText = "Show/Hide access points.";
            networkButton.Click += new EventHandler(NetworkButtonClick);

            //transmitterButton
            transmitterButton.CheckOnClick = true;
            transmitterButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            transmitterButton.Image = Resources.Transmitters;
            transmitterButton.ImageScaling = ToolStripItemImageScaling.None;
            transmitterButton.ImageTransparentColor = Color.Magenta;
            transmitterButton.Margin = new Padding(2, 1, 2, 2);
            transmitterButton.Name = "transmitterButton";
            transmitterButton.Size = new Size(23, 22);
            transmitterButton.Text = "SHOW_SLOT_LINES_BUTTON";
            transmitterButton.ToolTipText = "Show/Hide non-access points.";
            transmitterButton.Click += new EventHandler(TransmitterButtonClick);

            //outlineButton
            outlineButton.Checked = true;
            outlineButton.CheckOnClick = true;
            outlineButton.CheckState = CheckState.Checked;
            outlineButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            outlineButton.Image = Resources.OutlineIcon;
            outlineButton.ImageScaling = ToolStripItemImageScaling.None;
            outlineButton.ImageTransparentColor = Color.Magenta;
            outlineButton.Margin = new Padding(2, 1, 2, 2);
            outlineButton.Name = "outlineButton";
            outlineButton.Size = new Size(23, 22);
            outlineButton.Text = "SHOW_OUTLINE_BUTTON";
            outlineButton.ToolTipText = "Turn the outline on and off.";
            outlineButton.Click += new EventHandler(OutlineButtonClick);

            //gridSeperator
            gridSeperator.Name = "gridSeperator";
            gridSeperator.Size = new Size(6, 25);

            //drawSeperator
            drawSeperator.Name = "drawSeperator";
            drawSeperator.Size = new Size(6, 25);

            //inspectorButton
            inspectorButton.CheckOnClick = true;
            inspectorButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            inspectorButton.Image = Resources.InspectorIcon;
            inspectorButton.ImageScaling = ToolStripItemImageScaling.None;
            inspectorButton.ImageTransparentColor = Color.Magenta;
            inspectorButton.Margin = new Padding(2, 1, 2, 2);
            inspectorButton.Name = "inspectorButton";
            inspectorButton.Size = new Size(23, 22);
            inspectorButton.Text = "Inspector";
            inspectorButton.ToolTipText = "View data values under cursor";
            // The inspector button listens to CheckedChanged rather than Click. Setting
            // inspectorButton.Checked from code, as ApplySettingsValues does, therefore also runs
            // OnDisplayInspectorClicked whenever the value actually changes.
            inspectorButton.CheckedChanged += OnDisplayInspectorClicked;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            // The Fill-docked container is added before the toolbar. Docking then lets the toolbar
            // claim its top strip first, and the container fills only what remains.
            Controls.Add(gripSplitContainer2);
            Controls.Add(overviewStrip);
            ForeColor = Color.FromArgb(((Int32) (((Byte) (10))))
                                       , ((Int32) (((Byte) (10))))
                                       , ((Int32) (((Byte) (10)))));
            Name = "OverviewUnit";
            // 331 = 25 for the toolbar + 306 for the split container.
            Size = new Size(782, 331);
            gripSplitContainer2.Panel1.ResumeLayout(false);
            gripSplitContainer2.Panel2.ResumeLayout(false);
            gripSplitContainer2.ResumeLayout(false);
            overviewStrip.ResumeLayout(false);
            overviewStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        public bool DisplayInspectorButton
        {
            get { return itsDisplayInspectorButton; }
            set
            {
                itsDisplayInspectorButton = value;
                // Visibility follows at once. The drawSeperator beside this button is updated only
                // in ApplySettingsValues.
                inspectorButton.Visible = itsDisplayInspectorButton;
            }
        }

        [Category("Appearance")]
        public bool DisplayNetworksButton
        {
            get { return itsDisplayNetworksButton; }
            set
            {
                itsDisplayNetworksButton = value;
                // The network button has no separator of its own, so only the button is shown or
                // hidden.
                networkButton.Visible = itsDisplayNetworksButton;
            }
        }

        [Category("Appearance")]
        public bool DisplayOutlineButton
        {
            get { return itsDisplayOutlineButton; }
            set
            {
                itsDisplayOutlineButton = value;
                // The gridSeperator paired with this button is updated only in
                // ApplySettingsValues, not by this setter.
                outlineButton.Visible = itsDisplayOutlineButton;
            }
        }

        [Category("Appearance")]
        public bool DisplayTransmittersButton
        {
            get { return itsDisplayTransmittersButton; }
            set
            {
                itsDisplayTransmittersButton = value;
                transmitterButton.Visible = itsDisplayTransmittersButton;
            }
        }

        public bool WaterfallVisible
        {
            // This property reports and sets the collapsed state of Panel2, the panel hosting
            // ItsWaterfallView.
            get { return !gripSplitContainer2.Panel2Collapsed; }
            // The value is inverted because SplitContainer exposes collapse rather than
            // visibility: WaterfallVisible = false sets Panel2Collapsed = true, and the density
            // panel takes the freed space.
            set { gripSplitContainer2.Panel2Collapsed = !value; }
        }

        /// <summary>
        /// Each public event is a RegisteredEventHandler whose listeners attach through its
        /// ItsEvent member, as this control does with DeviceFinderZoomEvent. This one is raised by
        /// DeviceFinderZoomEventHandler_OnDeviceFinderCreateClassifier with the indices it
        /// received.
        /// </summary>
        public RegisteredEventHandler<StartStopIndicesEventArgs> CreateClassifierEvent = new RegisteredEventHandler<StartStopIndicesEventArgs>();

        /// <summary>
        /// Raised by each of the three color buttons after the new mode and style have been saved
        /// to Settings, so listeners can read the settled values.
        /// </summary>
        public RegisteredEventHandler<EventArgs> DensityColorByEvent = new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// Re-raised from the density view's DeviceFinderZoomEvent, with this control as sender and
        /// the original start/stop indices.
        /// </summary>
        public RegisteredEventHandler<StartStopIndicesEventArgs> DeviceFinderChangedEvent =
            new RegisteredEventHandler<StartStopIndicesEventArgs>();

        /// <summary>
        /// Raised from Back24GhzClick with the click's own EventArgs.
        /// </summary>
        public RegisteredEventHandler<EventArgs> ReturnTo24GhzEvent = new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// Raised from DensityViewDisplayBandClicked, with a string as sender.
        /// </summary>
        public RegisteredEventHandler<EventArgs> XAxisLabelChangedEvent = new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// Raised from ZoomOnDisplayBandEvent, always with EventArgs.Empty.
        /// </summary>
        public RegisteredEventHandler<EventArgs> ZoomRequestedEvent = new RegisteredEventHandler<EventArgs>();

        #region IDisposable Members
        /// <summary>
        /// Re-implemented implicit interface implementation.
        /// </summary>
        public new void Dispose()
        {
            // Unsubscribing and saving the splitter ratio happen before base.Dispose tears the
            // control down. Only calls made through an OverviewUnit or IDisposable reference reach
            // this method. A call through a UserControl or Control reference runs the inherited
            // Dispose and skips these steps.
            DisconnectWaterfallControlEvents();
            SaveSplitterLocation();
            DisconnectClassifierControllerEvents();
            DisconnectWaterfallViewEvents();
            DisconnectOverlayEvents();
            base.Dispose();
        }
        #endregion

        public void ClearDeviceFinderOverlays()
        {
        }

        public void ConnectClassifierControllerEvents()
        {
        }

        public void ConnectDensityViewEvents()
        {
        }

        public void ConnectWaterfallViewEvents()
        {
        }

        public void DisconnectClassifierControllerEvents()
        {
        }

        public void DisconnectWaterfallViewEvents()
        {
        }

        public void InitializeSplitterLocation()
        {
            // The saved ratio is scaled to the current height, and the cast truncates. For
            // example, a ratio of 0.49 with a container height of 400 gives 196. Call this once
            // the container has its final height, or the proportion is applied to the wrong size.
            gripSplitContainer2.SplitterDistance =
                (int) (Settings.Settings.OverviewSplitterTopPanelRatio*gripSplitContainer2.Height);
        }

        public void WifiController_WifiDataAvailableEvent(object sender, WifiTableRowListEventArgs e)
        {
            // The reference swap is done while holding the density view's ItsWifiTableDataLock, so
            // it can't interleave with any other code that locks the same object while reading or
            // replacing ItsWifiTableData.
            lock (ItsDensityView.ItsWifiTableDataLock)
                ItsDensityView.ItsWifiTableData = e.ItsWifiTableRows;
        }

        private void AmpColorButtonClick(object sender, EventArgs e)
        {
            // Checked already holds the state after the click. Clicking an already checked button
            // therefore turns density display off entirely, while style 0 is still stored.
            ItsDensityView.ItsDisplayDensityFlag = ampColorButton.Checked;
            Settings.Settings.DensityDisplayDensity = ampColorButton.Checked;
            // Styles 0, 1 and 2 are read back in ApplySettingsValues by casting to
            // DensityColorStyle. The numbers must line up with the ColorByAmplitude,
            // ColorByDensity and ColorByUtilization cases for the same button to be rechecked at
            // the next start.
            Settings.Settings.DensityColorStyle = 0;
            // Unchecking the other two buttons from code doesn't raise their Click. The three
            // buttons thus act as a radio group in which none may be checked.
            densityColorButton.Checked = false;
            utilizationColorButton.Checked = false;
            DensityColorByEvent.Raise(this, new EventArgs());
        }

        private void AverageLineSplitButtonClicked(object sender, EventArgs e)
        {
            // The toggle works from the view's own flag, because a ToolStripSplitButton has no
            // Checked state. The Tag string records the result on the button, and the setting is
            // saved for the next start.
            ItsDensityView.ItsDisplayAverageTraceFlag = !ItsDensityView.ItsDisplayAverageTraceFlag;
            if (ItsDensityView.ItsDisplayAverageTraceFlag)
            {
                averageLineSplitButton.Tag = "TRUE";
                Settings.Settings.DensityDisplayAverage = true;
            }
            else
            {
                averageLineSplitButton.Tag = "FALSE";
                Settings.Settings.DensityDisplayAverage = false;
            }
        }

        private void AverageSelectColorAndOverlayChanged(object sender, TraceColorSelectedEventArgs e)
        {
            // A color pick updates three places together: the shared ColorSchemes display scheme,
            // Settings for the next start, and the density view's own line color.
            ColorSchemes.Instance.ItsDisplayScheme.AverageLineColor = e.SelectedColor;
            Settings.Settings.AverageLineColor = e.SelectedColor;
            ItsDensityView.ItsAverageLineColor = e.SelectedColor;
        }

        private void AverageOverlayCheckedChanged(object sender, TraceOverlayCheckedEventArgs e)
        {
            // Only CheckState.Checked counts as on. Unchecked and Indeterminate both clear the
            // overlay flag, and the saved setting copies the view's flag so the two can't differ.
            ItsDensityView.ItsDisplayAverageOverlayFlag = e.ItsOverlayCheckState == CheckState.Checked;
            Settings.Settings.ShowAverageTraceOverlay = ItsDensityView.ItsDisplayAverageOverlayFlag;
        }

        private void ConnectOverlayEvents()
        {
            // The null checks matter only if this runs before CreateTraceMenuItems. In the
            // InitializeState path it is called at the end of that method, after all three items
            // exist.
            if (maxTraceMenuItem != null)
            {
                maxTraceMenuItem.TraceColorSelectedEvent.ItsEvent += new EventHandler<TraceColorSelectedEventArgs>(MaxSelectColorAndOverlayChanged);
                maxTraceMenuItem.TraceOverlayCheckedEvent.ItsEvent += new EventHandler<TraceOverlayCheckedEventArgs>(MaxOverlayCheckedChanged);
            }
            if (currentTraceMenuItem != null)
            {
                currentTraceMenuItem.TraceColorSelectedEvent.ItsEvent += new EventHandler<TraceColorSelectedEventArgs>(CurrentSelectColorAndOverlayChanged);
                currentTraceMenuItem.TraceOverlayCheckedEvent.ItsEvent += new EventHandler<TraceOverlayCheckedEventArgs>(CurrentOverlayCheckedChanged);
            }
            if (averageTraceMenuItem != null)
            {
                averageTraceMenuItem.TraceColorSelectedEvent.ItsEvent += new EventHandler<TraceColorSelectedEventArgs>(AverageSelectColorAndOverlayChanged);
                averageTraceMenuItem.TraceOverlayCheckedEvent.ItsEvent += new EventHandler<TraceOverlayCheckedEventArgs>(AverageOverlayCheckedChanged);
            }
            
        }

        private void CurrentLineSplitButtonClicked(object sender, EventArgs e)
        {
            // Same pattern as the average trace: flip the view flag, then mirror it into Tag and
            // the saved setting.
            ItsDensityView.ItsDisplayCurrentTraceFlag = !ItsDensityView.ItsDisplayCurrentTraceFlag;
            if (ItsDensityView.ItsDisplayCurrentTraceFlag)
            {
                currentLineSplitButton.Tag = "TRUE";
                Settings.Settings.DensityDisplayCurrent = true;
            }
            else
            {
                currentLineSplitButton.Tag = "FALSE";
                Settings.Settings.DensityDisplayCurrent = false;
            }
        }

        private void CurrentOverlayCheckedChanged(object sender, TraceOverlayCheckedEventArgs e)
        {
            // Overlay state is taken from the menu item's check state. Checked turns the
            // current-trace overlay on, and anything else turns it off.
            ItsDensityView.ItsDisplayCurrentOverlayFlag = e.ItsOverlayCheckState == CheckState.Checked;
            Settings.Settings.ShowCurrentTraceOverlay = ItsDensityView.ItsDisplayCurrentOverlayFlag;
        }

        private void CurrentSelectColorAndOverlayChanged(object sender, TraceColorSelectedEventArgs e)
        {
            // The current-trace color is kept in sync across the display scheme, Settings and the
            // density view, as for the average and max traces.
            ColorSchemes.Instance.ItsDisplayScheme.CurrentLineColor = e.SelectedColor;
            Settings.Settings.CurrentLineColor = e.SelectedColor;
            ItsDensityView.ItsCurrentLineColor = e.SelectedColor;
        }

        private void DensityColorButtonClick(object sender, EventArgs e)
        {
            // Same radio logic as AmpColorButtonClick, storing style 1. Clicking this button while
            // it is checked leaves density display off.
            ItsDensityView.ItsDisplayDensityFlag = densityColorButton.Checked;
            Settings.Settings.DensityDisplayDensity = densityColorButton.Checked;
            Settings.Settings.DensityColorStyle = 1;
            ampColorButton.Checked = false;
            utilizationColorButton.Checked = false;
            DensityColorByEvent.Raise(this, new EventArgs());
        }

        private void UtilizationColorButtonClick(object sender, EventArgs e)
        {
            // Same radio logic again, storing style 2 and clearing the amplitude and density
            // buttons.
            ItsDensityView.ItsDisplayDensityFlag = utilizationColorButton.Checked;
            Settings.Settings.DensityDisplayDensity = utilizationColorButton.Checked;
            Settings.Settings.DensityColorStyle = 2;
            ampColorButton.Checked = false;
            densityColorButton.Checked = false;
            DensityColorByEvent.Raise(this, new EventArgs());
        }

        private void DensityViewDeviceFinderZoomEventHandler(object sender, StartStopIndicesEventArgs e)
        {
            // The original indices are passed on unchanged, with this control replacing the
            // density view as sender.
            DeviceFinderChangedEvent.Raise(this, e);
        }

        private void DisconnectOverlayEvents()
        {
            if (maxTraceMenuItem != null)
            {
                // Removing with a freshly built delegate works because delegates compare equal
                // when they share target and method, so each line undoes the matching subscription
                // in ConnectOverlayEvents.
                maxTraceMenuItem.TraceColorSelectedEvent.ItsEvent -= new EventHandler<TraceColorSelectedEventArgs>(MaxSelectColorAndOverlayChanged);
                maxTraceMenuItem.TraceOverlayCheckedEvent.ItsEvent -= new EventHandler<TraceOverlayCheckedEventArgs>(MaxOverlayCheckedChanged);
            }
            if (currentTraceMenuItem != null)
            {
                currentTraceMenuItem.TraceColorSelectedEvent.ItsEvent -= new EventHandler<TraceColorSelectedEventArgs>(CurrentSelectColorAndOverlayChanged);
                currentTraceMenuItem.TraceOverlayCheckedEvent.ItsEvent -= new EventHandler<TraceOverlayCheckedEventArgs>(CurrentOverlayCheckedChanged);
            }
            if (averageTraceMenuItem != null)
            {
                averageTraceMenuItem.TraceColorSelectedEvent.ItsEvent -= new EventHandler<TraceColorSelectedEventArgs>(AverageSelectColorAndOverlayChanged);
                averageTraceMenuItem.TraceOverlayCheckedEvent.ItsEvent -= new EventHandler<TraceOverlayCheckedEventArgs>(AverageOverlayCheckedChanged);
            }
        }

        private void ConnectWaterfallControlEvents()
        {
            // This subscription is made once from InitializeState and removed by
            // DisconnectWaterfallControlEvents in Dispose. Subscribing a second time would forward
            // every zoom twice.
            ItsDensityView.DeviceFinderZoomEvent.ItsEvent += new EventHandler<StartStopIndicesEventArgs>(DensityViewDeviceFinderZoomEventHandler);
        }

        private void ApplySettingsToDensityView()
        {
            // Copies each stored density option into the view. This runs after
            // ApplySettingsValues, so the buttons and the view start from the same Settings
            // values.
            ItsDensityView.ItsDisplayCurrentTraceFlag = Settings.Settings.DensityDisplayCurrent;
            ItsDensityView.ItsDisplayCurrentOverlayFlag = Settings.Settings.ShowCurrentTraceOverlay;
            ItsDensityView.ItsCurrentLineColor = Settings.Settings.CurrentLineColor;
            ItsDensityView.ItsDisplayMaxTraceFlag = Settings.Settings.DensityDisplayMax;
            ItsDensityView.ItsDisplayMaxOverlayFlag = Settings.Settings.ShowMaxTraceOverlay;
            ItsDensityView.ItsMaxLineColor = Settings.Settings.MaxLineColor;
            ItsDensityView.ItsDisplayAverageTraceFlag = Settings.Settings.DensityDisplayAverage;
            ItsDensityView.ItsDisplayAverageOverlayFlag = Settings.Settings.ShowAverageTraceOverlay;
            ItsDensityView.ItsAverageLineColor = Settings.Settings.AverageLineColor;
            ItsDensityView.ItsDisplayDensityFlag = Settings.Settings.DensityDisplayDensity;
            ItsDensityView.ItsDisplayNetworksFlag = Settings.Settings.DensityDisplayNetworks;
            // Transmitters start off here whatever DensityDisplayTransmitters holds. A click on
            // transmitterButton later sets the flag from the button's state.
            ItsDensityView.ItsDisplayTransmittersFlag = false;
            ItsDensityView.ItsDisplayOutlineFlag = Settings.Settings.DensityDisplayOutline;
        }

        private void InitializeState()
        {
            // These two properties must be set before ApplySettingsValues, which reads
            // DisplayOutlineButton to show the outline button and gridSeperator. The transmitter
            // and inspector buttons stay hidden because their properties are still false.
            DisplayNetworksButton = true;
            DisplayOutlineButton = true;
            // The order is: button states from Settings, then the trace menus and their handlers,
            // then the shared color scheme, then the view flags, and last the density-view
            // subscription.
            ApplySettingsValues();
            CreateTraceMenuItems();
            SetOverlayCheckedFlags();
            ApplySettingsToDensityView();
            ConnectWaterfallControlEvents();
        }

        private void MaxSelectColorAndOverlayChanged(object sender, TraceColorSelectedEventArgs e)
        {
            // Max-trace color goes to the same three places as the current and average colors.
            ColorSchemes.Instance.ItsDisplayScheme.MaxLineColor = e.SelectedColor;
            Settings.Settings.MaxLineColor = e.SelectedColor;
            ItsDensityView.ItsMaxLineColor = e.SelectedColor;
        }

        private void MaxOverlayCheckedChanged(object sender, TraceOverlayCheckedEventArgs e)
        {
            // Only a Checked state enables the max overlay, and the saved setting is read back
            // from the view flag.
            ItsDensityView.ItsDisplayMaxOverlayFlag = e.ItsOverlayCheckState == CheckState.Checked;
            Settings.Settings.ShowMaxTraceOverlay = ItsDensityView.ItsDisplayMaxOverlayFlag;
        }

        private void NetworkButtonClick(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked, so the button's state is the new one for
            // both the view and Settings.
            ItsDensityView.ItsDisplayNetworksFlag = networkButton.Checked;
            Settings.Settings.DensityDisplayNetworks = networkButton.Checked;
        }

        private void OutlineButtonClick(object sender, EventArgs e)
        {
            // Same pattern as the network button: the post-click Checked value drives the outline
            // flag and its setting.
            ItsDensityView.ItsDisplayOutlineFlag = outlineButton.Checked;
            Settings.Settings.DensityDisplayOutline = outlineButton.Checked;
        }

        private void Back24GhzClick(object sender, EventArgs e)
        {
            // Passes the original EventArgs on, with this control as sender.
            ReturnTo24GhzEvent.Raise(this, e);
        }

        private void SaveSplitterLocation()
        {
            // The position is stored as a fraction so it survives a size change. SplitterDistance
            // 150 in a 306 px container stores about 0.49. Casting Height to float makes this a
            // float division, so the result isn't truncated to 0.
            Settings.Settings.OverviewSplitterTopPanelRatio = gripSplitContainer2.SplitterDistance/
                                                              (float) gripSplitContainer2.Height;
        }

        private void SetOverlayCheckedFlags()
        {
            // Seeds the shared display scheme with the saved line colors, so it matches the colors
            // ApplySettingsToDensityView gives the density view.
            ColorSchemes.Instance.ItsDisplayScheme.CurrentLineColor = Settings.Settings.CurrentLineColor;
            ColorSchemes.Instance.ItsDisplayScheme.AverageLineColor = Settings.Settings.AverageLineColor;
            ColorSchemes.Instance.ItsDisplayScheme.MaxLineColor = Settings.Settings.MaxLineColor;
        }

        private void TransmitterButtonClick(object sender, EventArgs e)
        {
            // The post-click Checked value turns transmitters on or off in the view and is saved
            // to DensityDisplayTransmitters.
            ItsDensityView.ItsDisplayTransmittersFlag = transmitterButton.Checked;
            Settings.Settings.DensityDisplayTransmitters = transmitterButton.Checked;
        }

        private void DisconnectWaterfallControlEvents()
        {
            // Method-group removal matches the delegate added in ConnectWaterfallControlEvents, so
            // the zoom forwarding stops before disposal.
            ItsDensityView.DeviceFinderZoomEvent.ItsEvent -= DensityViewDeviceFinderZoomEventHandler;
        }

        private void DeviceFinderZoomEventHandler_OnDeviceFinderCreateClassifier(object sender,
                                                                                 StartStopIndicesEventArgs
                                                                                     e)
        {
            // The indices are forwarded unchanged, with this control as sender.
            CreateClassifierEvent.Raise(this, e);
        }

        private void DensityViewDisplayBandClicked(object sender, EventArgs e)
        {
            // Listeners receive the string form of the original sender as their sender, not this
            // control.
            XAxisLabelChangedEvent.Raise(sender.ToString(), e);
        }

        private void ZoomOnDisplayBandEvent(object sender, EventArgs e)
        {
            // The incoming args are dropped, and listeners always receive EventArgs.Empty.
            ZoomRequestedEvent.Raise(this, EventArgs.Empty);
        }

        private void OnDisplayInspectorClicked(object sender, EventArgs e)
        {
            // One button drives both views. The chained assignment gives the waterfall view and
            // the density view the same inspector flag, and the setting is saved afterwards.
            ItsDensityView.DisplayInspectorFlag = ItsWaterfallView.DisplayInspectorFlag = inspectorButton.Checked;
            Settings.Settings.DisplayInspectorData = inspectorButton.Checked;
        }

        private void ToggleDisplayMaxTrace(object sender, EventArgs e)
        {
            // The flag flips from the view's current value, and the Tag and the saved
            // DensityDisplayMax then follow the new state.
            ItsDensityView.ItsDisplayMaxTraceFlag = !ItsDensityView.ItsDisplayMaxTraceFlag;
            if (ItsDensityView.ItsDisplayMaxTraceFlag)
            {
                maxLineSplitButton.Tag = "TRUE";
                Settings.Settings.DensityDisplayMax = true;
            }
            else
            {
                maxLineSplitButton.Tag = "FALSE";
                Settings.Settings.DensityDisplayMax = false;
            }
        }

        private void ApplySettingsValues()
        {
            // Only true values write a Tag here. A false setting leaves Tag at its initial value
            // (null on these freshly built buttons); "FALSE" is written only when the user toggles
            // a trace off.
            if (Settings.Settings.DensityDisplayCurrent) currentLineSplitButton.Tag = "TRUE";
            if (Settings.Settings.DensityDisplayAverage) averageLineSplitButton.Tag = "TRUE";
            if (Settings.Settings.DensityDisplayMax) maxLineSplitButton.Tag = "TRUE";
            // Assigning Checked from code raises no Click, so the network, transmitter and outline
            // handlers don't run here. inspectorButton differs because it listens to
            // CheckedChanged.
            networkButton.Checked = Settings.Settings.DensityDisplayNetworks;
            transmitterButton.Checked = Settings.Settings.DensityDisplayTransmitters;
            outlineButton.Checked = Settings.Settings.DensityDisplayOutline;
            inspectorButton.Checked = Settings.Settings.DisplayInspectorData;
            // All three color buttons are cleared first so that at most one ends up checked. None
            // is checked if density display is off or the stored style matches no case.
            ampColorButton.Checked = false;
            densityColorButton.Checked = false;
            utilizationColorButton.Checked = false;
            if (Settings.Settings.DensityDisplayDensity)
            {
                switch ((DensityColorStyle) Settings.Settings.DensityColorStyle)
                {
                    case DensityColorStyle.ColorByAmplitude:
                        ampColorButton.Checked = true;
                        break;
                    case DensityColorStyle.ColorByDensity:
                        densityColorButton.Checked = true;
                        break;
                    case DensityColorStyle.ColorByUtilization:
                        utilizationColorButton.Checked = true;
                        break;
                }
            }
            // Separators follow the buttons beside them, so a hidden outline or inspector button
            // leaves no stray divider.
            outlineButton.Visible = DisplayOutlineButton;
            gridSeperator.Visible = DisplayOutlineButton;
            transmitterButton.Visible = DisplayTransmittersButton;
            inspectorButton.Visible = DisplayInspectorButton;
            drawSeperator.Visible = DisplayInspectorButton;
        }

        private void CreateTraceMenuItems()
        {
            // Each TraceColorsMenuItem is wrapped in a ToolStripControlHost so a control can sit
            // in a drop-down. Inserting at index 0 places it first in its split button's drop-down
            // list.
            currentTraceMenuItem = new TraceColorsMenuItem(TraceType.Current);
            var host = new ToolStripControlHost(currentTraceMenuItem);
            currentLineSplitButton.DropDownItems.Insert(0,host);
            averageTraceMenuItem = new TraceColorsMenuItem(TraceType.Average);
            host = new ToolStripControlHost(averageTraceMenuItem);
            averageLineSplitButton.DropDownItems.Insert(0,host);
            maxTraceMenuItem = new TraceColorsMenuItem(TraceType.Max);
            host = new ToolStripControlHost(maxTraceMenuItem);
            maxLineSplitButton.DropDownItems.Insert(0,host);
            // Subscribing here, right after all three items exist, means ConnectOverlayEvents
            // finds none of them null and wires both the color and overlay events for each.
            ConnectOverlayEvents();
        }
    }
}
