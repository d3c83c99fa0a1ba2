namespace RalnoVan.View
{
    using RalnoVan.Diagnostics;
    using System.Windows.Forms;
    using System.Drawing;
    using RalnoVan.HardwareConfig;
    using Ninject;

    /// <summary>
    /// Represent user control for displaying Wi-Spy hardware configuration
    /// </summary>
    public class LabView : UserControl
    {
        /// <summary>
        /// Colors to use for this view
        /// </summary>
        private readonly RalnoVan.Chrome.StyleProvider _styleProvider;
        private System.ComponentModel.IContainer components;
        private readonly HardwareConfigurationView _hardwareConfigurationView =
            Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<HardwareConfigurationView>();
        /// <summary>
        /// Constructor for LabView.
        /// </summary>
        /// <param name="hardwareConfigurationView">Hardware Configuration View</param>
        /// <param name="markerTableView">Marker Table View</param>
        /// <param name="styleProvider">Style (default) to apply to configuration</param>
        public LabView(
            HardwareConfigurationView hardwareConfigurationView,
            MarkerTableView markerTableView,
            RalnoVan.Chrome.StyleProvider styleProvider)
        {
            this._styleProvider = styleProvider;
            this._hardwareConfigurationView = hardwareConfigurationView;
            this.InitializeComponent();
            this.InitializeView();
        }

        /// <summary>
        /// Set the initial values of the UI elements in this view.
        /// </summary>
        private void InitializeView()
        {
            this.Name = RalnoVan.Resources.Properties.Resources.LabTabDisplayName;

            this.ResetColorScheme();
        }

        /// <summary>
        /// Reset local view properties to match selected style 
        /// </summary>
        public void ResetColorScheme()
        {                            
            this._hardwareConfigurationView.ResetColorScheme();
            this.ResetUIColors();
        }

        /// <summary>
        /// This method resets the view's colors to match the selected color scheme
        /// </summary>
        private void ResetUIColors()
        {            
            this.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Designer generated
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HardwareConfigurationView
            // 
            this._hardwareConfigurationView.BackColor = System.Drawing.Color.Black;
            this._hardwareConfigurationView.Dock = System.Windows.Forms.DockStyle.None;
            this._hardwareConfigurationView.Location = new System.Drawing.Point(0, 0);
            this._hardwareConfigurationView.Name = "_ctrlHardwareConfigurationView";
            this._hardwareConfigurationView.Size = new System.Drawing.Size(535, 200);
            this._hardwareConfigurationView.TabIndex = 0;
            // 
            // LabView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.AutoScroll = true;
            this.Controls.Add(this._hardwareConfigurationView);
            this.Name = "LabView";
            this.Size = new System.Drawing.Size(813, 316);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
