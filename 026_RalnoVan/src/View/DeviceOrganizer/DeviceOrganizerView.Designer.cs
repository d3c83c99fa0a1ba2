namespace RalnoVan.View.DeviceOrganizer
{
	partial class DeviceOrganizerView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TreeView deviceOrganizerTreeView;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Designer generated code

		/// <summary>
		/// InitializeComponent
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.hoverMenuDevicesDoubleClick = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.hoverMenuDevices = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.hoverMenuNodesDoubleClick = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.deviceOrganizerTreeView = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// hoverMenuDevicesDoubleClick
			// 
			this.hoverMenuDevicesDoubleClick.AutoSize = false;
			this.hoverMenuDevicesDoubleClick.Name = "contextMenuStrip1";
			this.hoverMenuDevicesDoubleClick.ShowImageMargin = false;
			this.hoverMenuDevicesDoubleClick.ShowItemToolTips = false;
			this.hoverMenuDevicesDoubleClick.Size = new System.Drawing.Size(128, 26);
			// 
			// hoverMenuDevices
			// 
			this.hoverMenuDevices.AutoSize = false;
			this.hoverMenuDevices.Name = "contextMenuStrip1";
			this.hoverMenuDevices.ShowImageMargin = false;
			this.hoverMenuDevices.ShowItemToolTips = false;
			this.hoverMenuDevices.Size = new System.Drawing.Size(153, 26);
			// 
			// hoverMenuNodesDoubleClick
			// 
			this.hoverMenuNodesDoubleClick.AutoSize = false;
			this.hoverMenuNodesDoubleClick.Name = "contextMenuStrip1";
			this.hoverMenuNodesDoubleClick.ShowImageMargin = false;
			this.hoverMenuNodesDoubleClick.Size = new System.Drawing.Size(128, 26);
			// 
			// deviceOrganizerTreeView
			// 
			this.deviceOrganizerTreeView.BackColor = System.Drawing.Color.Black;
			this.deviceOrganizerTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.deviceOrganizerTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.deviceOrganizerTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
			this.deviceOrganizerTreeView.ForeColor = System.Drawing.Color.Lime;
			this.deviceOrganizerTreeView.LineColor = System.Drawing.Color.Lime;
			this.deviceOrganizerTreeView.Location = new System.Drawing.Point(0, 0);
			this.deviceOrganizerTreeView.Name = "deviceOrganizerTreeView";
			this.deviceOrganizerTreeView.ShowRootLines = false;
			this.deviceOrganizerTreeView.Size = new System.Drawing.Size(308, 634);
			this.deviceOrganizerTreeView.TabIndex = 0;
			this.deviceOrganizerTreeView.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.DeviceOrganizerTreeViewNodeMouseHover);
			this.deviceOrganizerTreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.DeviceOrganizerTreeViewNodeMouseClick);
			// 
			// DeviceOrganizerView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(125)))), ((int)(((byte)(125)))));
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.deviceOrganizerTreeView);
			this.ForeColor = System.Drawing.Color.Lime;
			this.Name = "DeviceOrganizerView";
			this.Size = new System.Drawing.Size(308, 634);
			this.EnabledChanged += new System.EventHandler(this.UserControlEnabledChanged);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
