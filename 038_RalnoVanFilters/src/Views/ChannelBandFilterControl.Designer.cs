using RalnoVan.Resources.Views;

namespace RalnoVan.Filters.Views
{
    partial class ChannelBandFilterControl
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
            this.ItsTextBox = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ItsFilterArrowButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ItsTextBox
            // 
            this.ItsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ItsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ItsTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItsTextBox.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ItsTextBox.Location = new System.Drawing.Point(4, 4);
            this.ItsTextBox.Size = new System.Drawing.Size(24, 18);
            this.ItsTextBox.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.ItsTextBox);
            this.panel1.Controls.Add(this.ItsFilterArrowButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Size = new System.Drawing.Size(26, 27);
            this.panel1.TabIndex = 2;
            // 
            // ItsFilterArrowButton
            // 
            this.ItsFilterArrowButton.AutoSize = true;
            this.ItsFilterArrowButton.BackgroundImage = 
              (System.Drawing.Image)new ChannelBandFilterControl_ItsFilterArrowButton().GetObject();
            this.ItsFilterArrowButton.BackgroundImageLayout = 
              ((System.Windows.Forms.ImageLayout)(((System.Windows.Forms.ImageLayout.Stretch | System.Windows.Forms.ImageLayout.Tile) 
            | System.Windows.Forms.ImageLayout.Center)));
            this.ItsFilterArrowButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ItsFilterArrowButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.ItsFilterArrowButton.FlatAppearance.BorderSize = 0;
            this.ItsFilterArrowButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ItsFilterArrowButton.Location = new System.Drawing.Point(29, 0);
            this.ItsFilterArrowButton.Size = new System.Drawing.Size(2, 27);
            this.ItsFilterArrowButton.TabIndex = 2;
            this.ItsFilterArrowButton.UseVisualStyleBackColor = false;
            this.ItsFilterArrowButton.Click += new System.EventHandler(this.ItsFilterArrowButton_Click);
            // 
            // ChannelBandFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.MaximumSize = new System.Drawing.Size(30, 31);
            this.Size = new System.Drawing.Size(26, 27);
            this.Load += new System.EventHandler(this.ChannelBandFilterControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox ItsTextBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button ItsFilterArrowButton;
    }
}
