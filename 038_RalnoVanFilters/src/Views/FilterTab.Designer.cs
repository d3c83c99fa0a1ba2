using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using Ninject;

namespace RalnoVan.Filters.Views
{
    public sealed partial class FilterTab : UserControl
    {
        /// <summary>
        /// Fired when this tab's close button is clicked.
        /// </summary>
        public readonly RegisteredEventHandler<EventArgs> FilterRemovedEventHandler = new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// String representing this tab's headline.
        /// </summary>
        public string ItsText
        {
            get { return labelTitle.Text; }
        }
        
        private AbstractColorScheme colorScheme;

        /// <summary>
        /// Whether this tab represents an inclusive filter.
        /// </summary>
        private bool isInclusive = true;

        private IContainer components;
        private BorderPanel borderPanel;
        private Label labelTitle;
        private Button labelCloseButton;

        #region Init
        public FilterTab()
        {
            colorScheme = DependencyInjectionKernel.Components.Get<StyleProvider>().DefaultColorScheme;
            InitializeComponent();
            ApplyColorScheme();
        }

        public FilterTab(string text, bool isInclusive, int filterType) : this()
        {
            labelTitle.Text = text;
            this.isInclusive = isInclusive;
            if (!isInclusive)
            {
                ApplyColorScheme();
            }
            Tag = filterType;
        }
        #endregion

        #region FUnctions and Methods
        /// <summary>
        /// Resets this tab user control to the default color scheme.
        /// </summary>
        public void ResetColorScheme()
        {
            colorScheme = DependencyInjectionKernel.Components.Get<StyleProvider>().DefaultColorScheme;
            ApplyColorScheme();
        }

        /// <summary>
        /// Applies the current color scheme to the tab's child controls.
        /// </summary>
        void ApplyColorScheme()
        {
            if (!isInclusive)
            {
                borderPanel.ItsBorderColor = colorScheme.ProgressGreen6Color;
            }
            labelCloseButton.FlatAppearance.BorderColor = colorScheme.ProgressGreen6Color;
            borderPanel.BackColor = isInclusive ? colorScheme.ProgressGreen6Color : colorScheme.UnknownColor;
            labelTitle.ForeColor = isInclusive ? colorScheme.TextColor : colorScheme.ProgressGreen6Color;
        }

        /// <summary>
        /// Hides the close button and lets the title fill the tab.
        /// </summary>
        public void HideCloseButton()
        {
            labelCloseButton.Visible = false;
            labelTitle.Dock = DockStyle.Fill;
        }
        #endregion

        #region Events
        void OnLabelCloseButtonClick(object sender, EventArgs e)
        {
            FilterRemovedEventHandler.Fire(this, EventArgs.Empty);
        }
        #endregion
        
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.borderPanel = new BorderPanel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelCloseButton = new System.Windows.Forms.Button();
            this.borderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderPanel
            // 
            this.borderPanel.AutoSize = true;
            this.borderPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.borderPanel.Controls.Add(this.labelTitle);
            this.borderPanel.Controls.Add(this.labelCloseButton);
            this.borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel.Location = new System.Drawing.Point(3, 0);
            this.borderPanel.Name = ResourceStrings.Lookup(15328);
            this.borderPanel.Size = new System.Drawing.Size(79, 27);
            this.borderPanel.TabIndex = 2;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelTitle.Location = new System.Drawing.Point(39, 0);
            this.labelTitle.Name = ResourceStrings.Lookup(14644);
            this.labelTitle.Padding = new System.Windows.Forms.Padding(0, 3, 2, 3);
            this.labelTitle.Size = new System.Drawing.Size(40, 27);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "Filter";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelCloseButton
            // 
            this.labelCloseButton.AutoSize = true;
            this.labelCloseButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelCloseButton.BackColor = System.Drawing.Color.Transparent;
            this.labelCloseButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.labelCloseButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelCloseButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelCloseButton.FlatAppearance.BorderSize = 0;
            this.labelCloseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.labelCloseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.labelCloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelCloseButton.Image = global::RalnoVan.Resources.Properties.Resources.Close;
            this.labelCloseButton.Location = new System.Drawing.Point(0, 0);
            this.labelCloseButton.Margin = new System.Windows.Forms.Padding(0);
            this.labelCloseButton.Name = ResourceStrings.Lookup(15239);
            this.labelCloseButton.Size = new System.Drawing.Size(39, 27);
            this.labelCloseButton.TabIndex = 1;
            this.labelCloseButton.UseVisualStyleBackColor = false;
            this.labelCloseButton.Click += new System.EventHandler(this.OnLabelCloseButtonClick);
            // 
            // FilterTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.borderPanel);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = ResourceStrings.Lookup(15292);
            this.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.Size = new System.Drawing.Size(85, 27);
            this.borderPanel.ResumeLayout(false);
            this.borderPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
