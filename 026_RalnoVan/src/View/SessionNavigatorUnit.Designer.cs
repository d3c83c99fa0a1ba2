namespace RalnoVan.View
{
    partial class SessionNavigatorUnit
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SessionsCombo = new System.Windows.Forms.ComboBox();
            this.NextButton = new System.Windows.Forms.Button();
            this.BackButton = new System.Windows.Forms.Button();
            this.overallLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // SessionsCombo
            // 
            this.SessionsCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SessionsCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.SessionsCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.SessionsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SessionsCombo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.SessionsCombo.ForeColor = System.Drawing.Color.Gray;
            this.SessionsCombo.FormattingEnabled = true;
            this.SessionsCombo.Location = new System.Drawing.Point(61, 22);
            this.SessionsCombo.Name = "SessionsCombo";
            this.SessionsCombo.Size = new System.Drawing.Size(160, 21);
            this.SessionsCombo.TabIndex = 11;
            this.SessionsCombo.SelectedValueChanged += new System.EventHandler(SessionsCombo_SelectedValueChanged);
            // 
            // NextButton
            // 
            this.NextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NextButton.BackColor = System.Drawing.Color.Transparent;
            this.NextButton.FlatAppearance.BorderSize = 0;
            this.NextButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(120, 120, 120);
            this.NextButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.NextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NextButton.ForeColor = System.Drawing.Color.Transparent;
            this.NextButton.Image = RalnoVan.Settings.Resources.ArrowNext;
            this.NextButton.Location = new System.Drawing.Point(32, 20);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(23, 23);
            this.NextButton.TabIndex = 1;
            this.NextButton.UseVisualStyleBackColor = false;
            this.NextButton.Click += new System.EventHandler(NextButton_Click);
            // 
            // BackButton
            // 
            this.BackButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BackButton.BackColor = System.Drawing.Color.Transparent;
            this.BackButton.FlatAppearance.BorderSize = 0;
            this.BackButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(120, 120, 120);
            this.BackButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.BackButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BackButton.ForeColor = System.Drawing.Color.Transparent;
            this.BackButton.Image = RalnoVan.Settings.Resources.ArrowBack;
            this.BackButton.Location = new System.Drawing.Point(4, 20);
            this.BackButton.Name = "BackButton";
            this.BackButton.Size = new System.Drawing.Size(23, 23);
            this.BackButton.TabIndex = 2;
            this.BackButton.UseVisualStyleBackColor = false;
            this.BackButton.Click += new System.EventHandler(BackButton_Click);
            // 
            // overallLabel
            // 
            this.overallLabel.BackColor = System.Drawing.Color.Transparent;
            this.overallLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.overallLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.overallLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.overallLabel.Location = new System.Drawing.Point(0, 0);
            this.overallLabel.Name = "overallLabel";
            this.overallLabel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.overallLabel.Size = new System.Drawing.Size(231, 15);
            this.overallLabel.TabIndex = 3;
            this.overallLabel.Text = "Choose a session to navigate";
            this.overallLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;           
            // 
            // SessionNavigatorUnit
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.overallLabel);
            this.Controls.Add(this.BackButton);
            this.Controls.Add(this.NextButton);
            this.Controls.Add(this.SessionsCombo);
            this.Name = "SessionNavigatorUnit";
            this.Size = new System.Drawing.Size(231, 48);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.ComboBox SessionsCombo;
        private System.Windows.Forms.Button NextButton;
        private System.Windows.Forms.Button BackButton;
        private System.Windows.Forms.Label overallLabel;
    }
}
