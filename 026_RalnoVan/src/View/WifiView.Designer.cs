using System;
using RalnoVan.Resources.Properties;
using RalnoVan.Wifi.Filters.View;

namespace RalnoVan.View
{
    #region

    using System.Windows;
    using System.Windows.Controls;

    #endregion

    public class WifiView : System.Windows.Forms.UserControl
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private WifiFiltersView WifiFiltersView;
        private WifiTableView WifiTableView;
        private System.Windows.Forms.Panel WifiTableElementHost;
        #endregion

        #region Constructors

        public WifiView(WifiTableView wifiTableView, WifiFiltersView wifiFiltersView)
        {
            WifiTableView = wifiTableView;
            WifiFiltersView = wifiFiltersView;

            this.InitializeComponent();
            this.SetBindings();
        }

        private void SetBindings()
        {
            this.Name = RalnoVan.Resources.Properties.Resources.WifiTableDisplayName;
        }

        #endregion

        #region Methods

        #region Public

        private void WifiView_SizeChanged(object sender, EventArgs e)
        {
            this.ResizeTable();
        }

        #endregion

        #region Private

        private void ResizeTable()
        {
            this.WifiTableElementHost.Size = new System.Drawing.Size(this.Size.Width < 0 ? 250: this.Size.Width, this.Size.Height);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.WifiTableElementHost = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this.WifiFiltersView.Dock = System.Windows.Forms.DockStyle.Top;
            this.WifiFiltersView.Location = new System.Drawing.Point(0, 0);
            this.WifiFiltersView.Name =  "WifiFiltersView";
            this.WifiFiltersView.Padding = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.WifiFiltersView.Size = new System.Drawing.Size(802, 66);
            this.WifiFiltersView.TabIndex = 0;
            // 
            // WifiTableElementHost
            // 
            this.WifiTableElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WifiTableElementHost.Location = new System.Drawing.Point(0, 66);
            this.WifiTableElementHost.Size = new System.Drawing.Size(802, 357);
            this.WifiTableElementHost.TabIndex = 1;
            this.WifiTableElementHost.Visible = true;
            this.WifiTableElementHost.Controls.Add(this.WifiTableView);
            // 
            // WifiView
            // 
            this.AutoScroll = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.WifiTableElementHost);
            this.Controls.Add(this.WifiFiltersView);
            this.DoubleBuffered = true;
            this.Size = new System.Drawing.Size(802, 423);
            this.SizeChanged += new System.EventHandler(this.WifiView_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

        #endregion
    }
}
