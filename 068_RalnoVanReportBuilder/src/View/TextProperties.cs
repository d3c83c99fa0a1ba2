/*
 * A WinForms dialog edits the title and rich-text description of a TextReportBlockViewModel, or
 * creates a new block if none was given. All constructors chain to the parameterless one, which
 * resolves the event aggregator and builds the controls. The TextPanelType constructor leaves
 * _block null and records the panel type. The block constructor instead loads the block's values
 * and chooses which optional controls to show. On save, btnClose_Click creates the block from the
 * panel type if needed, writes the editor values back, publishes SimpleEventArgsEvent and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Cloud.Sdk.Enum;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Event;
using RalnoVan.ReportBuilder.Extension;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.Properties;
using RalnoVan.ReportBuilder.ViewModel;
using Ninject;

namespace RalnoVan.ReportBuilder.View
{
    using Resources = RalnoVan.ReportBuilder.Properties.Resources;
    public class TextProperties : Form
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Used only when _block is still null at save time, to choose the kind of block the
        /// factory creates; the other constructors leave it at the enum's default.
        /// </summary>
        private readonly TextPanelType _textPanelType;
        /// <summary>
        /// Null when the dialog was built from a TextPanelType until saving fills it in; ItsBlock
        /// lets callers read that created block afterwards.
        /// </summary>
        private TextReportBlockViewModel _block;
        private IContainer components;
        private Label lblTitle;
        private TextBox tbTitle;
        private GroupBox grpText;
        private Button btnCancel;
        private Button btnClose;
        private Panel pnlButtons;
        private Panel pnlTitle;
        private PropertiesRichTextBox rtbDescription;
        private CheckBox cbHideSaveErrorMessage;
        private Panel nlPngOptions;
        private Button btnIncreaseWidth;
        private Button btnDecreaseWidth;

        /// <summary>
        /// Pass along the Text that we're updating
        /// </summary>
        public TextReportBlockViewModel ItsBlock
        {
            get { return _block; }
            set { _block = value; }
        }

        public TextProperties()
        {
            _eventAggregator = NinjectRootInjector.Resolve<IEventAggregator>();
        
            InitializeComponent();
        }

        public TextProperties(TextPanelType textPanelType) : this()
        {
            _textPanelType = textPanelType;
            if (textPanelType != TextPanelType.Analyzer)
            {
                cbHideSaveErrorMessage.Hide();
            }
        }

        public TextProperties(TextReportBlockViewModel block) : this()
        {
            _block = block;
            // A block with a parent gets the width buttons and skips the analyzer check; a block
            // without one hides the checkbox unless its category is Analyzer.
            if (_block.GetParent() != null)
            {
                nlPngOptions.Show();
            }
            else if (block.CategoryType != ReportSampleEnum.Analyzer)
            {
                cbHideSaveErrorMessage.Hide();
            }

            // Reads _block.Title, so this constructor needs a non-null block.
            SetControlValuesFromModelValues();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Preselects an existing title so that typing replaces it; an empty title leaves the
            // caret where it is.
            if (tbTitle.Text.IsNotNullOrEmpty())
            {
                tbTitle.SelectAll();
            }
        }

        private void SetControlValuesFromModelValues()
        {
            tbTitle.Text = _block.Title;
            rtbDescription.CleanRtf = _block.Description;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // A dialog opened with only a panel type gets its block here, built from the type
            // recorded at construction.
            if (_block == null)
            {
                _block = TextReportBlockFactory.Create(_textPanelType);
            }

            _block.Title = tbTitle.Text;

            _block.Description = rtbDescription.CleanRtf;
            // Runs only after the edited description has been stored on the block.
            if (cbHideSaveErrorMessage.Checked) _block.InsertPictureRepository();

            _eventAggregator.GetEvent<SimpleEventArgsEvent>().Publish(EventArgs.Empty);
            Close();
        }

        private void btnIncreaseWidth_Click(object sender, EventArgs e)
        {
            // _block is non-null only under the block constructor, and that constructor is also
            // the only place the width panel is shown.
            rtbDescription.CleanRtf = _block.IncreaseImageWidth();
        }

        private void btnDecreaseWidth_Click(object sender, EventArgs e)
        {
            // Writes the editor text into the block at once, so the model changes even if the
            // dialog is later closed without saving. The narrowed text goes back into the editor,
            // so saving keeps it.
            _block.Description = rtbDescription.CleanRtf;
            _block.InsertPictureRepository();
            rtbDescription.CleanRtf = _block.Description;
        }

        /// <summary>
        /// Releases the unmanaged resources that are used by the
        /// object and, optionally, releases the managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wired to btnClose, which carries DialogResult.Cancel; it closes without writing anything
        /// to _block.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls. btnCancel is labelled SAVE_OK, carries DialogResult.OK and runs
        /// btnClose_Click, so it saves. btnClose runs btnOK_Click and only closes. The width panel
        /// and the checkbox start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(TextProperties));
            lblTitle = new Label();
            tbTitle = new TextBox();
            grpText = new GroupBox();
            rtbDescription = new PropertiesRichTextBox();
            btnCancel = new Button();
            btnClose = new Button();
            pnlButtons = new Panel();
            nlPngOptions = new Panel();
            btnIncreaseWidth = new Button();
            btnDecreaseWidth = new Button();
            cbHideSaveErrorMessage = new CheckBox();
            pnlTitle = new Panel();
            grpText.SuspendLayout();
            pnlButtons.SuspendLayout();
            nlPngOptions.SuspendLayout();
            pnlTitle.SuspendLayout();
            SuspendLayout();
            //
            // lblTitle
            //
            lblTitle.AutoSize = true;
            lblTitle.Location = new Point(40, 41);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(44, 41);
            lblTitle.TabIndex = 0;
            lblTitle.Text = Resources.TextProperties_InitializeComponent_Text_Title_;
            //
            // tbTitle
            //
            tbTitle.Location = new Point(45, 29);
            tbTitle.Name = "tbTitle";
            tbTitle.Size = new Size(46, 21);
            tbTitle.TabIndex = 1;
            //
            // grpText
            //
            grpText.AutoSize = true;
            grpText.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            grpText.Controls.Add(rtbDescription);
            grpText.Dock = DockStyle.Fill;
            grpText.Location = new Point(6, 47);
            grpText.Name = "grpText";
            grpText.Padding = new Padding(5, 0, 5, 6);
            grpText.Size = new Size(48, 135);
            grpText.TabIndex = 2;
            grpText.TabStop = false;
            grpText.Text = Resources.TextProperties_InitializeComponent_Text_;
            //
            // rtbDescription
            //
            rtbDescription.Dock = DockStyle.Fill;
            rtbDescription.Location = new Point(5, 41);
            rtbDescription.Name = "rtbDescription";
            rtbDescription.Size = new Size(50, 136);
            rtbDescription.TabIndex = 137;
            //
            // btnCancel
            //
            btnCancel.Anchor = AnchorStyles.None;
            btnCancel.DialogResult = DialogResult.OK;
            btnCancel.Location = new Point(53, 29);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(31, 32);
            btnCancel.TabIndex = 10;
            btnCancel.Text = Resources.SAVE_OK;
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnClose_Click;
            //
            // btnClose
            //
            btnClose.Anchor = AnchorStyles.None;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new Point(55, 29);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(31, 32);
            btnClose.TabIndex = 56;
            btnClose.Text = Resources.SAVE_CANCEL;
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnOK_Click;
            //
            // pnlButtons
            //
            pnlButtons.Controls.Add(nlPngOptions);
            pnlButtons.Controls.Add(cbHideSaveErrorMessage);
            pnlButtons.Controls.Add(btnClose);
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Location = new Point(6, 138);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Padding = new Padding(0, 29, 0, 29);
            pnlButtons.Size = new Size(48, 139);
            pnlButtons.TabIndex = 10;
            //
            // nlPngOptions
            //
            nlPngOptions.Controls.Add(btnIncreaseWidth);
            nlPngOptions.Controls.Add(btnDecreaseWidth);
            nlPngOptions.Location = new Point(0, 29);
            nlPngOptions.Name = "nlPngOptions";
            nlPngOptions.Size = new Size(70, 32);
            nlPngOptions.TabIndex = 40;
            nlPngOptions.Visible = false;
            //
            // btnIncreaseWidth
            //
            btnIncreaseWidth.FlatAppearance.BorderSize = 0;
            btnIncreaseWidth.Image = (Image)resources.GetObject("btnIncreaseWidth.Image");
            btnIncreaseWidth.ImageAlign = ContentAlignment.MiddleCenter;
            btnIncreaseWidth.Location = new Point(11, 0);
            btnIncreaseWidth.Name = "btnIncreaseWidth";
            btnIncreaseWidth.Size = new Size(71, 32);
            btnIncreaseWidth.TabIndex = 41;
            btnIncreaseWidth.Text = Resources.TextProperties_InitializeComponent_Increase_Image_Width__;
            btnIncreaseWidth.TextAlign = ContentAlignment.MiddleCenter;
            btnIncreaseWidth.UseVisualStyleBackColor = true;
            btnIncreaseWidth.Click += btnIncreaseWidth_Click;
            //
            // btnDecreaseWidth
            //
            btnDecreaseWidth.FlatAppearance.BorderSize = 0;
            btnDecreaseWidth.Image = (Image)resources.GetObject("btnDecreaseWidth.Image");
            btnDecreaseWidth.ImageAlign = ContentAlignment.MiddleCenter;
            btnDecreaseWidth.Location = new Point(140, 0);
            btnDecreaseWidth.Name = "btnDecreaseWidth";
            btnDecreaseWidth.Size = new Size(71, 32);
            btnDecreaseWidth.TabIndex = 40;
            btnDecreaseWidth.Text = Resources.TextProperties_InitializeComponent_Decrease_Image_Width__;
            btnDecreaseWidth.TextAlign = ContentAlignment.MiddleCenter;
            btnDecreaseWidth.UseVisualStyleBackColor = true;
            btnDecreaseWidth.Click += btnDecreaseWidth_Click;
            //
            // cbHideSaveErrorMessage
            //
            cbHideSaveErrorMessage.AutoSize = true;
            cbHideSaveErrorMessage.Location = new Point(5, 9);
            cbHideSaveErrorMessage.Name = "cbHideSaveErrorMessage";
            cbHideSaveErrorMessage.Size = new Size(34, 102);
            cbHideSaveErrorMessage.TabIndex = 29;
            cbHideSaveErrorMessage.Text = Resources.ReportChartProperties_InitializeComponent_HideSaveErrorMessage;
            cbHideSaveErrorMessage.UseVisualStyleBackColor = true;
            cbHideSaveErrorMessage.Visible = false;
            //
            // pnlTitle
            //
            pnlTitle.Controls.Add(lblTitle);
            pnlTitle.Controls.Add(tbTitle);
            pnlTitle.Dock = DockStyle.Top;
            pnlTitle.Location = new Point(6, 6);
            pnlTitle.Name = "pnlTitle";
            pnlTitle.Size = new Size(48, 73);
            pnlTitle.TabIndex = 56;
            //
            // ReportTextProperties
            //
            AutoScaleDimensions = new SizeF(7F, 8F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(74, 141);
            Controls.Add(grpText);
            Controls.Add(pnlTitle);
            Controls.Add(pnlButtons);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ReportTextProperties";
            Padding = new Padding(6);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resources.TextProperties_InitializeComponent_Edit_Text_;
            grpText.ResumeLayout(false);
            pnlButtons.ResumeLayout(false);
            pnlButtons.PerformLayout();
            nlPngOptions.ResumeLayout(false);
            pnlTitle.ResumeLayout(false);
            pnlTitle.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
