namespace RalnoVan.View
{
    partial class InterfererIdentifierBlock
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InterfererIdentifierBlock));
            this.itsInterfererIdLeftPanel = new System.Windows.Forms.Panel();
            this.itsInterfererMenuStrip = new System.Windows.Forms.MenuStrip();
            this.ItsMenuItemOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.itsInterfererOptionEditToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.itsInterfererOptionDeleteToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.itsInterfererOptionExportToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.itsInterfererIdentifierToggle = new System.Windows.Forms.Label();
            this.itsInterfererIdImageList = new System.Windows.Forms.ImageList(this.components);
            this.itsInterfererNameLabel = new System.Windows.Forms.Label();
            this.itsInterfererIdImage = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.itsInterfererIdLeftPanel.SuspendLayout();
            this.itsInterfererMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.itsInterfererIdImage)).BeginInit();
            this.SuspendLayout();
            // 
            // itsInterfererIdLeftPanel
            // 
            this.itsInterfererIdLeftPanel.Controls.Add(this.itsInterfererMenuStrip);
            this.itsInterfererIdLeftPanel.Controls.Add(this.itsInterfererIdentifierToggle);
            this.itsInterfererIdLeftPanel.Controls.Add(this.itsInterfererNameLabel);
            this.itsInterfererIdLeftPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.itsInterfererIdLeftPanel.Location = new System.Drawing.Point(2, 2);
            this.itsInterfererIdLeftPanel.Name = "itsInterfererIdLeftPanel";
            this.itsInterfererIdLeftPanel.Size = new System.Drawing.Size(210, 30);
            this.itsInterfererIdLeftPanel.TabIndex = 0;
            this.itsInterfererIdLeftPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.itsInterfererIdNameLabel_MouseClick);
            // 
            // itsInterfererMenuStrip
            // 
            this.itsInterfererMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.itsInterfererMenuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.itsInterfererMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ItsMenuItemOptions});
            this.itsInterfererMenuStrip.Location = new System.Drawing.Point(180, 2);
            this.itsInterfererMenuStrip.Name = "itsInterfererMenuStrip";
            this.itsInterfererMenuStrip.Padding = new System.Windows.Forms.Padding(0);
            this.itsInterfererMenuStrip.Size = new System.Drawing.Size(32, 24);
            this.itsInterfererMenuStrip.TabIndex = 16;
            this.itsInterfererMenuStrip.Text = "menuStrip1";
            // 
            // ItsMenuItemOptions
            // 
            this.ItsMenuItemOptions.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ItsMenuItemOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ItsMenuItemOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itsInterfererOptionEditToolStrip,
            this.itsInterfererOptionExportToolStrip,
            this.itsInterfererOptionDeleteToolStrip});
            this.ItsMenuItemOptions.Image = ((System.Drawing.Image)(resources.GetObject("itsInterfererOptionMenuDropDown.Image")));
            this.ItsMenuItemOptions.Name = "itsInterfererOptionMenuDropDown";
            this.ItsMenuItemOptions.Padding = new System.Windows.Forms.Padding(0);
            this.ItsMenuItemOptions.Size = new System.Drawing.Size(29, 20);
            this.ItsMenuItemOptions.Text = "menuStrip1";
            // 
            // itsInterfererOptionEditToolStrip
            // 
            this.itsInterfererOptionEditToolStrip.Name = "itsInterfererOptionEditToolStrip";
            this.itsInterfererOptionEditToolStrip.Size = new System.Drawing.Size(180, 22);
            this.itsInterfererOptionEditToolStrip.Text = "Edit";
            this.itsInterfererOptionEditToolStrip.Click += new System.EventHandler(this.editButton_Click);
            // 
            // itsInterfererOptionDeleteToolStrip
            // 
            this.itsInterfererOptionDeleteToolStrip.Name = "itsInterfererOptionDeleteToolStrip";
            this.itsInterfererOptionDeleteToolStrip.Size = new System.Drawing.Size(180, 22);
            this.itsInterfererOptionDeleteToolStrip.Text = "Delete";
            this.itsInterfererOptionDeleteToolStrip.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // itsInterfererOptionExportToolStrip
            // 
            this.itsInterfererOptionExportToolStrip.Name = "itsInterfererOptionExportToolStrip";
            this.itsInterfererOptionExportToolStrip.Size = new System.Drawing.Size(180, 22);
            this.itsInterfererOptionExportToolStrip.Text = "Export";
            this.itsInterfererOptionExportToolStrip.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // itsInterfererIdentifierToggle
            // 
            this.itsInterfererIdentifierToggle.BackColor = System.Drawing.Color.Transparent;
            this.itsInterfererIdentifierToggle.ImageList = this.itsInterfererIdImageList;
            this.itsInterfererIdentifierToggle.Location = new System.Drawing.Point(4, 4);
            this.itsInterfererIdentifierToggle.Name = "itsInterfererIncludeButton";
            this.itsInterfererIdentifierToggle.Size = new System.Drawing.Size(24, 24);
            this.itsInterfererIdentifierToggle.TabIndex = 2;
            this.itsInterfererIdentifierToggle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.itsInterfererIdNameLabel_MouseClick);
            // 
            // itsInterfererIdImageList
            // 
            this.itsInterfererIdImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("itsInterfererIdImageList.ImageStream")));
            this.itsInterfererIdImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.itsInterfererIdImageList.Images.SetKeyName(0, "audio");
            this.itsInterfererIdImageList.Images.SetKeyName(1, "hid");
            this.itsInterfererIdImageList.Images.SetKeyName(2, "video");
            this.itsInterfererIdImageList.Images.SetKeyName(3, "wifi");
            this.itsInterfererIdImageList.Images.SetKeyName(4, "other");
            this.itsInterfererIdImageList.Images.SetKeyName(5, "bluetooth");
            // 
            // itsInterfererNameLabel
            // 
            this.itsInterfererNameLabel.AutoEllipsis = true;
            this.itsInterfererNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.itsInterfererNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itsInterfererNameLabel.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.itsInterfererNameLabel.ForeColor = System.Drawing.Color.Lime;
            this.itsInterfererNameLabel.Location = new System.Drawing.Point(0, 0);
            this.itsInterfererNameLabel.Name = "itsInterfererNameLabel";
            this.itsInterfererNameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.itsInterfererNameLabel.Size = new System.Drawing.Size(210, 30);
            this.itsInterfererNameLabel.TabIndex = 17;
            this.itsInterfererNameLabel.Text = "Interferer ID Name";
            this.itsInterfererNameLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.itsInterfererNameLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.itsInterfererIdNameLabel_MouseClick);
            // 
            // itsInterfererIdImage
            // 
            this.itsInterfererIdImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itsInterfererIdImage.InitialImage = null;
            this.itsInterfererIdImage.Location = new System.Drawing.Point(2, 32);
            this.itsInterfererIdImage.Name = "itsInterfererIdImage";
            this.itsInterfererIdImage.Size = new System.Drawing.Size(210, 135);
            this.itsInterfererIdImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.itsInterfererIdImage.TabIndex = 1;
            this.itsInterfererIdImage.TabStop = false;
            this.itsInterfererIdImage.Click += new System.EventHandler(this.itsInterfererIdImage_Click);
            this.itsInterfererIdImage.MouseEnter += new System.EventHandler(this.itsInterfererIdImage_MouseEnter);
            this.itsInterfererIdImage.MouseLeave += new System.EventHandler(this.itsInterfererIdImage_MouseLeave);
            // 
            // InterfererIdentifierBlock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.Controls.Add(this.itsInterfererIdImage);
            this.Controls.Add(this.itsInterfererIdLeftPanel);
            this.DoubleBuffered = true;
            this.Name = "InterfererIdentifierBlock";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(214, 169);
            this.itsInterfererIdLeftPanel.ResumeLayout(false);
            this.itsInterfererIdLeftPanel.PerformLayout();
            this.itsInterfererMenuStrip.ResumeLayout(false);
            this.itsInterfererMenuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.itsInterfererIdImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel itsInterfererIdLeftPanel;
        private System.Windows.Forms.Label itsInterfererIdentifierToggle;
        private System.Windows.Forms.ImageList itsInterfererIdImageList;
        private System.Windows.Forms.Label itsInterfererNameLabel;
        private System.Windows.Forms.PictureBox itsInterfererIdImage;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.MenuStrip itsInterfererMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem itsInterfererOptionEditToolStrip;
        private System.Windows.Forms.ToolStripMenuItem itsInterfererOptionDeleteToolStrip;
        public System.Windows.Forms.ToolStripMenuItem ItsMenuItemOptions;
        private System.Windows.Forms.ToolStripMenuItem itsInterfererOptionExportToolStrip;
    }
}
