using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    public sealed partial class DataStoreActionForm
    {
        private System.ComponentModel.IContainer components = null;
        public PictureBox barberPolePictureBox;
        public PictureBox iconPictureBox;
        public Label messageLabel;
        public Panel rootPanel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataStoreActionForm));
            messageLabel = new Label();
            rootPanel = new Panel();
            barberPolePictureBox = new PictureBox();
            iconPictureBox = new PictureBox();
            rootPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)barberPolePictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
            SuspendLayout();

            // messageLabel
            messageLabel.AutoSize = true;
            messageLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            messageLabel.ForeColor = Color.White;
            messageLabel.Location = new Point(62, 11);
            messageLabel.Name = "messageLabel";
            messageLabel.Size = new Size(197, 15);
            messageLabel.TabIndex = 0;
            messageLabel.Text = "Please wait...";
            messageLabel.TextAlign = ContentAlignment.MiddleCenter;
            messageLabel.Visible = false;

            // rootPanel
            rootPanel.BorderStyle = BorderStyle.FixedSingle;
            rootPanel.Controls.Add(barberPolePictureBox);
            rootPanel.Controls.Add(iconPictureBox);
            rootPanel.Controls.Add(messageLabel);
            rootPanel.Location = new Point(4, 3);
            rootPanel.Name = "rootPanel";
            rootPanel.Size = new Size(298, 70);
            rootPanel.TabIndex = 3;
            rootPanel.Visible = false;

            // barberPolePictureBox
            barberPolePictureBox.BackgroundImageLayout = ImageLayout.Center;
            barberPolePictureBox.Image = (Image)resources.GetObject("barberPolePictureBox.Image");
            barberPolePictureBox.Location = new Point(65, 36);
            barberPolePictureBox.Name = "barberPolePictureBox";
            barberPolePictureBox.Size = new Size(220, 20);
            barberPolePictureBox.TabIndex = 3;
            barberPolePictureBox.TabStop = false;
            barberPolePictureBox.Visible = false;

            // iconPictureBox
            iconPictureBox.InitialImage = null;
            iconPictureBox.Location = new Point(8, 13);
            iconPictureBox.Name = "iconPictureBox";
            iconPictureBox.Size = new Size(48, 48);
            iconPictureBox.TabIndex = 1;
            iconPictureBox.TabStop = false;
            iconPictureBox.Visible = false;

            // DataStoreActionForm
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(20, 20, 20);
            ClientSize = new Size(305, 76);
            ControlBox = false;
            Controls.Add(rootPanel);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DataStoreActionForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Data Store";
            rootPanel.ResumeLayout(false);
            rootPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)barberPolePictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
