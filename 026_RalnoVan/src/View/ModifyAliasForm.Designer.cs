namespace RalnoVan.View
{
    partial class ModifyAliasForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.aliasTextbox = new System.Windows.Forms.TextBox();
            this.apLabel = new System.Windows.Forms.Label();
            this.macLabel = new System.Windows.Forms.Label();
            this.errorLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.typeIntoLabel = new System.Windows.Forms.Label();
            this.apNameLabel = new System.Windows.Forms.Label();
            this.macAddrLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // aliasTextbox
            // 
            this.aliasTextbox.Location = new System.Drawing.Point(93, 69);
            this.aliasTextbox.MaxLength = 50;
            this.aliasTextbox.Name = "aliasTextbox";
            this.aliasTextbox.Size = new System.Drawing.Size(167, 20);
            this.aliasTextbox.TabIndex = 0;
            // 
            // apLabel
            // 
            this.apLabel.AutoSize = true;
            this.apLabel.Location = new System.Drawing.Point(90, 14);
            this.apLabel.Name = "apLabel";
            this.apLabel.Size = new System.Drawing.Size(67, 13);
            this.apLabel.TabIndex = 1;
            this.apLabel.Text = "WLAN Name";
            // 
            // macLabel
            // 
            this.macLabel.AutoSize = true;
            this.macLabel.Location = new System.Drawing.Point(90, 43);
            this.macLabel.Name = "macLabel";
            this.macLabel.Size = new System.Drawing.Size(53, 13);
            this.macLabel.TabIndex = 3;
            this.macLabel.Text = "MAC Label";
            // 
            // errorLabel
            // 
            this.errorLabel.AutoSize = true;
            this.errorLabel.Location = new System.Drawing.Point(15, 120);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(0, 13);
            this.errorLabel.TabIndex = 4;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(195, 101);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(65, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // typeIntoLabel
            // 
            this.typeIntoLabel.AutoSize = true;
            this.typeIntoLabel.Location = new System.Drawing.Point(12, 70);
            this.typeIntoLabel.Name = "typeIntoLabel";
            this.typeIntoLabel.Size = new System.Drawing.Size(75, 13);
            this.typeIntoLabel.TabIndex = 7;
            this.typeIntoLabel.Text = "Type into box:";
            // 
            // apNameLabel
            // 
            this.apNameLabel.AutoSize = true;
            this.apNameLabel.Location = new System.Drawing.Point(12, 14);
            this.apNameLabel.Name = "apNameLabel";
            this.apNameLabel.Size = new System.Drawing.Size(51, 13);
            this.apNameLabel.TabIndex = 8;
            this.apNameLabel.Text = "WLAN:";
            // 
            // macAddrLabel
            // 
            this.macAddrLabel.AutoSize = true;
            this.macAddrLabel.Location = new System.Drawing.Point(12, 43);
            this.macAddrLabel.Name = "macAddrLabel";
            this.macAddrLabel.Size = new System.Drawing.Size(62, 13);
            this.macAddrLabel.TabIndex = 9;
            this.macAddrLabel.Text = "MAC Label";
            // 
            // ModifyAliasForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(272, 141);
            this.Controls.Add(this.macAddrLabel);
            this.Controls.Add(this.apNameLabel);
            this.Controls.Add(this.typeIntoLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.macLabel);
            this.Controls.Add(this.apLabel);
            this.Controls.Add(this.aliasTextbox);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(288, 180);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(288, 180);
            this.Name = "ModifyAliasForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TextBox aliasTextbox;
        private System.Windows.Forms.Label apLabel;
        private System.Windows.Forms.Label macLabel;
        private System.Windows.Forms.Label errorLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label typeIntoLabel;
        private System.Windows.Forms.Label apNameLabel;
        private System.Windows.Forms.Label macAddrLabel;
    }
}
