namespace RalnoVan.Report {
    public abstract partial class AbstractReportBlock {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label titleLbl;
        private System.Windows.Forms.Panel titlePanel;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Button resnapButton;
        private System.Windows.Forms.Button editPropertiesButton;
        protected System.Windows.Forms.Panel thumbnailPanel;
        private System.Windows.Forms.Label timestampLabel;

        #region "Component Designer generated code"

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            titleLbl = new System.Windows.Forms.Label();
            editPropertiesButton = new System.Windows.Forms.Button();
            resnapButton = new System.Windows.Forms.Button();
            deleteButton = new System.Windows.Forms.Button();
            titlePanel = new System.Windows.Forms.Panel();
            buttonsPanel = new System.Windows.Forms.Panel();
            thumbnailPanel = new System.Windows.Forms.Panel();
            timestampLabel = new System.Windows.Forms.Label();
            titlePanel.SuspendLayout();
            buttonsPanel.SuspendLayout();
            thumbnailPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // titleLbl
            //
            titleLbl.AutoSize = true;
            titleLbl.BackColor = System.Drawing.Color.Transparent;
            titleLbl.Font = new System.Drawing.Font(a.j.bi(9233), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            titleLbl.Location = new System.Drawing.Point(3, 6);
            titleLbl.Name = a.j.bi(9246);
            titleLbl.Size = new System.Drawing.Size(27, 13);
            titleLbl.TabIndex = 2;
            titleLbl.Text = a.j.bi(9263);
            titleLbl.MouseEnter += new System.EventHandler(thumbnailPanel_MouseEnter);
            //
            // editPropertiesButton
            //
            editPropertiesButton.BackColor = System.Drawing.Color.Transparent;
            editPropertiesButton.BackgroundImage = global::RalnoVan.Properties.Resources.edit;
            editPropertiesButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            editPropertiesButton.Dock = System.Windows.Forms.DockStyle.Right;
            editPropertiesButton.FlatAppearance.BorderSize = 0;
            editPropertiesButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            editPropertiesButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            editPropertiesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            editPropertiesButton.Location = new System.Drawing.Point(30, 0);
            editPropertiesButton.Name = a.j.bi(9274);
            editPropertiesButton.Size = new System.Drawing.Size(30, 28);
            editPropertiesButton.TabIndex = 13;
            editPropertiesButton.UseVisualStyleBackColor = false;
            editPropertiesButton.Click += new System.EventHandler(EditPropertiesButton_Click);
            editPropertiesButton.MouseEnter += new System.EventHandler(thumbnailPanel_MouseEnter);
            //
            // resnapButton
            //
            resnapButton.BackColor = System.Drawing.Color.Transparent;
            resnapButton.BackgroundImage = global::RalnoVan.Properties.Resources.resnap;
            resnapButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            resnapButton.Dock = System.Windows.Forms.DockStyle.Right;
            resnapButton.FlatAppearance.BorderSize = 0;
            resnapButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resnapButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            resnapButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resnapButton.Location = new System.Drawing.Point(0, 0);
            resnapButton.Name = a.j.bi(9315);
            resnapButton.Size = new System.Drawing.Size(30, 28);
            resnapButton.TabIndex = 14;
            resnapButton.UseVisualStyleBackColor = false;
            resnapButton.Click += new System.EventHandler(ResnapButton_Click);
            resnapButton.MouseEnter += new System.EventHandler(thumbnailPanel_MouseEnter);
            //
            // deleteButton
            //
            deleteButton.BackColor = System.Drawing.Color.Transparent;
            deleteButton.BackgroundImage = global::RalnoVan.Properties.Resources.closeView;
            deleteButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            deleteButton.Dock = System.Windows.Forms.DockStyle.Right;
            deleteButton.FlatAppearance.BorderSize = 0;
            deleteButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            deleteButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            deleteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            deleteButton.ForeColor = System.Drawing.Color.Transparent;
            deleteButton.Location = new System.Drawing.Point(60, 0);
            deleteButton.Margin = new System.Windows.Forms.Padding(0);
            deleteButton.Name = a.j.bi(9340);
            deleteButton.Size = new System.Drawing.Size(30, 28);
            deleteButton.TabIndex = 12;
            deleteButton.UseVisualStyleBackColor = false;
            deleteButton.Click += new System.EventHandler(DeleteButton_Click);
            deleteButton.MouseEnter += new System.EventHandler(thumbnailPanel_MouseEnter);
            //
            // titlePanel
            //
            titlePanel.BackColor = System.Drawing.Color.Transparent;
            titlePanel.BackgroundImage = global::RalnoVan.Properties.Resources.gradientDark;
            titlePanel.Controls.Add(buttonsPanel);
            titlePanel.Controls.Add(titleLbl);
            titlePanel.Cursor = System.Windows.Forms.Cursors.Hand;
            titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            titlePanel.Location = new System.Drawing.Point(0, 0);
            titlePanel.Name = a.j.bi(9365);
            titlePanel.Size = new System.Drawing.Size(316, 28);
            titlePanel.TabIndex = 10;
            titlePanel.MouseEnter += new System.EventHandler(thumbnailPanel_MouseEnter);
            //
            // buttonsPanel
            //
            buttonsPanel.AutoSize = true;
            buttonsPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            buttonsPanel.Controls.Add(resnapButton);
            buttonsPanel.Controls.Add(editPropertiesButton);
            buttonsPanel.Controls.Add(deleteButton);
            buttonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            buttonsPanel.Location = new System.Drawing.Point(226, 0);
            buttonsPanel.Name = a.j.bi(9386);
            buttonsPanel.Size = new System.Drawing.Size(90, 28);
            buttonsPanel.TabIndex = 3;
            buttonsPanel.MouseEnter += new System.EventHandler(thumbnailPanel_MouseEnter);
            //
            // thumbnailPanel
            //
            thumbnailPanel.BackColor = System.Drawing.Color.Transparent;
            thumbnailPanel.Controls.Add(timestampLabel);
            thumbnailPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            thumbnailPanel.Location = new System.Drawing.Point(0, 28);
            thumbnailPanel.Margin = new System.Windows.Forms.Padding(0);
            thumbnailPanel.Name = a.j.bi(9411);
            thumbnailPanel.Size = new System.Drawing.Size(316, 100);
            thumbnailPanel.TabIndex = 11;
            thumbnailPanel.DoubleClick += new System.EventHandler(EditPropertiesButton_Click);
            thumbnailPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(thumbnailPanel_ControlAdded);
            thumbnailPanel.ControlRemoved += new System.Windows.Forms.ControlEventHandler(thumbnailPanel_ControlRemoved);
            thumbnailPanel.MouseEnter += new System.EventHandler(thumbnailPanel_MouseEnter);
            //
            // timestampLabel
            //
            timestampLabel.AutoSize = true;
            timestampLabel.BackColor = System.Drawing.Color.Transparent;
            timestampLabel.Dock = System.Windows.Forms.DockStyle.Right;
            timestampLabel.Font = new System.Drawing.Font(a.j.bi(9233), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            timestampLabel.ForeColor = System.Drawing.Color.Gray;
            timestampLabel.Location = new System.Drawing.Point(316, 0);
            timestampLabel.Name = a.j.bi(9440);
            timestampLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            timestampLabel.Size = new System.Drawing.Size(0, 13);
            timestampLabel.TabIndex = 16;
            timestampLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            timestampLabel.MouseEnter += new System.EventHandler(thumbnailPanel_MouseEnter);
            //
            // AbstractReportBlock
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = global::RalnoVan.Properties.Resources.gradientLight;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(thumbnailPanel);
            this.Controls.Add(titlePanel);
            this.Name = a.j.bi(9469);
            this.Size = new System.Drawing.Size(316, 128);
            titlePanel.ResumeLayout(false);
            titlePanel.PerformLayout();
            buttonsPanel.ResumeLayout(false);
            thumbnailPanel.ResumeLayout(false);
            thumbnailPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
