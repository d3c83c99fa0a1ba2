/*
 * Shows a fixed dialog for editing report header and footer text: title, company logo path, site
 * info, prepared-for and prepared-by. The values live in private string fields exposed as
 * properties. The owner sets them, calls UpdateFields to copy them into the text boxes, and then
 * shows the form. Done copies the boxes back, runs the owner's callback and closes, while OK only
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.ReportBuilder
{
	public sealed class HeaderProperties : Form
	{
		private Button okButton;
		private TextBox companyLogoTextBox;
		private Button selectLogoButton;
		private IContainer components;
		private Label companyLogoLabel;
		private Button doneButton;
		private TextBox preparedByTextBox;
		private Label preparedByLabel;
		private TextBox preparedForTextBox;
		private Label preparedForLabel;
		private TextBox reportTitleTextBox;
		private Label reportTitleLabel;
		private TextBox siteInfoTextBox;
		private Label siteInfoLabel;
		/// <summary>
		/// Invoked by Done after all five values are stored, so the owner can read the edited set.
		/// </summary>
		private Action updateInfoCallback;
		private string companyLogo = String.Empty;
		private string preparedBy = String.Empty;
		private string preparedFor = String.Empty;
		private string reportTitle = String.Empty;
		private string siteInfo = String.Empty;
		
		 public HeaderProperties(Action updateInfoCallback) 
		{
			 InitializeComponent();
			 // Defaults to the current account name, and this setter also fills its text box, so
			 // it must run after InitializeComponent.
			 ItsPreparedByText = Environment.UserName;
			 ItsUpdateInfoCallback = updateInfoCallback;
		}
		
		protected override void Dispose(bool disposing) 
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() 
		{
			 selectLogoButton = new Button();
			 companyLogoTextBox = new TextBox();
			 companyLogoLabel = new Label();
			 preparedByTextBox = new TextBox();
			 preparedByLabel = new Label();
			 preparedForTextBox = new TextBox();
			 preparedForLabel = new Label();
			 siteInfoTextBox = new TextBox();
			 siteInfoLabel = new Label();
			 reportTitleTextBox = new TextBox();
			 reportTitleLabel = new Label();
			 okButton = new Button();
			 doneButton = new Button();
			 SuspendLayout();
			  
			 selectLogoButton.ForeColor = SystemColors.ControlText;
			 selectLogoButton.Location = new Point(243, 99);
			 selectLogoButton.Name = "Select"; 
			 selectLogoButton.Size = new Size(25, 23);
			 selectLogoButton.TabIndex = 3;
			 selectLogoButton.Text = "...";
			 selectLogoButton.UseVisualStyleBackColor = true;
			 selectLogoButton.Click += new EventHandler(SelectLogoButtonClick);
			 
			 companyLogoTextBox.BackColor = SystemColors.ControlLightLight;
			 companyLogoTextBox.ForeColor = SystemColors.ControlText;
			 companyLogoTextBox.Location = new Point(20, 101);
			 companyLogoTextBox.Name = "ComapnyLogotextBox";
			 companyLogoTextBox.Size = new Size(223, 20);
			 companyLogoTextBox.TabIndex = 2;
			  
			 companyLogoLabel.AutoSize = true;
			 companyLogoLabel.Font = new Font("Maiandra GD", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			 companyLogoLabel.ForeColor = SystemColors.ControlText;
			 companyLogoLabel.Location = new Point(19, 75);
			 companyLogoLabel.Name = "CompanyLogoLabel";
			 companyLogoLabel.Size = new Size(78, 13);
			 companyLogoLabel.TabIndex = 24;
			 companyLogoLabel.Text = "Company Logo:"; 
			  
			 preparedByTextBox.BackColor = SystemColors.ControlLightLight;
			 preparedByTextBox.ForeColor = SystemColors.ControlText;
			 preparedByTextBox.Location = new Point(21, 296);
			 preparedByTextBox.Name = "ItsPreparedByText";
			 preparedByTextBox.Size = new Size(241, 20);
			 preparedByTextBox.TabIndex = 6;
			  
			 preparedByLabel.AutoSize = true;
			 preparedByLabel.Font = new Font("Maiandra GD", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			 preparedByLabel.ForeColor = SystemColors.ControlText;
			 preparedByLabel.Location = new Point(20, 270);
			 preparedByLabel.Name = "PreparedByLabel";
			 preparedByLabel.Size = new Size(66, 13);
			 preparedByLabel.TabIndex = 22;
			 preparedByLabel.Text = "Prepared By:";
			  
			 preparedForTextBox.BackColor = SystemColors.ControlLightLight;
			 preparedForTextBox.ForeColor = SystemColors.ControlText;
			 preparedForTextBox.Location = new Point(21, 231);
			 preparedForTextBox.Name = "ItsPreparedForText";
			 preparedForTextBox.Size = new Size(241, 20);
			 preparedForTextBox.TabIndex = 5;
			  
			 preparedForLabel.AutoSize = true;
			 preparedForLabel.Font = new Font("Maiandra GD", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			 preparedForLabel.ForeColor = SystemColors.ControlText;
			 preparedForLabel.Location = new Point(20, 205);
			 preparedForLabel.Name = "PreparedForLabel";
			 preparedForLabel.Size = new Size(70, 13);
			 preparedForLabel.TabIndex = 20;
			 preparedForLabel.Text = "Prepared For:";
			  
			 siteInfoTextBox.BackColor = SystemColors.ControlLightLight;
			 siteInfoTextBox.ForeColor = SystemColors.ControlText;
			 siteInfoTextBox.Location = new Point(21, 166);
			 siteInfoTextBox.Name = "ItsSiteInfoText";
			 siteInfoTextBox.Size = new Size(241, 20);
			 siteInfoTextBox.TabIndex = 4;
			  
			 siteInfoLabel.AutoSize = true;
			 siteInfoLabel.Font = new Font("Maiandra GD", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			 siteInfoLabel.ForeColor = SystemColors.ControlText;
			 siteInfoLabel.Location = new Point(20, 140);
			 siteInfoLabel.Name = "SiteInfoLabel";
			 siteInfoLabel.Size = new Size(48, 13);
			 siteInfoLabel.TabIndex = 17;
			 siteInfoLabel.Text = "Site Info:";
			  
			 reportTitleTextBox.BackColor = SystemColors.ControlLightLight;
			 reportTitleTextBox.ForeColor = SystemColors.ControlText;
			 reportTitleTextBox.Location = new Point(21, 37);
			 reportTitleTextBox.Name = "ItsReportTitleText";
			 reportTitleTextBox.Size = new Size(241, 20);
			 reportTitleTextBox.TabIndex = 1;
			  
			 reportTitleLabel.AutoSize = true;
			 reportTitleLabel.Font = new Font("Maiandra GD", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			 reportTitleLabel.ForeColor = SystemColors.ControlText;
			 reportTitleLabel.Location = new Point(20, 11);
			 reportTitleLabel.Name = "ReportTitleLabel";
			 reportTitleLabel.Size = new Size(63, 13);
			 reportTitleLabel.TabIndex = 14;
			 reportTitleLabel.Text = "Report Title:";
			
			 okButton.Location = new Point(198, 340);
			 okButton.Name = "OK";
			 okButton.Size = new Size(64, 27);
			 okButton.TabIndex = 8;
			 okButton.Text = "OK";
			 okButton.UseVisualStyleBackColor = true;
			 okButton.Click += new EventHandler(OkButtonClick);
			 
			 doneButton.Location = new Point(128, 340);
			 doneButton.Name = "Done";
			 doneButton.Size = new Size(64, 27);
			 doneButton.TabIndex = 7;
			 doneButton.Text = "Done";
			 doneButton.UseVisualStyleBackColor = true;
			 doneButton.Click += new EventHandler(DoneButtonClick);
			  
			 AutoScaleDimensions = new SizeF(6f, 13f);
			 AutoScaleMode = AutoScaleMode.Font;
			 ClientSize = new Size(284, 378);
			 Controls.Add(okButton);
			 Controls.Add(doneButton);
			 Controls.Add(selectLogoButton);
			 Controls.Add(companyLogoTextBox);
			 Controls.Add(companyLogoLabel);
			 Controls.Add(preparedByTextBox);
			 Controls.Add(preparedByLabel);
			 Controls.Add(preparedForTextBox);
			 Controls.Add(preparedForLabel);
			 Controls.Add(siteInfoTextBox);
			 Controls.Add(siteInfoLabel);
			 Controls.Add(reportTitleTextBox);
			 Controls.Add(reportTitleLabel);
			 FormBorderStyle = FormBorderStyle.FixedDialog;
			 Name = "HeaderProperties";
			 StartPosition = FormStartPosition.CenterParent;
			 Text = "Header / Footer Editor";
			 ResumeLayout(false);
			 PerformLayout();
		}
		
		public String ItsCompanyLogo 
		{
			get 
			{
				return companyLogo;
			}
			set 
			{
				companyLogo = value; 
				// Only this setter and the prepared-by one update their text box, so the other
				// properties need UpdateFields.
				companyLogoTextBox.Text = companyLogo;
			}
		}
		
		public String ItsPreparedByText 
		{
			get 
			{
				return preparedBy;
			}
			internal set 
			{
				preparedBy = value;
				preparedByTextBox.Text = preparedBy;
			}
		}
		
		public String ItsPreparedForText 
		{
			get 
			{
				return preparedFor;
			}
			internal set 
			{
				preparedFor = value;
			}
		}
		
		public String ItsReportTitle 
		{
			get 
			{
				return reportTitle;
			}
			set 
			{
				reportTitle = value;
			}
		}
		
		public String ItsSiteInfoText 
		{
			get 
			{
				return siteInfo;
			}
			internal set 
			{
				siteInfo = value;
			}
		}
		
		public Action ItsUpdateInfoCallback 
		{
			get 
			{
				return updateInfoCallback;
			}
			set 
			{
				updateInfoCallback = value;
			}
		}

		/// <summary>
		/// Call after setting the properties and before showing the form, since most setters leave
		/// the boxes untouched.
		/// </summary>
		public void UpdateFields() 
		{
			// Report Title	 
			reportTitleTextBox.Text = ItsReportTitle;
			// Company Logo	 
			companyLogoTextBox.Text = ItsCompanyLogo;
			// Site Info	 
			siteInfoTextBox.Text = ItsSiteInfoText;
			// Prepared For	 
			preparedForTextBox.Text = ItsPreparedForText;
			// Prepared By	 
			preparedByTextBox.Text = ItsPreparedByText;
		}
		
		/// <summary>
		/// Nothing is copied back, so text edited since the last Done is not kept.
		/// </summary>
		private void OkButtonClick(Object b,
		                EventArgs e) 
		{
			Close();
		}
		
		private void SelectLogoButtonClick(Object b,
		                EventArgs e) 
		{
			OpenFileDialog h;
			DialogResult s;
			 h = new OpenFileDialog {AddExtension = true, DefaultExt = "png", Filter = "PNG Files (*.png)|*.png", SupportMultiDottedExtensions = true};
			// A non-blank box becomes the dialog's starting directory; on cancel the box keeps its
			// old text.
			if (companyLogoTextBox.Text.Trim() != String.Empty) 
			{
				h.InitialDirectory = companyLogoTextBox.Text;
			}
			 s = h.ShowDialog();
			if (s != DialogResult.OK) 
			{
				return;
			}
			 companyLogoTextBox.Text = h.FileName;
		}
		
		private void DoneButtonClick(Object b,
		                EventArgs e) 
		{
			 ItsReportTitle = reportTitleTextBox.Text;
			 ItsCompanyLogo = companyLogoTextBox.Text;
			 ItsSiteInfoText  = siteInfoTextBox.Text;
			 ItsPreparedForText = preparedForTextBox.Text;
			 ItsPreparedByText  = preparedByTextBox.Text;
			 ItsUpdateInfoCallback();
			 Close();
		}
	}
}
