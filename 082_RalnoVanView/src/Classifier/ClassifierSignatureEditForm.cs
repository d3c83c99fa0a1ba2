/*
 * Modal rename dialog: the text box is prefilled with the current name, Save copies the trimmed
 * text into ItsNewClassifierName and closes with OK, and Cancel closes with Cancel. The caller
 * reads ItsNewClassifierName only after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View.Classifier
{
    public class ClassifierSignatureEditForm : Form
    {
        #region Data Members

        private Button cancelButton;
        private System.ComponentModel.IContainer mOtherComponents;
        private string newName;
        private Button okButton;
        private TextBox signatureNameTextBox;
        private Label signatureNameTextLabel;

        #endregion Data Members

        #region Constructors

        public ClassifierSignatureEditForm(string name)
        {
            InitializeComponent();
            // Only the text box holds the original name; ItsNewClassifierName stays null until
            // Save is clicked.
            signatureNameTextBox.Text = name;//set textbox to original name passed in
        }

        #endregion Constructors

        #region Private Member Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (mOtherComponents != null))
            {
                mOtherComponents.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            signatureNameTextLabel = new Label();
            signatureNameTextBox = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            // 
            // signatureNameTextLabel
            // 
            signatureNameTextLabel.AutoSize = true;
            signatureNameTextLabel.Location = new System.Drawing.Point(12, 9);
            signatureNameTextLabel.Name = "signatureNameTextLabel";
            signatureNameTextLabel.Size = new System.Drawing.Size(38, 13);
            signatureNameTextLabel.TabIndex = 0;
            signatureNameTextLabel.Text = "Name:";
            // 
            // signatureNameTextBox
            // 
            signatureNameTextBox.Location = new System.Drawing.Point(12, 25);
            signatureNameTextBox.Name = "signatureNameTextBox";
            signatureNameTextBox.Size = new System.Drawing.Size(206, 20);
            signatureNameTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(87, 61);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(61, 24);
            okButton.TabIndex = 3;
            okButton.Text = "Save";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += SaveButton_Event;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(154, 61);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(64, 24);
            cancelButton.TabIndex = 4;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // SignatureEditForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(230, 97);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(signatureNameTextBox);
            Controls.Add(signatureNameTextLabel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SignatureEditForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Rename Signature";
            ResumeLayout(false);
            PerformLayout();
        }

        // Saves the new name of the signature when the 'Save' button is clicked on.
        // -------------------------------------------------------------------------
        private void SaveButton_Event(object sender, EventArgs e)
        {
            // The Click handler runs before the OK DialogResult closes the form, so the name is
            // stored by the time ShowDialog returns. Trimming means an all-space entry becomes an
            // empty string, which the caller still accepts.
            if (signatureNameTextBox.Text != null)
                ItsNewClassifierName = signatureNameTextBox.Text.Trim();
        }

        #endregion Private Member Methods

        #region Properties

        // Holds new classifier name.
        // --------------------------
        public string ItsNewClassifierName
        {
            get { return newName; }
            private set { newName = value; }
        }

        #endregion Properties
    }
}
