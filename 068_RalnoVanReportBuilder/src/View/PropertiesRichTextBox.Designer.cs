namespace RalnoVan.ReportBuilder.View
{
	public partial class PropertiesRichTextBox
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolStrip TBarFormat;
		private System.Windows.Forms.ToolStripButton BoldButton;
		private System.Windows.Forms.ToolStripButton ItalicButton;
		private System.Windows.Forms.ToolStripButton UnderlineButton;
		private System.Windows.Forms.ToolStripButton CutButton;
		private System.Windows.Forms.ToolStripButton CopyButton;
		private System.Windows.Forms.ToolStripButton PasteButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private HtmlRichTextBox TextBoxRichText;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton LeftAlignButton;
		private System.Windows.Forms.ToolStripButton CenterAlignButton;
		private System.Windows.Forms.ToolStripButton RightAlignButton;
		private System.Windows.Forms.ToolStripButton SupButton;
		private System.Windows.Forms.ToolStripButton SubButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton StrikeoutButton;
		private System.Windows.Forms.FontDialog FontDialog;
		private System.Windows.Forms.ColorDialog ColorDialog;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesRichTextBox));
			this.TBarFormat = new System.Windows.Forms.ToolStrip();
			this.CutButton = new System.Windows.Forms.ToolStripButton();
			this.CopyButton = new System.Windows.Forms.ToolStripButton();
			this.PasteButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.BoldButton = new System.Windows.Forms.ToolStripButton();
			this.ItalicButton = new System.Windows.Forms.ToolStripButton();
			this.UnderlineButton = new System.Windows.Forms.ToolStripButton();
			this.StrikeoutButton = new System.Windows.Forms.ToolStripButton();
			this.SupButton = new System.Windows.Forms.ToolStripButton();
			this.SubButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.LeftAlignButton = new System.Windows.Forms.ToolStripButton();
			this.CenterAlignButton = new System.Windows.Forms.ToolStripButton();
			this.RightAlignButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.FontSelectBtn = new System.Windows.Forms.ToolStripButton();
			this.FontColorBtn = new System.Windows.Forms.ToolStripButton();
			this.FontDialog = new System.Windows.Forms.FontDialog();
			this.ColorDialog = new System.Windows.Forms.ColorDialog();
			this.TextBoxRichText = new RalnoVan.ReportBuilder.View.HtmlRichTextBox();
			this.TBarFormat.SuspendLayout();
			this.SuspendLayout();
			// 
			// TBarFormat
			// 
			this.TBarFormat.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.TBarFormat.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CutButton,
            this.CopyButton,
            this.PasteButton,
            this.toolStripSeparator1,
            this.BoldButton,
            this.ItalicButton,
            this.UnderlineButton,
            this.StrikeoutButton,
            this.SupButton,
            this.SubButton,
            this.toolStripSeparator2,
            this.LeftAlignButton,
            this.CenterAlignButton,
            this.RightAlignButton,
            this.toolStripSeparator3,
            this.FontSelectBtn,
            this.FontColorBtn});
            this.TBarFormat.Location = new System.Drawing.Point(0, 0);
            this.TBarFormat.Name = "TBarFormat";
            this.TBarFormat.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.TBarFormat.Size = new System.Drawing.Size(103, 14);
            this.TBarFormat.TabIndex = 0;
            this.TBarFormat.Text = "toolStrip1";
            // 
            // CutButton
            // 
            this.CutButton.AutoToolTip = false;
            this.CutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CutButton.Enabled = false;
            this.CutButton.Image = ((System.Drawing.Image)(resources.GetObject("CutButton.Image")));
            this.CutButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.CutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CutButton.Margin = new System.Windows.Forms.Padding(0);
            this.CutButton.Name = "CutButton";
            this.CutButton.Size = new System.Drawing.Size(21, 21);
            this.CutButton.Text = "Cut";
            this.CutButton.Click += new System.EventHandler(this.CutBtn_Click);
            // 
            // CopyButton
            // 
            this.CopyButton.AutoToolTip = false;
            this.CopyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CopyButton.Enabled = false;
            this.CopyButton.Image = ((System.Drawing.Image)(resources.GetObject("CopyButton.Image")));
            this.CopyButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.CopyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CopyButton.Margin = new System.Windows.Forms.Padding(0);
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.Size = new System.Drawing.Size(21, 21);
            this.CopyButton.Text = "Copy";
            this.CopyButton.Click += new System.EventHandler(this.CopyBtn_Click);
            // 
            // PasteButton
            // 
            this.PasteButton.AutoToolTip = false;
            this.PasteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.PasteButton.Image = ((System.Drawing.Image)(resources.GetObject("PasteButton.Image")));
            this.PasteButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.PasteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PasteButton.Margin = new System.Windows.Forms.Padding(0);
            this.PasteButton.Name = "PasteButton";
            this.PasteButton.Size = new System.Drawing.Size(21, 21);
            this.PasteButton.Text = "Paste";
            this.PasteButton.Click += new System.EventHandler(this.PasteBtn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 14);
            // 
            // BoldButton
            // 
            this.BoldButton.AutoToolTip = false;
            this.BoldButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BoldButton.Image = ((System.Drawing.Image)(resources.GetObject("BoldButton.Image")));
            this.BoldButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.BoldButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BoldButton.Margin = new System.Windows.Forms.Padding(0);
            this.BoldButton.Name = "BoldButton";
            this.BoldButton.Size = new System.Drawing.Size(21, 21);
            this.BoldButton.Text = "Bold";
            this.BoldButton.Click += new System.EventHandler(this.BoldBtn_Click);
            // 
            // ItalicButton
            // 
            this.ItalicButton.AutoToolTip = false;
            this.ItalicButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ItalicButton.Image = ((System.Drawing.Image)(resources.GetObject("ItalicButton.Image")));
            this.ItalicButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ItalicButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ItalicButton.Margin = new System.Windows.Forms.Padding(0);
            this.ItalicButton.Name = "ItalicButton";
            this.ItalicButton.Size = new System.Drawing.Size(21, 21);
            this.ItalicButton.Text = "Italic";
            this.ItalicButton.Click += new System.EventHandler(this.ItalicBtn_Click);
            // 
            // UnderlineButton
            // 
            this.UnderlineButton.AutoToolTip = false;
            this.UnderlineButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.UnderlineButton.Image = ((System.Drawing.Image)(resources.GetObject("UnderlineButton.Image")));
            this.UnderlineButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.UnderlineButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.UnderlineButton.Name = "UnderlineButton";
            this.UnderlineButton.Size = new System.Drawing.Size(21, 21);
            this.UnderlineButton.Text = "Underline";
            this.UnderlineButton.Click += new System.EventHandler(this.UnderlineBtn_Click);
            // 
            // StrikeoutButton
            // 
            this.StrikeoutButton.AutoToolTip = false;
            this.StrikeoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.StrikeoutButton.Image = ((System.Drawing.Image)(resources.GetObject("StrikeoutButton.Image")));
            this.StrikeoutButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.StrikeoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.StrikeoutButton.Margin = new System.Windows.Forms.Padding(0);
            this.StrikeoutButton.Name = "StrikeoutButton";
            this.StrikeoutButton.Size = new System.Drawing.Size(21, 21);
            this.StrikeoutButton.Text = "Strikethrough";
            this.StrikeoutButton.Click += new System.EventHandler(this.StrikeoutBtn_Click);
            // 
            // SupButton
            // 
            this.SupButton.AutoToolTip = false;
            this.SupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SupButton.Image = ((System.Drawing.Image)(resources.GetObject("SupButton.Image")));
            this.SupButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.SupButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SupButton.Margin = new System.Windows.Forms.Padding(0);
            this.SupButton.Name = "SupButton";
            this.SupButton.Size = new System.Drawing.Size(21, 21);
            this.SupButton.Text = "Superscript";
            this.SupButton.Click += new System.EventHandler(this.SupBtn_Click);
            // 
            // SubButton
            // 
            this.SubButton.AutoToolTip = false;
            this.SubButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SubButton.Image = ((System.Drawing.Image)(resources.GetObject("SubButton.Image")));
            this.SubButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.SubButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SubButton.Margin = new System.Windows.Forms.Padding(0);
            this.SubButton.Name = "SubButton";
            this.SubButton.Size = new System.Drawing.Size(21, 21);
            this.SubButton.Text = "Subscript";
            this.SubButton.Click += new System.EventHandler(this.SubBtn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 14);
            // 
            // LeftAlignButton
            // 
            this.LeftAlignButton.AutoToolTip = false;
            this.LeftAlignButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.LeftAlignButton.Image = ((System.Drawing.Image)(resources.GetObject("LeftAlignButton.Image")));
            this.LeftAlignButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.LeftAlignButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.LeftAlignButton.Margin = new System.Windows.Forms.Padding(0);
            this.LeftAlignButton.Name = "LeftAlignButton";
            this.LeftAlignButton.Size = new System.Drawing.Size(21, 21);
            this.LeftAlignButton.Text = "Left Align";
            this.LeftAlignButton.Click += new System.EventHandler(this.LeftAlignBtn_Click);
            // 
            // CenterAlignButton
            // 
            this.CenterAlignButton.AutoToolTip = false;
            this.CenterAlignButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CenterAlignButton.Image = ((System.Drawing.Image)(resources.GetObject("CenterAlignButton.Image")));
            this.CenterAlignButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.CenterAlignButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CenterAlignButton.Margin = new System.Windows.Forms.Padding(0);
            this.CenterAlignButton.Name = "CenterAlignButton";
            this.CenterAlignButton.Size = new System.Drawing.Size(21, 21);
            this.CenterAlignButton.Text = "Center Align";
            this.CenterAlignButton.Click += new System.EventHandler(this.CenterAlignBtn_Click);
            // 
            // RightAlignButton
            // 
            this.RightAlignButton.AutoToolTip = false;
            this.RightAlignButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RightAlignButton.Image = ((System.Drawing.Image)(resources.GetObject("RightAlignButton.Image")));
            this.RightAlignButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.RightAlignButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.RightAlignButton.Margin = new System.Windows.Forms.Padding(0);
            this.RightAlignButton.Name = "RightAlignButton";
            this.RightAlignButton.Size = new System.Drawing.Size(21, 21);
            this.RightAlignButton.Text = "Right Align";
            this.RightAlignButton.Click += new System.EventHandler(this.RightAlignBtn_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 14);
            // 
            // FontSelectBtn
            // 
            this.FontSelectBtn.AutoToolTip = false;
            this.FontSelectBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.FontSelectBtn.Image = ((System.Drawing.Image)(resources.GetObject("FontSelectBtn.Image")));
            this.FontSelectBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.FontSelectBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FontSelectBtn.Margin = new System.Windows.Forms.Padding(0);
            this.FontSelectBtn.Name = "FontSelectBtn";
            this.FontSelectBtn.Size = new System.Drawing.Size(21, 21);
            this.FontSelectBtn.Text = "Select Font";
            this.FontSelectBtn.Click += new System.EventHandler(this.SelectFontBtn_Click);
            // 
            // FontColorBtn
            // 
            this.FontColorBtn.AutoToolTip = false;
            this.FontColorBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.FontColorBtn.Image = ((System.Drawing.Image)(resources.GetObject("FontColorBtn.Image")));
            this.FontColorBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.FontColorBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FontColorBtn.Margin = new System.Windows.Forms.Padding(0);
            this.FontColorBtn.Name = "FontColorBtn";
            this.FontColorBtn.Size = new System.Drawing.Size(21, 21);
            this.FontColorBtn.Text = "Font Color";
            this.FontColorBtn.Click += new System.EventHandler(this.SelectFontColorBtn_Click);
            // 
            // FontDialog
            // 
            this.FontDialog.AllowScriptChange = false;
            this.FontDialog.AllowVerticalFonts = false;
            this.FontDialog.ShowEffects = false;
            // 
            // TextBoxRichText
            // 
            this.TextBoxRichText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextBoxRichText.Font = new System.Drawing.Font("Autumn in November", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxRichText.Location = new System.Drawing.Point(0, 14);
            this.TextBoxRichText.Name = "TextBoxRichText";
            this.TextBoxRichText.Size = new System.Drawing.Size(103, 104);
            this.TextBoxRichText.TabIndex = 1;
            this.TextBoxRichText.SelectionChanged += new System.EventHandler(this.TextBoxRichText_SelectionChanged);
            // 
            // PropertiesRichTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TextBoxRichText);
            this.Controls.Add(this.TBarFormat);
            this.Name = "PropertiesRichTextBox";
            this.Size = new System.Drawing.Size(103, 105);
            this.TBarFormat.ResumeLayout(false);
            this.TBarFormat.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.ToolStripButton FontSelectBtn;
		private System.Windows.Forms.ToolStripButton FontColorBtn;
	}
}
