/*
 * A modal dialog for editing a title page block's company name, date text, title, timestamp,
 * creation date and logo. UpdateFields copies the block's values into the controls. OK writes them
 * back into the same block, loads any chosen logo image, publishes a SimpleEventArgsEvent and
 * closes the form. Cancel closes the form without touching the block. The block passed to the
 * constructor is the only state the handlers share.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.ViewModel;
using Ninject;
using Ninject.Syntax;

namespace RalnoVan.ReportBuilder.View
{
    public class TitlePageProperties : Form
    {
        private Button cancelButton;
        private TextBox logoPathTextBox;
        private Button browseButton;
        private System.ComponentModel.IContainer components;
        private Label logoLabel;
        private Button okButton;
        private TextBox titleTextBox;
        private Label titleLabel;
        private TextBox timestampTextBox;
        private Label timestampLabel;
        private TextBox dateTextBox;
        private Label dateLabel;
        private TextBox companyNameTextBox;
        private Label companyNameLabel;
        private Label creationDateLabel;
        private DateTimePicker creationDatePicker;
        private readonly TitlePageReportBlockViewModel itsBlock;
        private readonly IEventAggregator itsEventAggregator;

        public TitlePageProperties(TitlePageReportBlockViewModel block)
        {
            InitializeComponent();
            itsBlock = block;
            // The aggregator is resolved once here and used only by OnOkClick, to announce that
            // the block changed.
            itsEventAggregator = ((IResolutionRoot)SingletonHolder48.bzl(SingletonHolder47.bzj())).Get<IEventAggregator>();
        }

        public void UpdateFields()
        {
            companyNameTextBox.Text = itsBlock.ItsCompanyName;
            timestampTextBox.Text = itsBlock.ItsTimestamp;
            dateTextBox.Text = itsBlock.ItsDateText;
            titleTextBox.Text = itsBlock.ItsTitle;
            // The block stores an Image, not a path, so the box starts empty; leaving it empty at
            // OK keeps the current logo.
            logoPathTextBox.Text = string.Empty;
            creationDatePicker.Value = itsBlock.ItsCreationDate;
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // If several files are picked, FileName holds only the first, and that one is used.
            dialog.Multiselect = true;
            dialog.Title = "Select Image...";
            dialog.Filter = "Images|*.bmp;*.emf;*.exif;*.gif;*.ico;*.jpeg;*.jpg;*.png;*.tiff;*.wmf";
            dialog.CheckFileExists = true;

            // The previous path is preselected only when the box holds more than whitespace.
            if (logoPathTextBox.Text.Trim() != string.Empty)
                dialog.FileName = logoPathTextBox.Text;

            // Cancelling the file dialog leaves the path box unchanged.
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            logoPathTextBox.Text = dialog.FileName;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            itsBlock.ItsDateText = dateTextBox.Text;
            itsBlock.ItsCompanyName = companyNameTextBox.Text;

            string logoPath = logoPathTextBox.Text.Trim();
            // File.Exists is false for an empty or missing path, so the existing logo is kept in
            // that case, as it is for a file that is no image (Image.FromFile throws
            // OutOfMemoryException for it).
            if (File.Exists(logoPath))
            {
                try
                {
                    itsBlock.ItsLogo = Image.FromFile(logoPath);
                    // This runs only after the image has loaded, so a missing file or a failed
                    // load skips it.
                    Holder164.ecx(ApplicationContextSource.cht(), logoPath);
                }
                catch (OutOfMemoryException)
                {
                }
            }

            // This call is made on every OK, whether or not a logo was loaded.
            Holder165.ecz(ApplicationContextSource.cht(), titleTextBox.Text);

            itsBlock.ItsTitle = titleTextBox.Text;
            itsBlock.ItsTimestamp = timestampTextBox.Text;
            itsBlock.ItsCreationDate = creationDatePicker.Value;
            // The event is published only after every field is written, so listeners see the
            // complete new state.
            itsEventAggregator.GetEvent<SimpleEventArgsEvent>().Publish(EventArgs.Empty);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it can still be null here.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            browseButton = new Button();
            logoPathTextBox = new TextBox();
            logoLabel = new Label();
            titleTextBox = new TextBox();
            titleLabel = new Label();
            timestampTextBox = new TextBox();
            timestampLabel = new Label();
            companyNameTextBox = new TextBox();
            companyNameLabel = new Label();
            dateTextBox = new TextBox();
            dateLabel = new Label();
            cancelButton = new Button();
            okButton = new Button();
            creationDateLabel = new Label();
            creationDatePicker = new DateTimePicker();
            SuspendLayout();

            browseButton.ForeColor = rk.cpd();
            browseButton.Location = new Point(ResourceTables.GetInt(142), ResourceTables.GetInt(143));
            browseButton.Name = EmbeddedResourceTable.LookupString(16368);
            browseButton.Size = new Size(ResourceTables.GetInt(14), ResourceTables.GetInt(100));
            browseButton.TabIndex = 3;
            browseButton.Text = "...";
            browseButton.UseVisualStyleBackColor = true;
            browseButton.Click += new EventHandler(OnBrowseClick);

            logoPathTextBox.BackColor = rm.cph();
            logoPathTextBox.ForeColor = rk.cpd();
            logoPathTextBox.Location = new Point(ResourceTables.GetInt(21), ResourceTables.GetInt(144));
            logoPathTextBox.Name = EmbeddedResourceTable.LookupString(16301);
            logoPathTextBox.Size = new Size(ResourceTables.GetInt(145), ResourceTables.GetInt(21));
            logoPathTextBox.TabIndex = ResourceTables.GetInt(1);

            logoLabel.AutoSize = true;
            logoLabel.Font = new Font(EmbeddedResourceTable.LookupString(16272), ResourceTables.GetFloat(10),
                FontStyle.Regular, GraphicsUnit.Point, 0);
            logoLabel.ForeColor = rk.cpd();
            logoLabel.Location = new Point(ResourceTables.GetInt(52), ResourceTables.GetInt(128));
            logoLabel.Name = EmbeddedResourceTable.LookupString(12421);
            logoLabel.Size = new Size(ResourceTables.GetInt(146), ResourceTables.GetInt(41));
            logoLabel.TabIndex = ResourceTables.GetInt(147);
            logoLabel.Text = "Logo";

            titleTextBox.BackColor = rm.cph();
            titleTextBox.ForeColor = rk.cpd();
            titleTextBox.Location = new Point(ResourceTables.GetInt(148), ResourceTables.GetInt(149));
            titleTextBox.Name = EmbeddedResourceTable.LookupString(11481);
            titleTextBox.Size = new Size(ResourceTables.GetInt(150), ResourceTables.GetInt(21));
            titleTextBox.TabIndex = ResourceTables.GetInt(5);

            titleLabel.AutoSize = true;
            titleLabel.Font = new Font(EmbeddedResourceTable.LookupString(16272), ResourceTables.GetFloat(10),
                FontStyle.Regular, GraphicsUnit.Point, 0);
            titleLabel.ForeColor = rk.cpd();
            titleLabel.Location = new Point(ResourceTables.GetInt(21), ResourceTables.GetInt(151));
            titleLabel.Name = EmbeddedResourceTable.LookupString(11428);
            titleLabel.Size = new Size(ResourceTables.GetInt(152), ResourceTables.GetInt(41));
            titleLabel.TabIndex = ResourceTables.GetInt(17);
            titleLabel.Text = "Title";

            timestampTextBox.BackColor = rm.cph();
            timestampTextBox.ForeColor = rk.cpd();
            timestampTextBox.Location = new Point(ResourceTables.GetInt(148), ResourceTables.GetInt(153));
            timestampTextBox.Name = EmbeddedResourceTable.LookupString(11361);
            timestampTextBox.Size = new Size(ResourceTables.GetInt(150), ResourceTables.GetInt(21));
            timestampTextBox.TabIndex = ResourceTables.GetInt(8);

            timestampLabel.AutoSize = true;
            timestampLabel.Font = new Font(EmbeddedResourceTable.LookupString(16272), ResourceTables.GetFloat(10),
                FontStyle.Regular, GraphicsUnit.Point, 0);
            timestampLabel.ForeColor = rk.cpd();
            timestampLabel.Location = new Point(ResourceTables.GetInt(21), ResourceTables.GetInt(154));
            timestampLabel.Name = EmbeddedResourceTable.LookupString(11382);
            timestampLabel.Size = new Size(ResourceTables.GetInt(155), ResourceTables.GetInt(41));
            timestampLabel.TabIndex = ResourceTables.GetInt(21);
            timestampLabel.Text = EmbeddedResourceTable.LookupString(11335);

            companyNameTextBox.BackColor = rm.cph();
            companyNameTextBox.ForeColor = rk.cpd();
            companyNameTextBox.Location = new Point(ResourceTables.GetInt(148), ResourceTables.GetInt(19));
            companyNameTextBox.Name = EmbeddedResourceTable.LookupString(11354);
            companyNameTextBox.Size = new Size(ResourceTables.GetInt(150), ResourceTables.GetInt(21));
            companyNameTextBox.TabIndex = ResourceTables.GetInt(7);

            companyNameLabel.AutoSize = true;
            companyNameLabel.Font = new Font(EmbeddedResourceTable.LookupString(16272), ResourceTables.GetFloat(10),
                FontStyle.Regular, GraphicsUnit.Point, 0);
            companyNameLabel.ForeColor = rk.cpd();
            companyNameLabel.Location = new Point(ResourceTables.GetInt(21), ResourceTables.GetInt(156));
            companyNameLabel.Name = EmbeddedResourceTable.LookupString(11310);
            companyNameLabel.Size = new Size(ResourceTables.GetInt(58), ResourceTables.GetInt(41));
            companyNameLabel.TabIndex = ResourceTables.GetInt(102);
            companyNameLabel.Text = EmbeddedResourceTable.LookupString(11298);

            dateTextBox.BackColor = rm.cph();
            dateTextBox.ForeColor = rk.cpd();
            dateTextBox.Location = new Point(ResourceTables.GetInt(148), ResourceTables.GetInt(157));
            dateTextBox.Name = EmbeddedResourceTable.LookupString(11316);
            dateTextBox.Size = new Size(ResourceTables.GetInt(150), ResourceTables.GetInt(21));
            dateTextBox.TabIndex = 1;

            dateLabel.AutoSize = true;
            dateLabel.Font = new Font(EmbeddedResourceTable.LookupString(16272), ResourceTables.GetFloat(10),
                FontStyle.Regular, GraphicsUnit.Point, 0);
            dateLabel.ForeColor = rk.cpd();
            dateLabel.Location = new Point(ResourceTables.GetInt(21), ResourceTables.GetInt(26));
            dateLabel.Name = EmbeddedResourceTable.LookupString(11269);
            dateLabel.Size = new Size(ResourceTables.GetInt(80), ResourceTables.GetInt(41));
            dateLabel.TabIndex = ResourceTables.GetInt(36);
            dateLabel.Text = EmbeddedResourceTable.LookupString(11775);

            cancelButton.Location = new Point(ResourceTables.GetInt(125), ResourceTables.GetInt(158));
            cancelButton.Name = EmbeddedResourceTable.LookupString(11737);
            cancelButton.Size = new Size(ResourceTables.GetInt(31), ResourceTables.GetInt(32));
            cancelButton.TabIndex = ResourceTables.GetInt(56);
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(OnCancelClick);

            okButton.Location = new Point(ResourceTables.GetInt(23), ResourceTables.GetInt(158));
            okButton.Name = EmbeddedResourceTable.LookupString(11707);
            okButton.Size = new Size(ResourceTables.GetInt(31), ResourceTables.GetInt(32));
            okButton.TabIndex = ResourceTables.GetInt(10);
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(OnOkClick);

            creationDateLabel.AutoSize = true;
            creationDateLabel.Font = new Font(EmbeddedResourceTable.LookupString(16272), ResourceTables.GetFloat(10),
                FontStyle.Regular, GraphicsUnit.Point, 0);
            creationDateLabel.ForeColor = rk.cpd();
            creationDateLabel.Location = new Point(ResourceTables.GetInt(102), ResourceTables.GetInt(159));
            creationDateLabel.Name = EmbeddedResourceTable.LookupString(8229);
            creationDateLabel.Size = new Size(ResourceTables.GetInt(44), ResourceTables.GetInt(41));
            creationDateLabel.TabIndex = ResourceTables.GetInt(3);
            creationDateLabel.Text = EmbeddedResourceTable.LookupString(8248);

            creationDatePicker.Format = (DateTimePickerFormat)ResourceTables.GetInt(56);
            creationDatePicker.Location = new Point(ResourceTables.GetInt(21), ResourceTables.GetInt(160));
            creationDatePicker.Name = EmbeddedResourceTable.LookupString(8222);
            creationDatePicker.Size = new Size(ResourceTables.GetInt(161), ResourceTables.GetInt(21));
            creationDatePicker.TabIndex = ResourceTables.GetInt(32);

            AutoScaleDimensions = new SizeF(ResourceTables.GetFloat(7), ResourceTables.GetFloat(8));
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(ResourceTables.GetInt(162), ResourceTables.GetInt(163));
            Controls.Add(creationDatePicker);
            Controls.Add(creationDateLabel);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(browseButton);
            Controls.Add(logoPathTextBox);
            Controls.Add(logoLabel);
            Controls.Add(titleTextBox);
            Controls.Add(titleLabel);
            Controls.Add(timestampTextBox);
            Controls.Add(timestampLabel);
            Controls.Add(companyNameTextBox);
            Controls.Add(companyNameLabel);
            Controls.Add(dateTextBox);
            Controls.Add(dateLabel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = EmbeddedResourceTable.LookupString(8696);
            StartPosition = (FormStartPosition)ResourceTables.GetInt(7);
            Text = EmbeddedResourceTable.LookupString(8643);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
