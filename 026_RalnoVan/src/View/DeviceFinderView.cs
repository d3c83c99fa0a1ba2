/*
 * Lays out a bordered panel over a modal background, holding a mini density view taken from the
 * components store, a device finder graph, a VU meter and a small hide button. The injected views
 * are stored before InitializeComponent adds them to the panel. Initialize then places them left
 * to right and matches the meter's and mini view's bottom padding to the graph's. Resized
 * recomputes sizes and keeps the panel centered vertically whenever the control changes size.
 * Colors and the hide button image come from StyleProvider, and hiding sets Visible to false,
 * either from the button or through IHideable.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using RalnoVan.Interface;
using RalnoVan.WiFi;
using System.Drawing;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using Ninject;

namespace RalnoVan.View
{
    /// <summary>
    /// Device Finder View : A container view which holds the mini DensityView, the
    ///             DeviceFinderGraphView and the VuMeter, with a button to hide it
    /// </summary>
    public class DeviceFinderView : UserControl, IHideable
    {
        #region Protected Members

        protected StyleProvider _styleProvider;

        public Button ItsHideButton { get; set; }
        private DensityView ItsMiniDensityView { get; set; }
        public DeviceFinderGraphView ItsGraphView { get; set; }
        public VuMeter ItsVuMeter { get; private set; }


        #endregion

        #region Constructor
        public DeviceFinderView(DeviceFinderGraphView deviceFinderGraphView, VuMeter vuMeter, IVisualizationComponentsStore componentsStore)
        {
            // These must be set before InitializeComponent, which adds them to _displayPanel and
            // sets their sizes.
            ItsMiniDensityView = componentsStore.ItsDeviceFinderDensityView;
            ItsGraphView = deviceFinderGraphView;
            ItsVuMeter = vuMeter;

            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            _styleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();

            ResetColorScheme();

            // The mini view and the graph sit 5 pixels below the hide button, with the graph
            // starting where the mini view ends.
            ItsMiniDensityView.Location = new Point(0, ItsHideButton.Height + 5);
            ItsGraphView.Location = new Point(ItsMiniDensityView.Width, ItsHideButton.Height + 5);
            ItsVuMeter.Location = new Point(this.Width - ItsVuMeter.Width, 0);

            // The meter takes the graph's top and bottom padding, so its content spans the same
            // height as the graph's; its width becomes 15 + 0 + 15 = 30.
            ItsVuMeter.Padding = new Padding(0, ItsGraphView.Padding.Top, 15, (int)ItsGraphView.GetBottomPad());
            ItsVuMeter.Size = new Size(15 + ItsVuMeter.Padding.Left + ItsVuMeter.Padding.Right, ItsVuMeter.Height);
            ItsMiniDensityView.Padding = new Padding(ItsMiniDensityView.Padding.Left, ItsMiniDensityView.Padding.Top, ItsMiniDensityView.Padding.Right, (int)ItsGraphView.GetBottomPad());
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the UnderlyingView's Color Scheme to the current saved settings
        /// </summary>
        public void ResetColorScheme()
        {
            SetColor();
            SetDisplayImages();
            ItsVuMeter.ResetColorScheme();
        }


        #endregion

        #region Private Methods
        #region Event Handlers
        private void _hideButton_Click(object sender, EventArgs e)
        {            
            Visible = false;
        }

        private void Resized(object sender, EventArgs e)
        {
            // Runs on both Resize and SizeChanged, so it fires twice per change; each pass sets
            // absolute values, so the repeat changes nothing. Example: Height 537, graph height
            // 350 and button height 15 give a 370-high panel at y = (537 - 370) / 2 = 83.
            _displayPanel.Size = new Size(Width, ItsGraphView.Height + ItsHideButton.Height + 5);
            _displayPanel.Location = new Point(0, (Height - _displayPanel.Height) / 2);
            // The hide button sits 10 pixels in from the panel's right edge and 10 pixels down
            // from its top.
            ItsHideButton.Location = new Point(_displayPanel.Width - ItsHideButton.Width - 10, 10);
            // this.Width stands in for the panel width because the panel was just made as wide as
            // the control.
            ItsVuMeter.Location = new Point(this.Width - ItsVuMeter.Width, ItsHideButton.Height + 5);
            ItsVuMeter.Invalidate();

            // The graph takes the leftover width, for example 777 - 150 - 30 = 597 with the
            // designer sizes and the 30-pixel meter.
            ItsGraphView.Size = new Size(Width - ItsMiniDensityView.Width - ItsVuMeter.Width, ItsGraphView.Height);
        }

        #endregion

        #region ColorScheme Implementation
        private void SetColor()
        {
            BackColor = _styleProvider.ItsDisplayColorScheme.ItsModalBackgroundColor;
            _displayPanel.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ItsHideButton.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
        }

        private void SetDisplayImages()
        {
            ItsHideButton.Image = _styleProvider.ItsDispalyImageScheme.ItsDeleteImage;
        }
        #endregion

        private void _hideButton_MouseEnter(object sender, EventArgs e)
        {
            // Hover highlight; ui_MouseLeave restores the normal back color, the same one SetColor
            // sets.
            ItsHideButton.BackColor = _styleProvider.ItsDisplayColorScheme.ItsOverlayFillColor;
        }

        private void ui_MouseLeave(object sender, EventArgs e)
        {
            ItsHideButton.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
        }

        #region IDisposable Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // base.Dispose also disposes the child controls, including the injected views that
            // were added to _displayPanel.
            base.Dispose(disposing);
        }

        #endregion
        #region Designer Code
        /// <summary> 
        /// Required designer variable.
        /// </summary> 
        private Panel _displayPanel;
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ItsHideButton = new Button();
            this._displayPanel = new Panel();
            this.SuspendLayout();

            // 
            // _displayPanel
            // 
            this._displayPanel.BorderStyle = BorderStyle.FixedSingle;
            _displayPanel.Location = new Point(150, 84);
            _displayPanel.Size = new Size(550, 350);

            _displayPanel.Controls.Add(ItsHideButton);
            _displayPanel.Controls.Add(ItsMiniDensityView);
            _displayPanel.Controls.Add(ItsGraphView);
            _displayPanel.Controls.Add(ItsVuMeter);
            _displayPanel.Name = "_displayPanel";

            // 
            // hideButton
            // 
            ItsHideButton.FlatStyle = FlatStyle.Flat;
            ItsHideButton.FlatAppearance.BorderSize = 0;
            ItsHideButton.Location = new Point(759, 3);
            ItsHideButton.Name = "hideButton";
            ItsHideButton.Size = new Size(15, 15);
            ItsHideButton.TabIndex = 0;
            ItsHideButton.UseVisualStyleBackColor = true;
            ItsHideButton.Click += new EventHandler(_hideButton_Click);
            ItsHideButton.MouseEnter += new EventHandler(_hideButton_MouseEnter);
            ItsHideButton.MouseLeave += new EventHandler(ui_MouseLeave);

            // 
            // _miniDensityView
            // 
            ItsMiniDensityView.Size = new Size(150, 350);
            ItsMiniDensityView.Location = new Point(0, 0);
            ItsMiniDensityView.Padding = new Padding(15, 15, 5, 15);
            ItsMiniDensityView.Name = "_miniDensityView";

            // 
            // _graphView
            // 
            ItsGraphView.Size = new Size(550, 350);
            ItsGraphView.Location = new Point(150, 0);
            ItsGraphView.Padding = new Padding(5, 15, 5, 15);
            ItsGraphView.Name = "_graphView";

            // 
            // _vuMeter
            // 
            ItsVuMeter.Size = new Size(10, 350);
            ItsVuMeter.Location = new Point(700, 0);
            ItsVuMeter.Name = "_vuMeter";

            // 
            // DeviceFinderView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.Controls.Add(_displayPanel);
            this.Name = "DeviceFinderView";
            this.Size = new Size(777, 537);
            this.Resize += new System.EventHandler(this.Resized);
            this.SizeChanged += new System.EventHandler(this.Resized);
            this.Visible = false;

            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region IHideable Implementation

        /// <summary>
        /// Explicit implementation that forwards to Control.Visible, so hiding through IHideable
        /// has the same effect as the hide button.
        /// </summary>
        bool IHideable.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        #endregion
    }
}
