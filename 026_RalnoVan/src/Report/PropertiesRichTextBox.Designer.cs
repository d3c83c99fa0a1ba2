using RalnoVan.Properties;
namespace RalnoVan.Report
{
    sealed partial class PropertiesRichTextBox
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesRichTextBox));
            this.formatToolstrip = new System.Windows.Forms.ToolStrip();
            this.cutBtn = new System.Windows.Forms.ToolStripButton();
            this.copyBtn = new System.Windows.Forms.ToolStripButton();
            this.pasteBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.boldBtn = new System.Windows.Forms.ToolStripButton();
            this.italicBtn = new System.Windows.Forms.ToolStripButton();
            this.underlineBtn = new System.Windows.Forms.ToolStripButton();
            this.strikethroughBtn = new System.Windows.Forms.ToolStripButton();
            this.superscriptBtn = new System.Windows.Forms.ToolStripButton();
            this.subscriptBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.leftAlignBtn = new System.Windows.Forms.ToolStripButton();
            this.centerAlignBtn = new System.Windows.Forms.ToolStripButton();
            this.rightAlignBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.fontBrowserBtn = new System.Windows.Forms.ToolStripButton();
            this.colorBrowserBtn = new System.Windows.Forms.ToolStripButton();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.richTextBox = new RalnoVan.ReportBuilder.View.HtmlRichTextBox();
            this.formatToolstrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // formatToolstrip
            // 
            this.formatToolstrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.formatToolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutBtn,
            this.copyBtn,
            this.pasteBtn,
            this.toolStripSeparator1,
            this.boldBtn,
            this.italicBtn,
            this.underlineBtn,
            this.strikethroughBtn,
            this.superscriptBtn,
            this.subscriptBtn,
            this.toolStripSeparator2,
            this.leftAlignBtn,
            this.centerAlignBtn,
            this.rightAlignBtn,
            this.toolStripSeparator3,
            this.fontBrowserBtn,
            this.colorBrowserBtn});
            this.formatToolstrip.Location = new System.Drawing.Point(0, 0);
            this.formatToolstrip.Name = "formatToolstrip";
            this.formatToolstrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.formatToolstrip.Size = new System.Drawing.Size(360, 25);
            this.formatToolstrip.TabIndex = 0;
            this.formatToolstrip.Text = "toolStrip1";
            // 
            // cutBtn
            // 
            this.cutBtn.AutoSize = false;
            this.cutBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cutBtn.Enabled = false;
            this.cutBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_cut));
            this.cutBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.cutBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cutBtn.Margin = new System.Windows.Forms.Padding(0);
            this.cutBtn.Name = "cutBtn";
            this.cutBtn.Size = new System.Drawing.Size(20, 20);
            this.cutBtn.Text = "Cut";
            this.cutBtn.Click += new System.EventHandler(this.cutBtn_Click);
            // 
            // copyBtn
            // 
            this.copyBtn.AutoSize = false;
            this.copyBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyBtn.Enabled = false;
            this.copyBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_copy));
            this.copyBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.copyBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyBtn.Margin = new System.Windows.Forms.Padding(0);
            this.copyBtn.Name = "copyBtn";
            this.copyBtn.Size = new System.Drawing.Size(20, 20);
            this.copyBtn.Text = "Copy";
            this.copyBtn.Click += new System.EventHandler(this.copyBtn_Click);
            // 
            // pasteBtn
            // 
            this.pasteBtn.AutoSize = false;
            this.pasteBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pasteBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_paste));
            this.pasteBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.pasteBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteBtn.Margin = new System.Windows.Forms.Padding(0);
            this.pasteBtn.Name = "pasteBtn";
            this.pasteBtn.Size = new System.Drawing.Size(20, 20);
            this.pasteBtn.Text = "Paste";
            this.pasteBtn.Click += new System.EventHandler(this.pasteBtn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // boldBtn
            // 
            this.boldBtn.AutoSize = false;
            this.boldBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.boldBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_bold));
            this.boldBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.boldBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.boldBtn.Margin = new System.Windows.Forms.Padding(0);
            this.boldBtn.Name = "boldBtn";
            this.boldBtn.Size = new System.Drawing.Size(20, 20);
            this.boldBtn.Text = "Bold";
            this.boldBtn.Click += new System.EventHandler(this.boldBtn_Click);
            // 
            // italicBtn
            // 
            this.italicBtn.AutoSize = false;
            this.italicBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.italicBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_italic));
            this.italicBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.italicBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.italicBtn.Margin = new System.Windows.Forms.Padding(0);
            this.italicBtn.Name = "italicBtn";
            this.italicBtn.Size = new System.Drawing.Size(20, 20);
            this.italicBtn.Text = "Italic";
            this.italicBtn.Click += new System.EventHandler(this.italicBtn_Click);
            // 
            // underlineBtn
            // 
            this.underlineBtn.AutoSize = false;
            this.underlineBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.underlineBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_underline));
            this.underlineBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.underlineBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.underlineBtn.Name = "underlineBtn";
            this.underlineBtn.Size = new System.Drawing.Size(20, 20);
            this.underlineBtn.Text = "Underline";
            this.underlineBtn.Click += new System.EventHandler(this.underlineBtn_Click);
            // 
            // strikethroughBtn
            // 
            this.strikethroughBtn.AutoSize = false;
            this.strikethroughBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.strikethroughBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_strikethrough));
            this.strikethroughBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.strikethroughBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.strikethroughBtn.Margin = new System.Windows.Forms.Padding(0);
            this.strikethroughBtn.Name = "strikethroughBtn";
            this.strikethroughBtn.Size = new System.Drawing.Size(20, 20);
            this.strikethroughBtn.Text = "Strikethrough";
            this.strikethroughBtn.Click += new System.EventHandler(this.strikethroughBtn_Click);
            // 
            // superscriptBtn
            // 
            this.superscriptBtn.AutoSize = false;
            this.superscriptBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.superscriptBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_superscript));
            this.superscriptBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.superscriptBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.superscriptBtn.Margin = new System.Windows.Forms.Padding(0);
            this.superscriptBtn.Name = "superscriptBtn";
            this.superscriptBtn.Size = new System.Drawing.Size(20, 20);
            this.superscriptBtn.Text = "Superscript";
            this.superscriptBtn.Click += new System.EventHandler(this.superscriptBtn_Click);
            // 
            // subscriptBtn
            // 
            this.subscriptBtn.AutoSize = false;
            this.subscriptBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.subscriptBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_subscript));
            this.subscriptBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.subscriptBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.subscriptBtn.Margin = new System.Windows.Forms.Padding(0);
            this.subscriptBtn.Name = "subscriptBtn";
            this.subscriptBtn.Size = new System.Drawing.Size(20, 20);
            this.subscriptBtn.Text = "Subscript";
            this.subscriptBtn.Click += new System.EventHandler(this.subscriptBtn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // leftAlignBtn
            // 
            this.leftAlignBtn.AutoSize = false;
            this.leftAlignBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.leftAlignBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_align_left));
            this.leftAlignBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.leftAlignBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.leftAlignBtn.Margin = new System.Windows.Forms.Padding(0);
            this.leftAlignBtn.Name = "leftAlignBtn";
            this.leftAlignBtn.Size = new System.Drawing.Size(20, 20);
            this.leftAlignBtn.Text = "Left";
            this.leftAlignBtn.Click += new System.EventHandler(this.leftAlignBtn_Click);
            // 
            // centerAlignBtn
            // 
            this.centerAlignBtn.AutoSize = false;
            this.centerAlignBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.centerAlignBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_align_center));
            this.centerAlignBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.centerAlignBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.centerAlignBtn.Margin = new System.Windows.Forms.Padding(0);
            this.centerAlignBtn.Name = "centerAlignBtn";
            this.centerAlignBtn.Size = new System.Drawing.Size(20, 20);
            this.centerAlignBtn.Text = "Center";
            this.centerAlignBtn.Click += new System.EventHandler(this.centerAlignBtn_Click);
            // 
            // rightAlignBtn
            // 
            this.rightAlignBtn.AutoSize = false;
            this.rightAlignBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rightAlignBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_align_right));
            this.rightAlignBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.rightAlignBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.rightAlignBtn.Margin = new System.Windows.Forms.Padding(0);
            this.rightAlignBtn.Name = "rightAlignBtn";
            this.rightAlignBtn.Size = new System.Drawing.Size(20, 20);
            this.rightAlignBtn.Text = "Right";
            this.rightAlignBtn.Click += new System.EventHandler(this.rightAlignBtn_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // fontBrowserBtn
            // 
            this.fontBrowserBtn.AutoSize = false;
            this.fontBrowserBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fontBrowserBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_font));
            this.fontBrowserBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.fontBrowserBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fontBrowserBtn.Margin = new System.Windows.Forms.Padding(0);
            this.fontBrowserBtn.Name = "fontBrowserBtn";
            this.fontBrowserBtn.Size = new System.Drawing.Size(20, 20);
            this.fontBrowserBtn.Text = "Font Selection Dialog";
            this.fontBrowserBtn.Click += new System.EventHandler(this.fontBrowserBtn_Click);
            // 
            // colorBrowserBtn
            // 
            this.colorBrowserBtn.AutoSize = false;
            this.colorBrowserBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colorBrowserBtn.Image = ((System.Drawing.Image)(global::RalnoVan.Properties.Resources.edit_font_color));
            this.colorBrowserBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.colorBrowserBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.colorBrowserBtn.Margin = new System.Windows.Forms.Padding(0);
            this.colorBrowserBtn.Name = "colorBrowserBtn";
            this.colorBrowserBtn.Size = new System.Drawing.Size(20, 20);
            this.colorBrowserBtn.Text = "Color Selection Dialog";
            this.colorBrowserBtn.Click += new System.EventHandler(this.colorBrowserBtn_Click);
            // 
            // fontDialog
            // 
            this.fontDialog.AllowVectorFonts = false;
            this.fontDialog.AllowVerticalFonts = false;
            this.fontDialog.ShowEffects = false;
            // 
            // richTextBox
            // 
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBox.Location = new System.Drawing.Point(0, 25);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(360, 176);
            this.richTextBox.TabIndex = 1;
            this.richTextBox.SelectionChanged += new System.EventHandler(this.descriptionBox_SelectionChanged);
            // 
            // PropertiesRichTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.formatToolstrip);
            this.Name = "PropertiesRichTextBox";
            this.Size = new System.Drawing.Size(360, 201);
            this.formatToolstrip.ResumeLayout(false);
            this.formatToolstrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ToolStrip formatToolstrip;
        private System.Windows.Forms.ToolStripButton boldBtn;
        private System.Windows.Forms.ToolStripButton italicBtn;
        private System.Windows.Forms.ToolStripButton underlineBtn;
        private System.Windows.Forms.ToolStripButton cutBtn;
        private System.Windows.Forms.ToolStripButton copyBtn;
        private System.Windows.Forms.ToolStripButton pasteBtn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private RalnoVan.ReportBuilder.View.HtmlRichTextBox richTextBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton leftAlignBtn;
        private System.Windows.Forms.ToolStripButton centerAlignBtn;
        private System.Windows.Forms.ToolStripButton rightAlignBtn;
        private System.Windows.Forms.ToolStripButton superscriptBtn;
        private System.Windows.Forms.ToolStripButton subscriptBtn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton fontBrowserBtn;
        private System.Windows.Forms.ToolStripButton colorBrowserBtn;
        private System.Windows.Forms.ToolStripButton strikethroughBtn;
        private System.Windows.Forms.FontDialog fontDialog;
        private System.Windows.Forms.ColorDialog colorDialog;
    }
}
