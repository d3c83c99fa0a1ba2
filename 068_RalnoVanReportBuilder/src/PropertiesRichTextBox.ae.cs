/*
 * A user control that puts a formatting toolbar above an HtmlRichTextBox, so block text can be
 * edited as rich text and read back as HTML, RTF or plain text. Each toolbar click changes the
 * current selection's font style, alignment, script, font or colour, then calls updateButtons so
 * the toggle states match the selection again. SelectionChanged also enables Cut and Copy only
 * when some text is selected. The text box is the only shared state: ItsDefaultDescription loads
 * content into it and HtmlText converts it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Settings;
using RalnoVan.Diagnostics;
using RalnoVan.ReportBuilder.View;
using RalnoVan.ReportBuilder.Model;

namespace RalnoVan.ReportBuilder
{
    using Resources = RalnoVan.Settings.Resources;
    /// <summary>
    /// PropertiesRichTextBox is a RichTextBox customized to hold the Title and Description of
    /// Report Blocks.
    /// </summary>
    public sealed class PropertiesRichTextBox : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbBold;
        private ToolStripButton tsbUnderline;
        private ToolStripButton tsbItalic;
        private ToolStripButton tsbCut;
        private ToolStripButton tsbCopy;
        private ToolStripButton tsbFont;
        private ToolStripButton tsbPaste;
        private ToolStripSeparator toolStripSeparator1;
        private HtmlRichTextBox myRichTextbox;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsbAlignLeft;
        private ToolStripButton tsbAlignMiddle;
        private ToolStripButton tsbAlignRight;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton tsbFontcolor;
        private ToolStripButton tsbSuperscript;
        private ToolStripButton tsbSubscript;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.ColorDialog colorDlg;
        private ToolStripButton tsbStrikethrough;
        /// <summary>
        /// Records exceptions raised while changing the font.
        /// </summary>
        private readonly Logger c_Logger;

        public PropertiesRichTextBox()
        {
            c_Logger = new Logger(this);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cut and Copy start disabled, and only SelectionChanged enables them. Paste is always
        /// enabled. Every button is a 20x20 image-only item, and the text box fills the area below
        /// the 25-pixel strip.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PropertiesRichTextBox));
            this.toolStrip1 = new ToolStrip();
            this.tsbCut = new ToolStripButton();
            this.tsbCopy = new ToolStripButton();
            this.tsbPaste = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsbBold = new ToolStripButton();
            this.tsbItalic = new ToolStripButton();
            this.tsbUnderline = new ToolStripButton();
            this.tsbStrikethrough = new ToolStripButton();
            this.tsbSuperscript = new ToolStripButton();
            this.tsbSubscript = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tsbAlignLeft = new ToolStripButton();
            this.tsbAlignMiddle = new ToolStripButton();
            this.tsbAlignRight = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.tsbFont = new ToolStripButton();
            this.tsbFontcolor = new ToolStripButton();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.colorDlg = new System.Windows.Forms.ColorDialog();
            this.myRichTextbox = new HtmlRichTextBox();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.tsbCut,
            this.tsbCopy,
            this.tsbPaste,
            this.toolStripSeparator1,
            this.tsbBold,
            this.tsbItalic,
            this.tsbUnderline,
            this.tsbStrikethrough,
            this.tsbSuperscript,
            this.tsbSubscript,
            this.toolStripSeparator2,
            this.tsbAlignLeft,
            this.tsbAlignMiddle,
            this.tsbAlignRight,
            this.toolStripSeparator3,
            this.tsbFont,
            this.tsbFontcolor});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(360, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbCut
            // 
            this.tsbCut.AutoSize = false;
            this.tsbCut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbCut.Enabled = false;
            this.tsbCut.Image = Resources.EditCut;
            this.tsbCut.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCut.Margin = new System.Windows.Forms.Padding(0);
            this.tsbCut.Name = "tsbCut";
            this.tsbCut.Size = new System.Drawing.Size(20, 20);
            this.tsbCut.Text = "Cut selection";
            this.tsbCut.Click += new System.EventHandler(this.cut_Click);
            // 
            // tsbCopy
            // 
            this.tsbCopy.AutoSize = false;
            this.tsbCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbCopy.Enabled = false;
            this.tsbCopy.Image = Resources.EditCopy;
            this.tsbCopy.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCopy.Margin = new System.Windows.Forms.Padding(0);
            this.tsbCopy.Name = "tsbCopy";
            this.tsbCopy.Size = new System.Drawing.Size(20, 20);
            this.tsbCopy.Text = "Copy selection";
            this.tsbCopy.Click += new System.EventHandler(this.copy_Click);
            // 
            // tsbPaste
            // 
            this.tsbPaste.AutoSize = false;
            this.tsbPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbPaste.Image = Resources.EditPaste;
            this.tsbPaste.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPaste.Margin = new System.Windows.Forms.Padding(0);
            this.tsbPaste.Name = "tsbPaste";
            this.tsbPaste.Size = new System.Drawing.Size(20, 20);
            this.tsbPaste.Text = "Paste from clipboard";
            this.tsbPaste.Click += new System.EventHandler(this.paste_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbBold
            // 
            this.tsbBold.AutoSize = false;
            this.tsbBold.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbBold.Image = Resources.EditBold;
            this.tsbBold.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbBold.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBold.Margin = new System.Windows.Forms.Padding(0);
            this.tsbBold.Name = "tsbBold";
            this.tsbBold.Size = new System.Drawing.Size(20, 20);
            this.tsbBold.Text = "Bold";
            this.tsbBold.Click += new System.EventHandler(this.bold_Click);
            // 
            // tsbItalic
            // 
            this.tsbItalic.AutoSize = false;
            this.tsbItalic.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbItalic.Image = Resources.EditItalic;
            this.tsbItalic.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbItalic.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbItalic.Margin = new System.Windows.Forms.Padding(0);
            this.tsbItalic.Name = "tsbItalic";
            this.tsbItalic.Size = new System.Drawing.Size(20, 20);
            this.tsbItalic.Text = "Italic";
            this.tsbItalic.Click += new System.EventHandler(this.italic_Click);
            // 
            // tsbUnderline
            // 
            this.tsbUnderline.AutoSize = false;
            this.tsbUnderline.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbUnderline.Image = Resources.EditUnderline;
            this.tsbUnderline.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbUnderline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUnderline.Name = "tsbUnderline";
            this.tsbUnderline.Size = new System.Drawing.Size(20, 20);
            this.tsbUnderline.Text = "Underline";
            this.tsbUnderline.Click += new System.EventHandler(this.underline_Click);
            // 
            // tsbStrikethrough
            // 
            this.tsbStrikethrough.AutoSize = false;
            this.tsbStrikethrough.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbStrikethrough.Image = Resources.EditStrikethrough;
            this.tsbStrikethrough.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbStrikethrough.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStrikethrough.Margin = new System.Windows.Forms.Padding(0);
            this.tsbStrikethrough.Name = "tsbStrikethrough";
            this.tsbStrikethrough.Size = new System.Drawing.Size(20, 20);
            this.tsbStrikethrough.Text = "Strikethrough";
            this.tsbStrikethrough.Click += new System.EventHandler(this.strikethrough_Click);
            // 
            // tsbSuperscript
            // 
            this.tsbSuperscript.AutoSize = false;
            this.tsbSuperscript.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbSuperscript.Image = Resources.EditSuperscript;
            this.tsbSuperscript.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbSuperscript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSuperscript.Margin = new System.Windows.Forms.Padding(0);
            this.tsbSuperscript.Name = "tsbSuperscript";
            this.tsbSuperscript.Size = new System.Drawing.Size(20, 20);
            this.tsbSuperscript.Text = "Superscript";
            this.tsbSuperscript.Click += new System.EventHandler(this.superscript_Click);
            // 
            // tsbSubscript
            // 
            this.tsbSubscript.AutoSize = false;
            this.tsbSubscript.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbSubscript.Image = Resources.EditSubscript;
            this.tsbSubscript.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbSubscript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSubscript.Margin = new System.Windows.Forms.Padding(0);
            this.tsbSubscript.Name = "tsbSubscript";
            this.tsbSubscript.Size = new System.Drawing.Size(20, 20);
            this.tsbSubscript.Text = "Subscript";
            this.tsbSubscript.Click += new System.EventHandler(this.subscript_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbAlignLeft
            // 
            this.tsbAlignLeft.AutoSize = false;
            this.tsbAlignLeft.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbAlignLeft.Image = Resources.EditAlignLeft;
            this.tsbAlignLeft.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbAlignLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAlignLeft.Margin = new System.Windows.Forms.Padding(0);
            this.tsbAlignLeft.Name = "tsbAlignLeft";
            this.tsbAlignLeft.Size = new System.Drawing.Size(20, 20);
            this.tsbAlignLeft.Text = "Align text left";
            this.tsbAlignLeft.Click += new System.EventHandler(this.alignLeft_Click);
            // 
            // tsbAlignMiddle
            // 
            this.tsbAlignMiddle.AutoSize = false;
            this.tsbAlignMiddle.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbAlignMiddle.Image = Resources.EditAlignCenter;
            this.tsbAlignMiddle.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbAlignMiddle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAlignMiddle.Margin = new System.Windows.Forms.Padding(0);
            this.tsbAlignMiddle.Name = "tsbAlignMiddle";
            this.tsbAlignMiddle.Size = new System.Drawing.Size(20, 20);
            this.tsbAlignMiddle.Text = "Align text center";
            this.tsbAlignMiddle.Click += new System.EventHandler(this.alignMiddle_Click);
            // 
            // tsbAlignRight
            // 
            this.tsbAlignRight.AutoSize = false;
            this.tsbAlignRight.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbAlignRight.Image = Resources.EditAlignRight;
            this.tsbAlignRight.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbAlignRight.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAlignRight.Margin = new System.Windows.Forms.Padding(0);
            this.tsbAlignRight.Name = "tsbAlignRight";
            this.tsbAlignRight.Size = new System.Drawing.Size(20, 20);
            this.tsbAlignRight.Text = "Align text right";
            this.tsbAlignRight.Click += new System.EventHandler(this.alignRight_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbFont
            // 
            this.tsbFont.AutoSize = false;
            this.tsbFont.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbFont.Image = Resources.EditFont;
            this.tsbFont.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbFont.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFont.Margin = new System.Windows.Forms.Padding(0);
            this.tsbFont.Name = "tsbFont";
            this.tsbFont.Size = new System.Drawing.Size(20, 20);
            this.tsbFont.Text = "Change font face and size";
            this.tsbFont.Click += new System.EventHandler(this.changeFont_Click);
            // 
            // tsbFontcolor
            // 
            this.tsbFontcolor.AutoSize = false;
            this.tsbFontcolor.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbFontcolor.Image = Resources.EditFontColor;
            this.tsbFontcolor.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbFontcolor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFontcolor.Margin = new System.Windows.Forms.Padding(0);
            this.tsbFontcolor.Name = "tsbFontcolor";
            this.tsbFontcolor.Size = new System.Drawing.Size(20, 20);
            this.tsbFontcolor.Text = "Change font color";
            this.tsbFontcolor.Click += new System.EventHandler(this.changeFontcolor_Click);
            // 
            // fontDialog1
            // 
            this.fontDialog1.AllowVectorFonts = false;
            this.fontDialog1.AllowVerticalFonts = false;
            this.fontDialog1.ShowEffects = false;
            // 
            // myRichTextbox
            // 
            this.myRichTextbox.Dock = DockStyle.Fill;
            this.myRichTextbox.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.myRichTextbox.Location = new System.Drawing.Point(0, 25);
            this.myRichTextbox.Name = "myRichTextbox";
            this.myRichTextbox.Size = new System.Drawing.Size(360, 176);
            this.myRichTextbox.TabIndex = 1;
            this.myRichTextbox.SelectionChanged += new System.EventHandler(this.myRichTextbox_SelectionChanged);
            // 
            // PropertiesRichTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.myRichTextbox);
            this.Controls.Add(this.toolStrip1);
            this.Name = "PropertiesRichTextBox";
            this.Size = new System.Drawing.Size(360, 201);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Returns the current HTML text.
        /// </summary>
        public string HtmlText
        {
            // The HTML is generated from the text box on every read, not cached.
            get { return myRichTextbox.GetHTML(true, true); }
        }

        /// <summary>
        /// Sets the default description message for this block.
        /// </summary>
        public string ItsDefaultDescription
        {
            set
            {
                // Clearing the text and resetting the font first stops the previous block's
                // formatting from carrying over. ResetFont returns the Font property to its
                // default, replacing the Tahoma 12 pt set in InitializeComponent.
                myRichTextbox.Clear();
                myRichTextbox.ResetText();
                myRichTextbox.ResetFont();
                myRichTextbox.AddHTML(value);
                // Moves the caret to the start so the loaded text is shown from its beginning.
                myRichTextbox.SelectionStart = 0;
                myRichTextbox.ScrollToCaret();
            }
        }

        /// <summary>
        /// Gets the text currently displayed in PropertiesRichTextBox.
        /// </summary>
        public string PlainText
        {
            get { return myRichTextbox.Text; }
        }

        /// <summary>
        /// Gets the current rich text format (RTF) of PropertiesRichTextBox.
        /// </summary>
        public string RtfText
        {
            get { return myRichTextbox.Rtf; }
        }

        /// <summary>
        /// Clears all the text from PropertiesRichTextBox.
        /// </summary>
        public void Clear()
        {
            myRichTextbox.Clear();
        }
        
        #region Event Handlers
        private void bold_Click(object sender, EventArgs e)
        {
    	    // SelectionFont is null when the selection mixes fonts, and then nothing changes. XOR
    	    // toggles only the bold bit: Bold|Italic ^ Bold gives Italic, and Italic ^ Bold gives
    	    // Bold|Italic.
    	    if (myRichTextbox.SelectionFont != null)
   				myRichTextbox.SelectionFont = new Font(myRichTextbox.SelectionFont, myRichTextbox.SelectionFont.Style ^ FontStyle.Bold);
                         
    		updateButtons();
		}

		private void alignMiddle_Click(object sender, EventArgs e)
		{
			myRichTextbox.SelectionAlignment = HorizontalAlignment.Center;
			updateButtons();
		}
		
		private void changeFontcolor_Click(object sender, EventArgs e)
		{
            // The dialog is preset to the selection's colour, and the text changes only when the
            // user presses OK.
            colorDlg.Color = myRichTextbox.SelectionColor;

            if (colorDlg.ShowDialog() == DialogResult.OK)
                myRichTextbox.SelectionColor = colorDlg.Color;
		}
		
		private void copy_Click(object sender, EventArgs e)
		{
			if (myRichTextbox.SelectionLength > 0)
				myRichTextbox.Copy();
		}
		
		private void cut_Click(object sender, EventArgs e)
		{
			if (myRichTextbox.SelectionLength > 0)
				myRichTextbox.Cut();
		}
		
		/// <summary>
		/// Enables and disables the appropriate toolbar buttons depending on the highlighted text.
		/// </summary>
        private void myRichTextbox_SelectionChanged(object sender, EventArgs e)
        {
        	// Cut and Copy are enabled only for a non-empty selection; a bare caret disables both.
        	tsbCopy.Enabled = (myRichTextbox.SelectionLength > 0);
        	tsbCut.Enabled = (myRichTextbox.SelectionLength > 0);

            // While the text box reports InternalUpdating, the toggle refresh is skipped and only
            // Cut/Copy enablement is updated.
            if (myRichTextbox.InternalUpdating == false)
	            updateButtons();
        }
		
		private void changeFont_Click(object sender, EventArgs e)
		{
			// For a mixed-font selection SelectionFont is null, so the dialog opens on the
			// control's base font.
			fontDialog1.Font = myRichTextbox.SelectionFont ?? myRichTextbox.Font;
            try
            {
                if (fontDialog1.ShowDialog() == DialogResult.OK)
                {
                    //If we have selected text, then we will format it, otherwise 
                    // We will set the font for new text.
                    if (myRichTextbox.SelectionFont != null)
                        myRichTextbox.SelectionFont = fontDialog1.Font;
                    else
                        myRichTextbox.Font = fontDialog1.Font;
                }
            }
            catch (Exception exc)
            {
                // Any failure from the dialog or from applying the font is logged in full and
                // reported to the user. The font stays as it was.
                this.c_Logger.Warn(exc.ToString());
                var result = MessageBox.Show(this, Strings.FailedToChangeFont, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
		
		private void italic_Click(object sender, EventArgs e)
		{
    		if (myRichTextbox.SelectionFont != null)
    			myRichTextbox.SelectionFont = new Font(myRichTextbox.SelectionFont, myRichTextbox.SelectionFont.Style ^ FontStyle.Italic);

			updateButtons();
		}
		
		private void alignLeft_Click(object sender, EventArgs e)
		{
			myRichTextbox.SelectionAlignment = HorizontalAlignment.Left; 
			updateButtons();
		}
		
		private void paste_Click(object sender, EventArgs e)
		{
			// Paste runs only when the clipboard offers plain text.
			if (Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
				myRichTextbox.Paste();
		}

		private void alignRight_Click(object sender, EventArgs e)
		{
			myRichTextbox.SelectionAlignment = HorizontalAlignment.Right;
			updateButtons();
		}
		
        private void strikethrough_Click(object sender, EventArgs e)
   		{
        	if (myRichTextbox.SelectionFont != null)
    			myRichTextbox.SelectionFont = new Font(myRichTextbox.SelectionFont, myRichTextbox.SelectionFont.Style ^ FontStyle.Strikeout);
            
            updateButtons();
		}

        private void subscript_Click(object sender, EventArgs e)
        {
            // The button's Checked state, set by updateButtons, stands for the current state.
            // Turning subscript on also turns superscript off, so these buttons never leave both
            // set.
            if (!tsbSubscript.Checked)
            {
                myRichTextbox.SetSubScript(true);
                myRichTextbox.SetSuperScript(false);
            }
            else
                myRichTextbox.SetSubScript(false);

            updateButtons();
        }

        private void superscript_Click(object sender, EventArgs e)
        {
            // Mirror of subscript_Click: enabling superscript clears subscript, and a second click
            // just turns it off.
            if (!tsbSuperscript.Checked)
            {
                myRichTextbox.SetSuperScript(true);
                myRichTextbox.SetSubScript(false);
            }
            else
                myRichTextbox.SetSuperScript(false);

            updateButtons();
        }

		private void underline_Click(object sender, EventArgs e)
		{
    		if (myRichTextbox.SelectionFont != null)
    			myRichTextbox.SelectionFont = new Font(myRichTextbox.SelectionFont, myRichTextbox.SelectionFont.Style ^ FontStyle.Underline);
 
    		updateButtons();
		}
        #endregion

        private void updateButtons()
        {
            // With a mixed-font selection the toggles reflect the control's base font instead.
            Font currentFont = myRichTextbox.SelectionFont ?? myRichTextbox.Font;

            tsbBold.Checked = currentFont.Bold;
            tsbItalic.Checked = currentFont.Italic;
            tsbUnderline.Checked = currentFont.Underline;
            tsbStrikethrough.Checked = currentFont.Strikeout;
            tsbAlignLeft.Checked = (myRichTextbox.SelectionAlignment == HorizontalAlignment.Left);
            tsbAlignMiddle.Checked = (myRichTextbox.SelectionAlignment == HorizontalAlignment.Center);
            tsbAlignRight.Checked = (myRichTextbox.SelectionAlignment == HorizontalAlignment.Right);
            tsbSuperscript.Checked = myRichTextbox.IsSuperScript();
            tsbSubscript.Checked = myRichTextbox.IsSubScript();
        }
    }
}
