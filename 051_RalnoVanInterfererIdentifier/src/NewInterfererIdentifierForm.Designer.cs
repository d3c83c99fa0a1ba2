namespace RalnoVan.InterfererIdentifier
{
    partial class NewInterfererIdentifierForm
    {
        #region Designer methods
		
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.nameComboBox = new System.Windows.Forms.ComboBox();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.nameLabel = new System.Windows.Forms.Label();
            this.categoryComboBox = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.existingInterfererIdentifierPanel = new System.Windows.Forms.Panel();
            this.newInterfererIdentifierPanel = new System.Windows.Forms.Panel();
            this.createNewInterfererIdentifierRadioButton = new System.Windows.Forms.RadioButton();
            this.useExistiongInterferenceRadio = new System.Windows.Forms.RadioButton();
            this.identifierNameLabel = new System.Windows.Forms.Label();
            this.identifierImage = new System.Windows.Forms.PictureBox();
            this.submitToLibraryCheckBox = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.existingInterfererIdentifierPanel.SuspendLayout();
            this.newInterfererIdentifierPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.identifierImage)).BeginInit();
            this.SuspendLayout();
            //
            // nameComboBox
            //
            this.nameComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.nameComboBox.FormattingEnabled = true;
            this.nameComboBox.Location = new System.Drawing.Point(6, 25);
            this.nameComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.nameComboBox.Name = "nameComboBox";
            this.nameComboBox.Size = new System.Drawing.Size(295, 23);
            this.nameComboBox.TabIndex = 1;
            this.nameComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputNameTextBox_KeyDown);

            // 
            // categoryLabel
            // 
            this.categoryLabel.AutoSize = true;
            this.categoryLabel.Location = new System.Drawing.Point(16, 96);
            this.categoryLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.categoryLabel.Name = "categoryLabel";
            this.categoryLabel.Size = new System.Drawing.Size(0, 15);
            this.categoryLabel.TabIndex = 1;
            this.categoryLabel.Text = "Category:";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(28, 6);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 30);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(134, 6);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 30);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(16, 8);
            this.nameLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(48, 15);
            this.nameLabel.TabIndex = 8;
            this.nameLabel.Text = "Name:";

            // 
            // categoryComboBox
            // 
            this.categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.categoryComboBox.FormattingEnabled = true;
            this.categoryComboBox.Location = new System.Drawing.Point(6, 113);
            this.categoryComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.categoryComboBox.Name = "categoryComboBox";
            this.categoryComboBox.Size = new System.Drawing.Size(295, 23);
            this.categoryComboBox.TabIndex = 0;
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.Controls.Add(this.existingInterfererIdentifierPanel);
            this.tableLayoutPanel1.Controls.Add(this.newInterfererIdentifierPanel);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 142);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Size = new System.Drawing.Size(295, 328);
            this.tableLayoutPanel1.TabIndex = 11;
            //
            // existingInterfererIdentifierPanel
            //
            this.existingInterfererIdentifierPanel.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.existingInterfererIdentifierPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.existingInterfererIdentifierPanel.Controls.Add(this.submitToLibraryCheckBox);
            this.existingInterfererIdentifierPanel.Controls.Add(this.useExistiongInterferenceRadio);
            this.existingInterfererIdentifierPanel.Controls.Add(this.createNewInterfererIdentifierRadioButton);
            this.existingInterfererIdentifierPanel.Controls.Add(this.identifierNameLabel);
            this.existingInterfererIdentifierPanel.Controls.Add(this.identifierImage);
            this.existingInterfererIdentifierPanel.Location = new System.Drawing.Point(0, 0);
            this.existingInterfererIdentifierPanel.Margin = new System.Windows.Forms.Padding(0);
            this.existingInterfererIdentifierPanel.Name = "existingInterfererIdentifierPanel";
            this.existingInterfererIdentifierPanel.Size = new System.Drawing.Size(295, 368);
            this.existingInterfererIdentifierPanel.TabIndex = 6;
            this.existingInterfererIdentifierPanel.Visible = false;
            //
            // newInterfererIdentifierPanel
            //
            this.newInterfererIdentifierPanel.Controls.Add(this.okButton);
            this.newInterfererIdentifierPanel.Controls.Add(this.cancelButton);
            this.newInterfererIdentifierPanel.Location = new System.Drawing.Point(0, 374);
            this.newInterfererIdentifierPanel.Margin = new System.Windows.Forms.Padding(0);
            this.newInterfererIdentifierPanel.Name = "newInterfererIdentifierPanel";
            this.newInterfererIdentifierPanel.Size = new System.Drawing.Size(295, 47);
            this.newInterfererIdentifierPanel.TabIndex = 11;
            //
            // createNewInterfererIdentifierRadioButton
            //
            this.createNewInterfererIdentifierRadioButton.AutoSize = true;
            this.createNewInterfererIdentifierRadioButton.Location = new System.Drawing.Point(29, 338);
            this.createNewInterfererIdentifierRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.createNewInterfererIdentifierRadioButton.Name = "createNewInterfererIdentifierRadioButton";
            this.createNewInterfererIdentifierRadioButton.Size = new System.Drawing.Size(146, 19);
            this.createNewInterfererIdentifierRadioButton.TabIndex = 2;
            this.createNewInterfererIdentifierRadioButton.Text = "Create a new definition";
            this.createNewInterfererIdentifierRadioButton.UseVisualStyleBackColor = true;
            //
            // useExistiongInterferenceRadio
            //
            this.useExistiongInterferenceRadio.AutoSize = true;
            this.useExistiongInterferenceRadio.Checked = true;
            this.useExistiongInterferenceRadio.Location = new System.Drawing.Point(29, 313);
            this.useExistiongInterferenceRadio.Margin = new System.Windows.Forms.Padding(4);
            this.useExistiongInterferenceRadio.Name = "useExistiongInterferenceRadio";
            this.useExistiongInterferenceRadio.Size = new System.Drawing.Size(154, 19);
            this.useExistiongInterferenceRadio.TabIndex = 3;
            this.useExistiongInterferenceRadio.TabStop = true;
            this.useExistiongInterferenceRadio.Text = "Use the existing outline?";
            this.useExistiongInterferenceRadio.UseVisualStyleBackColor = true;
            this.useExistiongInterferenceRadio.CheckedChanged += new System.EventHandler(this.useExistingInterfererIdentifierRadio_CheckedChanged);
            //
            // identifierNameLabel
            //
            this.identifierNameLabel.AutoSize = true;
            this.identifierNameLabel.Location = new System.Drawing.Point(10, 341);
            this.identifierNameLabel.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.identifierNameLabel.Name = "identifierNameLabel";
            this.identifierNameLabel.Size = new System.Drawing.Size(0, 15);
            this.identifierNameLabel.TabIndex = 1;
            this.identifierNameLabel.Text = "Existing interferer";
            this.identifierNameLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // identifierImage
            //
            this.identifierImage.Location = new System.Drawing.Point(3, 2);
            this.identifierImage.Margin = new System.Windows.Forms.Padding(4);
            this.identifierImage.Name = "identifierImage";
            this.identifierImage.Size = new System.Drawing.Size(287, 303);
            this.identifierImage.TabIndex = 0;
            this.identifierImage.TabStop = false;
            //
            // submitToLibraryCheckBox
            //
            this.submitToLibraryCheckBox.AutoSize = true;
            this.submitToLibraryCheckBox.Checked = true;
            this.submitToLibraryCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.submitToLibraryCheckBox.Location = new System.Drawing.Point(6, 31);
            this.submitToLibraryCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.submitToLibraryCheckBox.Name = "submitToLibraryCheckBox";
            this.submitToLibraryCheckBox.Size = new System.Drawing.Size(204, 19);
            this.submitToLibraryCheckBox.TabIndex = 4;
            this.submitToLibraryCheckBox.Text = "Submit to library to be verified?";
            this.submitToLibraryCheckBox.UseVisualStyleBackColor = true;       

            //
            // NewInterfererIdentifierForm
            //
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(312, 440);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.nameComboBox);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.categoryLabel);
            this.Controls.Add(this.categoryComboBox);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewInterfererIdentifierForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Device";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.existingInterfererIdentifierPanel.ResumeLayout(false);
            this.existingInterfererIdentifierPanel.PerformLayout();
            this.newInterfererIdentifierPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.identifierImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
