using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    public partial class CustomerFeedbackDialog
    {
        private System.ComponentModel.IContainer components = null;
        private RichTextBox richTextBox;
        private CheckBox checkBoxOptIn;
        private Button buttonOK;
        private Panel panelButtons;
        private LinkLabel linkLabelPrivacyStatement;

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
            richTextBox = new RichTextBox();
            checkBoxOptIn = new CheckBox();
            buttonOK = new Button();
            panelButtons = new Panel();
            linkLabelPrivacyStatement = new LinkLabel();
            panelButtons.SuspendLayout();
            SuspendLayout();

            // richTextBox
            richTextBox.Location = new Point(48, 47);
            richTextBox.Margin = new Padding(6, 6, 6, 6);
            richTextBox.Name = "richTextBox";
            richTextBox.ReadOnly = true;
            richTextBox.Size = new Size(956, 577);
            richTextBox.TabIndex = 1;
            richTextBox.Text = "";

            // checkBoxOptIn
            checkBoxOptIn.AutoSize = true;
            checkBoxOptIn.ForeColor = Color.LightGray;
            checkBoxOptIn.Location = new Point(48, 644);
            checkBoxOptIn.Margin = new Padding(6, 6, 6, 6);
            checkBoxOptIn.Name = "checkBoxOptIn";
            checkBoxOptIn.Size = new Size(479, 29);
            checkBoxOptIn.TabIndex = 0;
            checkBoxOptIn.Text = "Yes, I want to share usage data to improve the product";
            checkBoxOptIn.UseVisualStyleBackColor = true;

            // buttonOK
            buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOK.BackColor = Color.FromArgb(102, 102, 102);
            buttonOK.FlatAppearance.BorderColor = Color.FromArgb(122, 122, 122);
            buttonOK.FlatAppearance.BorderSize = 0;
            buttonOK.FlatStyle = FlatStyle.Flat;
            buttonOK.Font = new Font("Segoe UI", 9.75F);
            buttonOK.ForeColor = Color.FromArgb(236, 236, 236);
            buttonOK.ImeMode = ImeMode.NoControl;
            buttonOK.Location = new Point(885, 16);
            buttonOK.Margin = new Padding(6, 6, 6, 6);
            buttonOK.MaximumSize = new Size(120, 58);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(120, 58);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = false;
            buttonOK.Click += new EventHandler(buttonOK_Click);

            // panelButtons
            panelButtons.BackColor = Color.FromArgb(41, 41, 41);
            panelButtons.Controls.Add(buttonOK);
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Location = new Point(0, 697);
            panelButtons.Margin = new Padding(6, 6, 6, 6);
            panelButtons.Name = "panelButtons";
            panelButtons.Padding = new Padding(0, 16, 16, 0);
            panelButtons.Size = new Size(1056, 92);
            panelButtons.TabIndex = 18;

            // linkLabelPrivacyStatement
            linkLabelPrivacyStatement.AutoSize = true;
            linkLabelPrivacyStatement.LinkColor = Color.LightGray;
            linkLabelPrivacyStatement.Location = new Point(696, 645);
            linkLabelPrivacyStatement.Margin = new Padding(4, 0, 4, 0);
            linkLabelPrivacyStatement.Name = "linkLabelPrivacyStatement";
            linkLabelPrivacyStatement.Size = new Size(317, 25);
            linkLabelPrivacyStatement.TabIndex = 19;
            linkLabelPrivacyStatement.TabStop = true;
            linkLabelPrivacyStatement.Text = "Privacy Statement";
            linkLabelPrivacyStatement.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelPrivacyStatement_LinkClicked);

            // CustomerFeedbackDialog
            AutoScaleDimensions = new SizeF(12F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Black;
            ClientSize = new Size(1056, 789);
            Controls.Add(linkLabelPrivacyStatement);
            Controls.Add(panelButtons);
            Controls.Add(checkBoxOptIn);
            Controls.Add(richTextBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(6, 6, 6, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CustomerFeedbackDialog";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Customer Feedback";
            Closed += new EventHandler(checkBoxOptIn_CheckedChanged);
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
