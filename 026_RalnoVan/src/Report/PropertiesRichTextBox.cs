/*
 * Hosts an HtmlRichTextBox under a formatting toolbar. Each toolbar click changes the font style,
 * script, alignment, font or color of the current selection, then calls UpdateToolBar so the
 * buttons' checked states match the text at the caret. Selection changes turn Cut and Copy on or
 * off, and they refresh the toolbar unless the box reports InternalUpdating. Content is loaded as
 * HTML through MyDefaultDescription and read back as HTML, RTF or plain text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace RalnoVan.Report
{
    public sealed partial class PropertiesRichTextBox : UserControl
    {
        public PropertiesRichTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilt from the box's current content on every read, so it always reflects the latest
        /// edits.
        /// </summary>
        public string HtmlText
        {
            get { return richTextBox.GetHTML(true, true); }
        }

        public string RtfText { get { return richTextBox.Rtf; } }

        public string PlainText { get { return richTextBox.Text; } }

        #region button handlers
        private void cutBtn_Click(object sender, System.EventArgs e)
        {
            // Cut and Copy do nothing on an empty selection, even though their buttons are also
            // disabled in that case.
            if (richTextBox.SelectionLength > 0) richTextBox.Cut();
        }

        private void copyBtn_Click(object sender, System.EventArgs e)
        {
            if (richTextBox.SelectionLength > 0) richTextBox.Copy();
        }

        private void pasteBtn_Click(object sender, System.EventArgs e)
        {
            // Pastes only when the clipboard offers plain text. Any other clipboard content is
            // ignored.
            if (Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
                richTextBox.Paste();
        }

        private void boldBtn_Click(object sender, System.EventArgs e)
        {
            // SelectionFont is null when the selection mixes fonts, and then the click changes
            // nothing. XOR toggles a single flag and keeps the others. For example, Bold|Italic ^
            // Bold gives Italic.
            if (richTextBox.SelectionFont != null)
                richTextBox.SelectionFont = new Font(richTextBox.SelectionFont, richTextBox.SelectionFont.Style ^ System.Drawing.FontStyle.Bold);
            UpdateToolBar();
        }

        private void italicBtn_Click(object sender, System.EventArgs e)
        {
            if (richTextBox.SelectionFont != null)
                richTextBox.SelectionFont = new Font(richTextBox.SelectionFont, richTextBox.SelectionFont.Style ^ System.Drawing.FontStyle.Italic);
            UpdateToolBar();
        }

        private void underlineBtn_Click(object sender, System.EventArgs e)
        {
            if (richTextBox.SelectionFont != null)
                richTextBox.SelectionFont = new Font(richTextBox.SelectionFont, richTextBox.SelectionFont.Style ^ System.Drawing.FontStyle.Underline);
            UpdateToolBar();
        }

        private void strikethroughBtn_Click(object sender, System.EventArgs e)
        {
            if (richTextBox.SelectionFont != null)
                richTextBox.SelectionFont = new Font(richTextBox.SelectionFont, richTextBox.SelectionFont.Style ^ System.Drawing.FontStyle.Strikeout);
            UpdateToolBar();
        }

        private void superscriptBtn_Click(object sender, System.EventArgs e)
        {
            // Superscript and subscript exclude each other. Applying superscript also clears
            // subscript, while the else branch clears only superscript.
            if (superscriptBtn.Checked)
            {
                richTextBox.SetSuperScript(true);
                richTextBox.SetSubScript(false);
            }
            else
            {
                richTextBox.SetSuperScript(false);
            }
            UpdateToolBar();
        }

        private void subscriptBtn_Click(object sender, System.EventArgs e)
        {
            // Mirrors the superscript handler: applying subscript also clears superscript.
            if (subscriptBtn.Checked)
            {
                richTextBox.SetSubScript(true);
                richTextBox.SetSuperScript(false);
            }
            else
            {
                richTextBox.SetSubScript(false);
            }
            UpdateToolBar();
        }

        private void leftAlignBtn_Click(object sender, System.EventArgs e)
        {
            richTextBox.SelectionAlignment = HorizontalAlignment.Left;
            UpdateToolBar();
        }

        private void centerAlignBtn_Click(object sender, System.EventArgs e)
        {
            richTextBox.SelectionAlignment = HorizontalAlignment.Center;
            UpdateToolBar();
        }

        private void rightAlignBtn_Click(object sender, System.EventArgs e)
        {
            richTextBox.SelectionAlignment = HorizontalAlignment.Right;
            UpdateToolBar();
        }
        
        private void fontBrowserBtn_Click(object sender, System.EventArgs e)
        {
            // Seeds the dialog with the selection's font, or with the box's own font when the
            // selection mixes fonts.
            fontDialog.Font = richTextBox.SelectionFont ?? richTextBox.Font;
            try
            {
                if (fontDialog.ShowDialog() == DialogResult.OK)
                {
                    // With a single-font selection only the selection changes. With mixed fonts
                    // the whole box's Font is replaced instead.
                    if (richTextBox.SelectionFont != null)
                        richTextBox.SelectionFont = fontDialog.Font;
                    else
                        richTextBox.Font = fontDialog.Font;
                }
            }
            catch
            {
                // Any exception from showing the dialog or applying the font ends here and appears
                // as an error box instead of propagating.
                DialogResult result = MessageBox.Show(this, "The selected font could not be applied.", "Font Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void colorBrowserBtn_Click(object sender, System.EventArgs e)
        {
            // The dialog opens on the selection's current color, so cancelling leaves the text
            // unchanged.
            colorDialog.Color = richTextBox.SelectionColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                richTextBox.SelectionColor = colorDialog.Color;
            }
        }

        public void Clear()
        {
            richTextBox.Clear();
        }

        #endregion

        private void descriptionBox_SelectionChanged(object sender, EventArgs e)
        {
            // The designer starts Cut and Copy disabled, and these two lines keep them enabled
            // only while text is selected.
            copyBtn.Enabled = richTextBox.SelectionLength > 0;
            cutBtn.Enabled = richTextBox.SelectionLength > 0;
            // The toolbar is not refreshed while the box reports InternalUpdating.
            if (!richTextBox.InternalUpdating) UpdateToolBar(); 
        }
        
        private void UpdateToolBar()
        {
            // Falls back to the box's font when SelectionFont is null, so the style reads below
            // never see null.
            Font currentFont = (richTextBox.SelectionFont ?? richTextBox.Font);
            boldBtn.Checked = currentFont.Bold;
            italicBtn.Checked = currentFont.Italic;
            underlineBtn.Checked = currentFont.Underline;
            strikethroughBtn.Checked = currentFont.Strikeout;
            // At most one alignment button is checked, the one matching the selection's alignment.
            leftAlignBtn.Checked = (richTextBox.SelectionAlignment == HorizontalAlignment.Left);
            centerAlignBtn.Checked = (richTextBox.SelectionAlignment == HorizontalAlignment.Center);
            rightAlignBtn.Checked = (richTextBox.SelectionAlignment == HorizontalAlignment.Right);
            superscriptBtn.Checked = richTextBox.IsSuperScript();
            subscriptBtn.Checked = richTextBox.IsSubScript();
        }

        public string MyDefaultDescription
        {
            set 
            {
                // Clears the text and resets text and font to their defaults before adding the
                // HTML, so no formatting from earlier content carries over. The caret then moves
                // to the start and the view scrolls to the top.
                richTextBox.Clear();
                richTextBox.ResetText();
                richTextBox.ResetFont();
                richTextBox.AddHTML(value);
                richTextBox.SelectionStart = 0;
                richTextBox.ScrollToCaret();
            }
        }
    }
}
