using System.Windows.Forms;
using System.Drawing;

namespace RalnoVan.View
{
    partial class UtilizationView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label itsThresholdLabel;
        private Button itsThresholdIncreaseButton;
        private Button itsThresholdDecreaseButton;
        private Label itsThresholdValueLabel;
        private Label itsPercentLabel;
        private Panel itsThresholdControlHolder;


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UtilizationView));
            this.itsThresholdLabel = new System.Windows.Forms.Label();
            this.itsThresholdIncreaseButton = new System.Windows.Forms.Button();
            this.itsThresholdDecreaseButton = new System.Windows.Forms.Button();
            this.itsThresholdValueLabel = new System.Windows.Forms.Label();
            this.itsPercentLabel = new System.Windows.Forms.Label();
            this.itsThresholdControlHolder = new System.Windows.Forms.Panel();
            this.itsThresholdControlHolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // itsThresholdLabel
            // 
            this.itsThresholdLabel.AutoSize = true;
            this.itsThresholdLabel.BackColor = System.Drawing.Color.Transparent;
            this.itsThresholdLabel.ForeColor = System.Drawing.Color.Lime;
            this.itsThresholdLabel.Location = new System.Drawing.Point(3, 11);
            this.itsThresholdLabel.Name = "itsThresholdLabel";
            this.itsThresholdLabel.Size = new System.Drawing.Size(67, 13);
            this.itsThresholdLabel.TabIndex = 0;
            this.itsThresholdLabel.Text = "Yellow Level:";
            // 
            // itsThresholdIncreaseButton
            // 
            this.itsThresholdIncreaseButton.BackColor = System.Drawing.Color.Transparent;
            this.itsThresholdIncreaseButton.FlatAppearance.BorderSize = 0;
            this.itsThresholdIncreaseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.itsThresholdIncreaseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.itsThresholdIncreaseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.itsThresholdIncreaseButton.Image = ((System.Drawing.Image)(resources.GetObject("itsThresholdIncreaseButton.Image")));
            this.itsThresholdIncreaseButton.Location = new System.Drawing.Point(118, 3);
            this.itsThresholdIncreaseButton.Name = "itsThresholdIncreaseButton";
            this.itsThresholdIncreaseButton.Size = new System.Drawing.Size(18, 12);
            this.itsThresholdIncreaseButton.TabIndex = 1;
            this.itsThresholdIncreaseButton.UseVisualStyleBackColor = false;
            this.itsThresholdIncreaseButton.Click += new System.EventHandler(this.IncreaseThresholdButton_Click);
            // 
            // itsThresholdDecreaseButton
            // 
            this.itsThresholdDecreaseButton.BackColor = System.Drawing.Color.Transparent;
            this.itsThresholdDecreaseButton.FlatAppearance.BorderSize = 0;
            this.itsThresholdDecreaseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.itsThresholdDecreaseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.itsThresholdDecreaseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.itsThresholdDecreaseButton.Image = ((System.Drawing.Image)(resources.GetObject("itsThresholdDecreaseButton.Image")));
            this.itsThresholdDecreaseButton.Location = new System.Drawing.Point(118, 19);
            this.itsThresholdDecreaseButton.Name = "itsThresholdDecreaseButton";
            this.itsThresholdDecreaseButton.Size = new System.Drawing.Size(18, 12);
            this.itsThresholdDecreaseButton.TabIndex = 2;
            this.itsThresholdDecreaseButton.UseVisualStyleBackColor = false;
            this.itsThresholdDecreaseButton.Click += new System.EventHandler(this.DecreaseThresholdButton_Click);
            // 
            // itsThresholdValueLabel
            // 
            this.itsThresholdValueLabel.BackColor = System.Drawing.Color.Transparent;
            this.itsThresholdValueLabel.ForeColor = System.Drawing.Color.Lime;
            this.itsThresholdValueLabel.Location = new System.Drawing.Point(68, 11);
            this.itsThresholdValueLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.itsThresholdValueLabel.Name = "itsThresholdValueLabel";
            this.itsThresholdValueLabel.Size = new System.Drawing.Size(28, 13);
            this.itsThresholdValueLabel.TabIndex = 3;
            this.itsThresholdValueLabel.Text = "40";
            this.itsThresholdValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // itsPercentLabel
            // 
            this.itsPercentLabel.AutoSize = true;
            this.itsPercentLabel.BackColor = System.Drawing.Color.Transparent;
            this.itsPercentLabel.ForeColor = System.Drawing.Color.Lime;
            this.itsPercentLabel.Location = new System.Drawing.Point(93, 11);
            this.itsPercentLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.itsPercentLabel.Name = "itsPercentLabel";
            this.itsPercentLabel.Size = new System.Drawing.Size(28, 13);
            this.itsPercentLabel.TabIndex = 4;
            this.itsPercentLabel.Text = " %";
            // 
            // itsThresholdControlHolder
            // 
            this.itsThresholdControlHolder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.itsThresholdControlHolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.itsThresholdControlHolder.Controls.Add(this.itsThresholdDecreaseButton);
            this.itsThresholdControlHolder.Controls.Add(this.itsThresholdIncreaseButton);
            this.itsThresholdControlHolder.Controls.Add(this.itsThresholdLabel);
            this.itsThresholdControlHolder.Controls.Add(this.itsThresholdValueLabel);
            this.itsThresholdControlHolder.Controls.Add(this.itsPercentLabel);
            this.itsThresholdControlHolder.Location = new System.Drawing.Point(61, 25);
            this.itsThresholdControlHolder.Name = "itsThresholdControlHolder";
            this.itsThresholdControlHolder.Size = new System.Drawing.Size(144, 37);
            this.itsThresholdControlHolder.TabIndex = 5;
            // 
            // UtilizationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.itsThresholdControlHolder);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UtilizationView";
            this.Padding = new Padding(0, 13, 1, 0);
            this.Size = new System.Drawing.Size(697, 292);
            this.itsThresholdControlHolder.ResumeLayout(false);
            this.itsThresholdControlHolder.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
