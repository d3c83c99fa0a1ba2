namespace RalnoVan.View.DeviceOrganizer
{
	partial class SputnikIPForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label warningText;
		private System.Windows.Forms.PictureBox warningIcon;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TextBox friendlyNameTextBox;
		private System.Windows.Forms.Label ipAddressLabel;
		private System.Windows.Forms.Label nodeNameLabel;
		private System.Windows.Forms.Label friendlyNameLabel;
		private System.Windows.Forms.TextBox NodeNameTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.ComboBox recentIpSelectBox;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SputnikIPForm));
			this.ipAddressLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.friendlyNameLabel = new System.Windows.Forms.Label();
			this.friendlyNameTextBox = new System.Windows.Forms.TextBox();
			this.NodeNameTextBox = new System.Windows.Forms.TextBox();
			this.nodeNameLabel = new System.Windows.Forms.Label();
			this.recentIpSelectBox = new System.Windows.Forms.ComboBox();
			this.warningText = new System.Windows.Forms.Label();
			this.warningIcon = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.warningIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// ipAddressLabel
			// 
			this.ipAddressLabel.AutoSize = true;
			this.ipAddressLabel.Location = new System.Drawing.Point(15, 68);
			this.ipAddressLabel.Name = "ipAddressLabel";
			this.ipAddressLabel.Size = new System.Drawing.Size(174, 13);
			this.ipAddressLabel.TabIndex = 0;
			this.ipAddressLabel.Text = "IP address of the device:";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(100, 191);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.ApplyButtonClicked);
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(181, 191);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.CancelButtonClicked);
			// 
			// friendlyNameLabel
			// 
			this.friendlyNameLabel.AutoSize = true;
			this.friendlyNameLabel.Location = new System.Drawing.Point(15, 19);
			this.friendlyNameLabel.Name = "friendlyNameLabel";
			this.friendlyNameLabel.Size = new System.Drawing.Size(164, 13);
			this.friendlyNameLabel.TabIndex = 0;
			this.friendlyNameLabel.Text = "Friendly name (optional):";
			// 
			// friendlyNameTextBox
			// 
			this.friendlyNameTextBox.Location = new System.Drawing.Point(18, 35);
			this.friendlyNameTextBox.Name = "friendlyNameTextBox";
			this.friendlyNameTextBox.Size = new System.Drawing.Size(238, 20);
			this.friendlyNameTextBox.TabIndex = 1;
			// 
			// NodeNameTextBox
			// 
			this.NodeNameTextBox.Location = new System.Drawing.Point(18, 153);
			this.NodeNameTextBox.Name = "NodeNameTextBox";
			this.NodeNameTextBox.Size = new System.Drawing.Size(238, 20);
			this.NodeNameTextBox.TabIndex = 3;
			// 
			// nodeNameLabel
			// 
			this.nodeNameLabel.AutoSize = true;
			this.nodeNameLabel.Location = new System.Drawing.Point(15, 137);
			this.nodeNameLabel.Name = "nodeNameLabel";
			this.nodeNameLabel.Size = new System.Drawing.Size(93, 13);
			this.nodeNameLabel.TabIndex = 7;
			this.nodeNameLabel.Text = "Group name:";
			// 
			// recentIpSelectBox
			// 
			this.recentIpSelectBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.recentIpSelectBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.recentIpSelectBox.FormattingEnabled = true;
			this.recentIpSelectBox.Location = new System.Drawing.Point(18, 84);
			this.recentIpSelectBox.Name = "recentIpSelectBox";
			this.recentIpSelectBox.Size = new System.Drawing.Size(238, 21);
			this.recentIpSelectBox.TabIndex = 2;
			this.recentIpSelectBox.TextChanged += new System.EventHandler(this.recentIpSelectBox_TextChanged);
			this.recentIpSelectBox.Validating += new System.ComponentModel.CancelEventHandler(this.recentIpSelectBox_Validating);
			// 
			// warningText
			// 
			this.warningText.AutoSize = true;
			this.warningText.Location = new System.Drawing.Point(47, 108);
			this.warningText.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.warningText.Name = "warningText";
			this.warningText.Size = new System.Drawing.Size(95, 13);
			this.warningText.TabIndex = 8;
			this.warningText.Text = "Invalid IP address";
			this.warningText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// warningIcon
			// 
			this.warningIcon.Location = new System.Drawing.Point(20, 108);
			this.warningIcon.Name = "warningIcon";
			this.warningIcon.Size = new System.Drawing.Size(24, 24);
			this.warningIcon.TabIndex = 9;
			this.warningIcon.TabStop = false;
			// 
			// SputnikIPForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(271, 236);
			this.Controls.Add(this.warningIcon);
			this.Controls.Add(this.warningText);
			this.Controls.Add(this.recentIpSelectBox);
			this.Controls.Add(this.nodeNameLabel);
			this.Controls.Add(this.NodeNameTextBox);
			this.Controls.Add(this.friendlyNameTextBox);
			this.Controls.Add(this.friendlyNameLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.ipAddressLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SputnikIPForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add Device";
			((System.ComponentModel.ISupportInitialize)(this.warningIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
