/*
 * Dialog that edits a graph report block's title, HTML description and pixel size. OK copies the
 * edited values back to the block and publishes a notification. Cancel closes without changing the
 * block. The defaults buttons read or write the registered reportable's default description and
 * the width and height held in application settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.Properties;
using RalnoVan.ReportBuilder.ViewModel;
using RalnoVan.Infrastructure.Events;
using Ninject;
using RalnoVan.ReportBuilder.Implementation;

namespace RalnoVan.ReportBuilder.View
{
    using Settings = RalnoVan.ReportBuilder.Properties.Settings;
    public class GraphProperties : Form
    {
        readonly GraphReportBlockViewModel block;
        readonly IEventAggregator eventAggregator;
        private IContainer components;
        private Label lblTitle;
        private TextBox Notes;
        private GroupBox grpDescription;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox grpSize;
        private NumericUpDown nudWidth;
        private Label lblWidth;
        private NumericUpDown nudHeight;
        private Label lblHeight;
        private Panel pnlButtons;
        private Panel pnlTitle;
        private Panel pnlDefaults;
        private PropertiesRichTextBox htmlLabel;
        private Button btnSaveDefaults;
        private Button btnResetValues;
        
        public GraphProperties(GraphReportBlockViewModel block)
        {
            eventAggregator = Kernel.Instance.Get<IEventAggregator>();
            this.block = block;
            // Init reads and writes these controls, so InitializeComponent must run before it.
            this.InitializeComponent();
            Init();
        }

        void Init()
        {
            // The reset and save-defaults buttons only make sense when a reportable is registered
            // for this block type. Their panel starts hidden and is shown only in that case.
            if (ReportBlockRegistry.Reportables.ContainsKey(block.ReportBlockType))
            {
                this.pnlDefaults.Show();
            }
            PopulateFromModel();
        }

        void PopulateFromModel()
        {
            this.Notes.Text = block.Title;
            this.htmlLabel.Html = block.Description;
            // NumericUpDown throws ArgumentOutOfRangeException for values outside its 1 to 2000
            // range, so a block 0 or 2500 pixels wide fails here.
            this.nudWidth.Value = (decimal)block.Size.Width;
            this.nudHeight.Value = (decimal)block.Size.Height;
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            block.Title = this.Notes.Text;
            block.Description = this.htmlLabel.Html;
            block.Size = new Size((int)this.nudWidth.Value, (int)this.nudHeight.Value);
            // This is published only after the block holds the new values, so subscribers that
            // redraw see them. The payload carries no data.
            this.eventAggregator.GetEvent<SimpleEventArgsEvent>().Publish(EventArgs.Empty);
            Close();
        }

        private void btnResetValues_Click(object sender, EventArgs e)
        {
            IReportable reportable;
            if (ReportBlockRegistry.Reportables.TryGetValue(block.ReportBlockType, out reportable))
            {
                this.htmlLabel.Html = reportable.DefaultDescription.ToString();
            }
            // The title keeps what was typed, and only the description and size revert. The size
            // reverts to the settings even when no reportable is registered.
            this.nudWidth.Value = (decimal)Settings.Default.GraphWidth;
            this.nudHeight.Value = (decimal)Settings.Default.GraphHeight;
        }

        private void btnSaveDefaults_Click(object sender, EventArgs e)
        {
            IReportable reportable;
            if (ReportBlockRegistry.Reportables.TryGetValue(block.ReportBlockType, out reportable))
            {
                // Later resets of blocks of this type will use this description.
                reportable.DefaultDescription = this.htmlLabel.Html;
            }
            Settings.Default.GraphWidth = (int)this.nudWidth.Value;
            Settings.Default.GraphHeight = (int)this.nudHeight.Value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GraphProperties));
            this.lblTitle = new Label();
            this.Notes = new TextBox();
            this.grpDescription = new GroupBox();
            this.htmlLabel = new PropertiesRichTextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.grpSize = new GroupBox();
            this.nudHeight = new NumericUpDown();
            this.lblHeight = new Label();
            this.nudWidth = new NumericUpDown();
            this.lblWidth = new Label();
            this.pnlButtons = new Panel();
            this.pnlDefaults = new Panel();
            this.btnResetValues = new Button();
            this.btnSaveDefaults = new Button();
            this.pnlTitle = new Panel();
            this.grpDescription.SuspendLayout();
            this.grpSize.SuspendLayout();
            ((ISupportInitialize)this.nudHeight).BeginInit();
            ((ISupportInitialize)this.nudWidth).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.pnlDefaults.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new Point(6, 13);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(30, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "";
            // 
            // Notes
            // 
            this.Notes.Location = new Point(42, 10);
            this.Notes.Name = "Notes";
            this.Notes.Size = new Size(326, 20);
            this.Notes.TabIndex = 1;
            // 
            // grpDescription
            // 
            this.grpDescription.AutoSize = true;
            this.grpDescription.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.grpDescription.Controls.Add(this.htmlLabel);
            this.grpDescription.Dock = DockStyle.Fill;
            this.grpDescription.Location = new Point(3, 46);
            this.grpDescription.Name = "grpDescription";
            this.grpDescription.Padding = new Padding(5, 0, 5, 3);
            this.grpDescription.Size = new Size(370, 180);
            this.grpDescription.TabIndex = 2;
            this.grpDescription.TabStop = false;
            this.grpDescription.Text = "";
            // 
            // htmlLabel
            // 
            this.htmlLabel.Dock = DockStyle.Fill;
            this.htmlLabel.Location = new Point(5, 13);
            this.htmlLabel.Name = "htmlLabel";
            this.htmlLabel.Size = new Size(360, 164);
            this.htmlLabel.TabIndex = 7;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(226, 14);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(64, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(296, 14);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(64, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // grpSize
            // 
            this.grpSize.Controls.Add(this.nudHeight);
            this.grpSize.Controls.Add(this.lblHeight);
            this.grpSize.Controls.Add(this.nudWidth);
            this.grpSize.Controls.Add(this.lblWidth);
            this.grpSize.Location = new Point(0, 0);
            this.grpSize.Name = "grpSize";
            this.grpSize.Size = new Size(210, 50);
            this.grpSize.TabIndex = 5;
            this.grpSize.TabStop = false;
            this.grpSize.Text = "";
            // 
            // nudHeight
            // 
            this.nudHeight.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudHeight.Location = new Point(150, 16);
            this.nudHeight.Maximum = new decimal(2000);
            this.nudHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudHeight.Name = "nudHeight";
            this.nudHeight.Size = new Size(50, 20);
            this.nudHeight.TabIndex = 3;
            this.nudHeight.Value = new decimal(new int[] { 300, 0, 0, 0 });
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Location = new Point(108, 20);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new Size(38, 13);
            this.lblHeight.TabIndex = 2;
            this.lblHeight.Text = "";
            // 
            // nudWidth
            // 
            this.nudWidth.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudWidth.Location = new Point(50, 16);
            this.nudWidth.Maximum = new decimal(2000);
            this.nudWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Size = new Size(50, 20);
            this.nudWidth.TabIndex = 5;
            this.nudWidth.Value = new decimal(new int[] { 400, 0, 0, 0 });
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new Point(8, 20);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new Size(35, 13);
            this.lblWidth.TabIndex = 0;
            this.lblWidth.Text = "";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pnlDefaults);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.grpSize);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(3, 226);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Padding = new Padding(0, 10, 0, 10);
            this.pnlButtons.Size = new Size(370, 52);
            this.pnlButtons.TabIndex = 8;
            // 
            // pnlDefaults
            // 
            this.pnlDefaults.Controls.Add(this.btnResetValues);
            this.pnlDefaults.Controls.Add(this.btnSaveDefaults);
            this.pnlDefaults.Location = new Point(5, 14);
            this.pnlDefaults.Name = "pnlDefaults";
            this.pnlDefaults.Size = new Size(200, 23);
            this.pnlDefaults.TabIndex = 6;
            this.pnlDefaults.Visible = false;
            // 
            // btnResetValues
            // 
            this.btnResetValues.FlatAppearance.BorderSize = 0;
            this.btnResetValues.Image = (Image)resources.GetObject("btnResetValues.Image");
            this.btnResetValues.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnResetValues.Location = new Point(0, 0);
            this.btnResetValues.Name = "btnResetValues";
            this.btnResetValues.Size = new Size(95, 23);
            this.btnResetValues.TabIndex = 13;
            this.btnResetValues.Text = "";
            this.btnResetValues.TextAlign = ContentAlignment.MiddleRight;
            this.btnResetValues.UseVisualStyleBackColor = true;
            this.btnResetValues.Click += new EventHandler(this.btnResetValues_Click);
            // 
            // btnSaveDefaults
            // 
            this.btnSaveDefaults.FlatAppearance.BorderSize = 0;
            this.btnSaveDefaults.Image = (Image)resources.GetObject("btnSaveDefaults.Image");
            this.btnSaveDefaults.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSaveDefaults.Location = new Point(100, 0);
            this.btnSaveDefaults.Name = "btnSaveDefaults";
            this.btnSaveDefaults.Size = new Size(95, 23);
            this.btnSaveDefaults.TabIndex = 6;
            this.btnSaveDefaults.Text = "";
            this.btnSaveDefaults.TextAlign = ContentAlignment.MiddleRight;
            this.btnSaveDefaults.UseVisualStyleBackColor = true;
            this.btnSaveDefaults.Click += new EventHandler(this.btnSaveDefaults_Click);
            // 
            // pnlTitle
            // 
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.Notes);
            this.pnlTitle.Dock = DockStyle.Top;
            this.pnlTitle.Location = new Point(3, 3);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new Size(370, 43);
            this.pnlTitle.TabIndex = 11;
            // 
            // GraphProperties
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(376, 281);
            this.Controls.Add(this.grpDescription);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.pnlButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphProperties";
            this.Padding = new Padding(3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "";
            this.grpDescription.ResumeLayout(false);
            this.grpSize.ResumeLayout(false);
            this.grpSize.PerformLayout();
            ((ISupportInitialize)this.nudHeight).EndInit();
            ((ISupportInitialize)this.nudWidth).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.pnlDefaults.ResumeLayout(false);
            this.pnlTitle.ResumeLayout(false);
            this.pnlTitle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
