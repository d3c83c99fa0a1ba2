/*
 * Shows a name in a text box, and the trimmed text becomes ItsNewSessionName only when OK is
 * clicked; Enter and Escape act as OK and Cancel, which close the form with DialogResult OK or
 * Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    public class SessionEditForm : Form
    {
        /// <summary>
        /// Stays null unless OK is clicked, so a cancelled dialog gives a null ItsNewSessionName.
        /// </summary>
        private string _name;
        private IContainer components;
        private Label label1;
        private TextBox sessionNameTextBox;
        private Button okButton;
        private Button cancelButton;
        public string ItsNewSessionName
        {
            get { return this._name; }
            private set { this._name = value; }
        }

        public SessionEditForm(string name)
        {
            this.InitializeComponent();
            this.sessionNameTextBox.Text = name;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.sessionNameTextBox.Text != null)
            {
                // Trimming turns "  Lab 2  " into "Lab 2".
                _name = this.sessionNameTextBox.Text.Trim();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.sessionNameTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // sessionNameTextBox
            // 
            this.sessionNameTextBox.Location = new System.Drawing.Point(12, 25);
            this.sessionNameTextBox.MaxLength = 1024;
            this.sessionNameTextBox.Name = "sessionNameTextBox";
            this.sessionNameTextBox.Size = new System.Drawing.Size(206, 20);
            this.sessionNameTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(87, 61);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(61, 24);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(154, 61);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(64, 24);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // SessionEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(230, 97);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.sessionNameTextBox);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SessionEditForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AP Alias";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
