namespace RalnoVan.View
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using RalnoVan.Interface;
	using RalnoVan.Model.Interface;
	using RalnoVan.Properties;
	using RalnoVan.ViewModel;
	using Ninject;
	using Ninject.Parameters;
	

	public partial class ConfirmDeactivateForm : Form
	{
		private IStickyEventAggregator ItsEventAggregator;
		private IChanalyzerAuthenticationService ItsAuthenticationService;
		private Form ItsFormToClose;
		private global::System.ComponentModel.IContainer components;
		private Button ConfirmButton;
		private Button CancelButton;
		private PictureBox pictureBox1;
		private Label ItsPromptLabel;
		// Event handlers
		private void ConfirmDeactivateForm_OnConfirmClick(object sender, EventArgs e)
		{
			Close();
			ItsFormToClose.Close();
			// Runs after this dialog and the owning form have both closed, so no window stays open
			// while the licence is released.
			ItsAuthenticationService.DeactivateLicense();
		}
		
		private void ConfirmDeactivateForm_OnCancelClick(object sender, EventArgs e)
		{
			Close();
		}
		
			/// <summary>
			/// Only managed components are released when disposing; the base class then frees the
			/// window handle.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if(disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose (disposing);
			}
			private void InitializeComponent()
			{
				this.ConfirmButton = new Button();
				this.CancelButton = new Button();
				this.ItsPromptLabel = new Label();
				this.pictureBox1 = new PictureBox();
				((global::System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
				this.SuspendLayout();
				// 
				// ConfirmButton
				// 
				this.ConfirmButton.BackColor = Color.FromArgb(102, 102, 102);
				this.ConfirmButton.FlatAppearance.BorderSize = 0;
				this.ConfirmButton.FlatStyle = FlatStyle.Flat;
				this.ConfirmButton.ForeColor = Color.FromArgb(236, 236, 236);
				this.ConfirmButton.Location = new Point(27, 117);
				this.ConfirmButton.Name = "ConfirmButton";
				this.ConfirmButton.Size = new Size(90, 30);
				this.ConfirmButton.TabIndex = 1;
				this.ConfirmButton.Text = "Yes, please";
				this.ConfirmButton.UseVisualStyleBackColor = false;
				this.ConfirmButton.Click += new EventHandler (this.ConfirmDeactivateForm_OnCancelClick);
				// 
				// CancelButton
				// 
				this.CancelButton.BackColor = Color.FromArgb(102, 102, 102);
				this.CancelButton.FlatAppearance.BorderSize = 0;
				this.CancelButton.FlatStyle = FlatStyle.Flat;
				this.CancelButton.Font = new Font("Microsoft Sans Serif", 9.75F);
				this.CancelButton.ForeColor = Color.FromArgb(236, 236, 236);
				this.CancelButton.Location = new Point(237, 117);
				this.CancelButton.Name = "CancelButton";
				this.CancelButton.Size = new Size(90, 30);
				this.CancelButton.TabIndex = 2;
				this.CancelButton.Text = "Cancel";
				this.CancelButton.UseVisualStyleBackColor = false;
				this.CancelButton.Click += new EventHandler (this.ConfirmDeactivateForm_OnConfirmClick);
				// 
				// ItsPromptLabel
				// 
				this.ItsPromptLabel.AutoSize = true;
				this.ItsPromptLabel.Font = new Font("Microsoft Sans Serif", 10F);
				this.ItsPromptLabel.ForeColor = Color.FromArgb(236, 236, 236);
				this.ItsPromptLabel.Location = new Point(114, 43);
				this.ItsPromptLabel.Name = "ItsPromptLabel";
				this.ItsPromptLabel.Size = new Size(187, 17);
				this.ItsPromptLabel.TabIndex = 4;
				this.ItsPromptLabel.Text = "Deactivate the Chanalyzer Pro license?";
				// 
				// pictureBox1
				// 
				this.pictureBox1.BackColor = Color.Transparent;
				this.pictureBox1.Image = Resources.warning;
				this.pictureBox1.Location = new Point(44, 43);
				this.pictureBox1.Name = "pictureBox1";
				this.pictureBox1.Size = new Size(50, 40);
				this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
				this.pictureBox1.TabIndex = 3;
				this.pictureBox1.TabStop = false;
				// 
				// ConfirmDeactivateForm
				// 
				this.AutoScaleDimensions = new SizeF(6F, 13F);
				this.AutoScaleMode = AutoScaleMode.Font;
				this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				this.BackColor = Color.Black;
				this.ClientSize = new Size(357, 179);
				this.Controls.Add(this.ItsPromptLabel);
				this.Controls.Add(this.pictureBox1);
				this.Controls.Add(this.CancelButton);
				this.Controls.Add(this.ConfirmButton);
				this.FormBorderStyle = FormBorderStyle.FixedSingle;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "ConfirmDeactivateForm";
				this.ShowIcon = false;
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.CenterParent;
				this.Text = "Confirm deactivation";
				((global::System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
				this.ResumeLayout(false);
				this.PerformLayout();
			}
		
		
	}
	
}
