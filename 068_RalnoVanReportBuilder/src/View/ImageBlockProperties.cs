/*
 * A WinForms dialog that edits an image report block's title, rich-text description and image.
 * Opening it with a block copies the title and description into the fields, and the path box
 * always starts empty. OK writes the fields back to the block, creating one if none was given, and
 * loads an image only from an existing file. It then publishes BlockUpdatedEvent through the
 * aggregator taken from the Ninject kernel and closes. Cancel only closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Event;
using RalnoVan.ReportBuilder.Model;
using RalnoVan.ReportBuilder.ViewModel;
using RalnoVan.Resources;
using Ninject;
using RalnoVanContext = RalnoVan.Diagnostics.NinjectKernelFactory;

namespace RalnoVan.ReportBuilder.View
{
    public class ImageBlockProperties : Form
    {
        /// <summary>
        /// Resolved in the parameterless constructor, which the block constructor chains to, so it
        /// is set before any button click.
        /// </summary>
        private readonly IEventAggregator m_eventAggregator;
        private ImageReportBlockViewModel m_block;
        private IContainer components;
        private Label m_sizelbl;
        private TextBox m_width;
        private GroupBox m_wspace;
        private Button m_okbtn;
        private Button m_cancel;
        private Panel m_mainpnl;
        private Panel m_sizepnl;
        private PropertiesRichTextBox m_wsprichtext;
        private GroupBox m_imgspace;
        private Button m_browsebtn;
        private TextBox m_imgfile;

        /// <summary>
        /// Holds the block that was passed in, or the one OK creates when none was, so a caller can
        /// read the result here after the dialog closes.
        /// </summary>
        public ImageReportBlockViewModel ItsBlock
        {
            get
            {
                return m_block;
            }
            set
            {
                m_block = value;
            }
        }

        public ImageBlockProperties()
        {
            m_eventAggregator = RalnoVanContext.Instance.Kernel.Get<IEventAggregator>();
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() builds the controls first, so LoadProperties has text boxes to write
        /// into.
        /// </summary>
        public ImageBlockProperties(ImageReportBlockViewModel block) : this()
        {
            ItsBlock = block;
            LoadProperties();
        }

        private void LoadProperties()
        {
            // The block's title goes into the box labelled "Width:".
            m_width.Text = ItsBlock.Title;
            m_wsprichtext.Rtf = ItsBlock.Description;
            m_imgfile.Text = string.Empty;
        }

        private void cancel_ButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        private void m_browsebtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = false;
            fileDialog.Filter = Strings.ImageFileFilter;
            fileDialog.Title = Strings.BrowseImageToInsert;
            fileDialog.RestoreDirectory = true;

            // Only a non-blank path seeds the folder the dialog opens in, for example a path to
            // a.png inside an img folder opens in that img folder.
            if (!m_imgfile.Text.Trim().Equals(string.Empty))
            {
                fileDialog.InitialDirectory = Path.GetDirectoryName(m_imgfile.Text);
            }

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                m_imgfile.Text = fileDialog.FileName;
            }
        }
        
        private void ok_ButtonClick(object sender, EventArgs e)
        {
            // This way the first time the ok_ButtonClick is called, the block is null so it create the block
            // to insert it into the report
            if (ItsBlock == null)
            {
                ItsBlock = new ImageReportBlockViewModel();
            }

            ItsBlock.Description = m_wsprichtext.Rtf;
            ItsBlock.Title = m_width.Text;

            string imagePath = m_imgfile.Text.Trim();
            // Only an existing image file replaces the image. A blank or mistyped path, or a file
            // that is no image (Image.FromFile throws OutOfMemoryException for it), keeps whatever
            // image the block already had.
            if (File.Exists(imagePath))
            {
                try
                {
                    // GDI+ keeps the file open for as long as the loaded image lives.
                    ItsBlock.Image = Image.FromFile(imagePath);
                }
                catch (OutOfMemoryException)
                {
                }
            }

            // Notify the ui through the event aggregator
            m_eventAggregator.GetEvent<BlockUpdatedEvent>().Publish(EventArgs.Empty);

            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking follows reverse add order: m_mainpnl docks to the bottom first, then m_sizepnl
        /// to the top, and m_wspace fills the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            m_sizelbl = new Label();
            m_width = new TextBox();
            m_wspace = new GroupBox();
            m_wsprichtext = new PropertiesRichTextBox();
            m_okbtn = new Button();
            m_cancel = new Button();
            m_mainpnl = new Panel();
            m_imgspace = new GroupBox();
            m_browsebtn = new Button();
            m_imgfile = new TextBox();
            m_sizepnl = new Panel();
            m_wspace.SuspendLayout();
            m_mainpnl.SuspendLayout();
            m_imgspace.SuspendLayout();
            m_sizepnl.SuspendLayout();
            SuspendLayout();
            // 
            // m_sizelbl
            // 
            m_sizelbl.AutoSize = true;
            m_sizelbl.Location = new Point(3, 13);
            m_sizelbl.Name = "m_sizelbl";
            m_sizelbl.Size = new Size(38, 13);
            m_sizelbl.TabIndex = 0;
            m_sizelbl.Text = "Width:";
            // 
            // m_width
            // 
            m_width.Location = new Point(47, 10);
            m_width.Name = "m_width";
            m_width.Size = new Size(60, 20);
            m_width.TabIndex = 1;
            // 
            // m_wspace
            // 
            m_wspace.AutoSize = true;
            m_wspace.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_wspace.Controls.Add(m_wsprichtext);
            m_wspace.Dock = DockStyle.Fill;
            m_wspace.Location = new Point(6, 42);
            m_wspace.Name = "m_wspace";
            m_wspace.Padding = new Padding(5, 0, 5, 6);
            m_wspace.Size = new Size(372, 200);
            m_wspace.TabIndex = 2;
            m_wspace.TabStop = false;
            m_wspace.Text = "Description";
            // 
            // m_wsprichtext
            // 
            m_wsprichtext.Dock = DockStyle.Fill;
            m_wsprichtext.Location = new Point(5, 13);
            m_wsprichtext.Name = "m_wsprichtext";
            m_wsprichtext.Size = new Size(362, 181);
            m_wsprichtext.TabIndex = 0;
            // 
            // m_okbtn
            // 
            m_okbtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_okbtn.DialogResult = DialogResult.OK;
            m_okbtn.Location = new Point(210, 60);
            m_okbtn.Name = "m_okbtn";
            m_okbtn.Size = new Size(75, 23);
            m_okbtn.TabIndex = 3;
            m_okbtn.Text = "OK";
            m_okbtn.UseVisualStyleBackColor = true;
            m_okbtn.Click += new EventHandler(ok_ButtonClick);
            // 
            // m_cancel
            // 
            m_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_cancel.DialogResult = DialogResult.Cancel;
            m_cancel.Location = new Point(291, 60);
            m_cancel.Name = "m_cancel";
            m_cancel.Size = new Size(75, 23);
            m_cancel.TabIndex = 4;
            m_cancel.Text = "Cancel";
            m_cancel.UseVisualStyleBackColor = true;
            m_cancel.Click += new EventHandler(cancel_ButtonClick);
            // 
            // m_mainpnl
            // 
            m_mainpnl.Controls.Add(m_cancel);
            m_mainpnl.Controls.Add(m_imgspace);
            m_mainpnl.Controls.Add(m_okbtn);
            m_mainpnl.Dock = DockStyle.Bottom;
            m_mainpnl.Location = new Point(6, 242);
            m_mainpnl.Name = "m_mainpnl";
            m_mainpnl.Padding = new Padding(0, 10, 0, 10);
            m_mainpnl.Size = new Size(372, 93);
            m_mainpnl.TabIndex = 3;
            // 
            // m_imgspace
            // 
            m_imgspace.Controls.Add(m_browsebtn);
            m_imgspace.Controls.Add(m_imgfile);
            m_imgspace.Location = new Point(0, 0);
            m_imgspace.Name = "m_imgspace";
            m_imgspace.Size = new Size(372, 50);
            m_imgspace.TabIndex = 5;
            m_imgspace.TabStop = false;
            m_imgspace.Text = "Image";
            // 
            // m_browsebtn
            // 
            m_browsebtn.ForeColor = SystemColors.ControlText;
            m_browsebtn.Location = new Point(291, 17);
            m_browsebtn.Name = "m_browsebtn";
            m_browsebtn.Size = new Size(75, 23);
            m_browsebtn.TabIndex = 1;
            m_browsebtn.Text = "Browse...";
            m_browsebtn.UseVisualStyleBackColor = true;
            m_browsebtn.Click += new EventHandler(m_browsebtn_Click);
            // 
            // m_imgfile
            // 
            m_imgfile.BackColor = SystemColors.Window;
            m_imgfile.ForeColor = SystemColors.ControlText;
            m_imgfile.Location = new Point(6, 19);
            m_imgfile.Name = "m_imgfile";
            m_imgfile.Size = new Size(279, 20);
            m_imgfile.TabIndex = 19;
            // 
            // m_sizepnl
            // 
            m_sizepnl.Controls.Add(m_sizelbl);
            m_sizepnl.Controls.Add(m_width);
            m_sizepnl.Dock = DockStyle.Top;
            m_sizepnl.Location = new Point(6, 6);
            m_sizepnl.Name = "m_sizepnl";
            m_sizepnl.Size = new Size(372, 36);
            m_sizepnl.TabIndex = 4;
            // 
            // ImageBlockProperties
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(384, 341);
            Controls.Add(m_wspace);
            Controls.Add(m_sizepnl);
            Controls.Add(m_mainpnl);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImageBlockProperties";
            Padding = new Padding(6);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Image Properties";
            m_wspace.ResumeLayout(false);
            m_mainpnl.ResumeLayout(false);
            m_imgspace.ResumeLayout(false);
            m_imgspace.PerformLayout();
            m_sizepnl.ResumeLayout(false);
            m_sizepnl.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
