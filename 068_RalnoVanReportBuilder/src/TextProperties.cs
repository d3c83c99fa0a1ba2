/*
 * Dialog for editing a text block's title and description. The owner passes an update callback and
 * a starting description, reads ItsTitle before each ShowDialog, and reads ItsTitle,
 * ItsHtmlDescription and ItsRtfDescription after OK. OK copies the editor's contents into those
 * properties before invoking the callback with the save-state checkbox value.
 * SetDefaultDescriptionCallbacks switches the dialog to a mode with Revert and Save buttons
 * instead of the checkbox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Settings;

namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// Lets the user change basic properties of the TextBlock.
    /// </summary> 
    public sealed class TextProperties : Form
    {
        #region Variables

        private IContainer _components;
        private Label _titleLabel;
        private TextBox _titleTextBox;
        private GroupBox _body;
        private Button _okButton;
        private Button _cancelButton;
        private Panel _buttonPanel;
        private Panel _titlePanel;
        private PropertiesRichTextBox _propertiesRichTextBox;
        private CheckBox _checkBoxSaveState;
        private Panel _defaultEditButtons;
        private Button _fetchdefaultDescriptionButton;
        private Button _saveDefaultDescription;

        /// <summary>
        /// Set only through SetDefaultDescriptionCallbacks. It is called unchecked by the Revert
        /// and Save buttons, which stay hidden until that call.
        /// </summary>
        private Func<string> _fetchDefaultDescriptionFunc;
        private string _htmlDescription;
        private string _rtfDescription;
        private Action<string> _saveDescriptionCallback;
        private string _title;
        private Action<bool> _updateCallback;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public TextProperties(Action<bool> updateCallback, string defaultDescription)
        {
            // Controls must exist before the constructor pushes the default description into the
            // editor.
            InitializeComponent();
            _updateCallback = updateCallback;

            ItsHtmlDescription = defaultDescription;
            if (!String.IsNullOrEmpty(ItsHtmlDescription))
            {
                // A null or empty starting description leaves the editor's default untouched.
                _propertiesRichTextBox.ItsDefaultDescription = ItsHtmlDescription;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                
                if (_components != null)
                    _components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary> 
        private void InitializeComponent()
        {
            this._titleLabel = new System.Windows.Forms.Label();
            this._titleTextBox = new System.Windows.Forms.TextBox();
            this._body = new System.Windows.Forms.GroupBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._buttonPanel = new System.Windows.Forms.Panel();
            this._checkBoxSaveState = new System.Windows.Forms.CheckBox();
            this._titlePanel = new System.Windows.Forms.Panel();
            this._propertiesRichTextBox = new RalnoVan.ReportBuilder.PropertiesRichTextBox();
            this._defaultEditButtons = new System.Windows.Forms.Panel();
            this._fetchdefaultDescriptionButton = new System.Windows.Forms.Button();
            this._saveDefaultDescription = new System.Windows.Forms.Button();
            this._body.SuspendLayout();
            this._buttonPanel.SuspendLayout();
            this._titlePanel.SuspendLayout();
            this._defaultEditButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _titleLabel
            // 
            this._titleLabel.AutoSize = true;
            this._titleLabel.Location = new System.Drawing.Point(12, 13);
            this._titleLabel.Name = "_titleLabel";
            this._titleLabel.Size = new System.Drawing.Size(30, 13);
            this._titleLabel.TabIndex = 0;
            this._titleLabel.Text = "Title:";
            // 
            // _titleTextBox
            // 
            this._titleTextBox.Location = new System.Drawing.Point(48, 10);
            this._titleTextBox.Name = "_titleTextBox";
            this._titleTextBox.Size = new System.Drawing.Size(303, 20);
            this._titleTextBox.TabIndex = 1;
            // 
            // _body
            // 
            this._body.AutoSize = true;
            this._body.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._body.Controls.Add(this._propertiesRichTextBox);
            this._body.Dock = System.Windows.Forms.DockStyle.Fill;
            this._body.Location = new System.Drawing.Point(3, 42);
            this._body.Name = "_body";
            this._body.Padding = new System.Windows.Forms.Padding(5, 0, 5, 3);
            this._body.Size = new System.Drawing.Size(356, 251);
            this._body.TabIndex = 2;
            this._body.TabStop = false;
            this._body.Text = " Description";
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Location = new System.Drawing.Point(221, 10);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(64, 27);
            this._okButton.TabIndex = 7;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(291, 10);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(64, 27);
            this._cancelButton.TabIndex = 8;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Controls.Add(this._defaultEditButtons);
            this._buttonPanel.Controls.Add(this._checkBoxSaveState);
            this._buttonPanel.Controls.Add(this._cancelButton);
            this._buttonPanel.Controls.Add(this._okButton);
            this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._buttonPanel.Location = new System.Drawing.Point(3, 293);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this._buttonPanel.Size = new System.Drawing.Size(356, 45);
            this._buttonPanel.TabIndex = 7;
            // 
            // _checkBoxSaveState
            // 
            this._checkBoxSaveState.AutoSize = true;
            this._checkBoxSaveState.Location = new System.Drawing.Point(5, 16);
            this._checkBoxSaveState.Name = "_checkBoxSaveState";
            this._checkBoxSaveState.Size = new System.Drawing.Size(100, 17);
            this._checkBoxSaveState.TabIndex = 10;
            this._checkBoxSaveState.Text = "Save This State";
            this._checkBoxSaveState.UseVisualStyleBackColor = true;
            // 
            // _titlePanel
            // 
            this._titlePanel.Controls.Add(this._titleLabel);
            this._titlePanel.Controls.Add(this._titleTextBox);
            this._titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._titlePanel.Location = new System.Drawing.Point(3, 3);
            this._titlePanel.Name = "_titlePanel";
            this._titlePanel.Size = new System.Drawing.Size(356, 39);
            this._titlePanel.TabIndex = 8;
            // 
            // _propertiesRichTextBox
            // 
            this._propertiesRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propertiesRichTextBox.Location = new System.Drawing.Point(5, 13);
            this._propertiesRichTextBox.Name = "_propertiesRichTextBox";
            this._propertiesRichTextBox.Size = new System.Drawing.Size(346, 235);
            this._propertiesRichTextBox.TabIndex = 18;
            // 
            // _defaultEditButtons
            // 
            this._defaultEditButtons.Controls.Add(this._fetchdefaultDescriptionButton);
            this._defaultEditButtons.Controls.Add(this._saveDefaultDescription);
            this._defaultEditButtons.Location = new System.Drawing.Point(0, 10);
            this._defaultEditButtons.Name = "_defaultEditButtons";
            this._defaultEditButtons.Size = new System.Drawing.Size(163, 27);
            this._defaultEditButtons.TabIndex = 12;
            this._defaultEditButtons.Visible = false;
            // 
            // _fetchdefaultDescriptionButton
            // 
            this._fetchdefaultDescriptionButton.FlatAppearance.BorderSize = 0;
            this._fetchdefaultDescriptionButton.Image = global::RalnoVan.Settings.Resources.EditRepeat;
            this._fetchdefaultDescriptionButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._fetchdefaultDescriptionButton.Location = new System.Drawing.Point(9, 0);
            this._fetchdefaultDescriptionButton.Name = "_fetchdefaultDescriptionButton";
            this._fetchdefaultDescriptionButton.Size = new System.Drawing.Size(60, 27);
            this._fetchdefaultDescriptionButton.TabIndex = 13;
            this._fetchdefaultDescriptionButton.Text = "Revert";
            this._fetchdefaultDescriptionButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._fetchdefaultDescriptionButton.UseVisualStyleBackColor = true;
            this._fetchdefaultDescriptionButton.Click += new System.EventHandler(this.FetchdefaultDescriptionButton_Click);
            // 
            // _saveDefaultDescription
            // 
            this._saveDefaultDescription.FlatAppearance.BorderSize = 0;
            this._saveDefaultDescription.Image = global::RalnoVan.Settings.Resources.EditSave;
            this._saveDefaultDescription.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._saveDefaultDescription.Location = new System.Drawing.Point(76, 0);
            this._saveDefaultDescription.Name = "_saveDefaultDescription";
            this._saveDefaultDescription.Size = new System.Drawing.Size(60, 27);
            this._saveDefaultDescription.TabIndex = 12;
            this._saveDefaultDescription.Text = "Save";
            this._saveDefaultDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._saveDefaultDescription.UseVisualStyleBackColor = true;
            this._saveDefaultDescription.Click += new System.EventHandler(this.SaveDefaultDescription_Click);
            // 
            // TextProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 341);
            this.Controls.Add(this._body);
            this.Controls.Add(this._titlePanel);
            this.Controls.Add(this._buttonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextProperties";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text Block Properties";
            this._body.ResumeLayout(false);
            this._buttonPanel.ResumeLayout(false);
            this._buttonPanel.PerformLayout();
            this._titlePanel.ResumeLayout(false);
            this._titlePanel.PerformLayout();
            this._defaultEditButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Properties

        public Func<string> ItsFetchDefaultDescriptionFunc
        {
            get { return _fetchDefaultDescriptionFunc; }
            set { _fetchDefaultDescriptionFunc = value; }
        }

        public string ItsHtmlDescription
        {
            get { return _htmlDescription; }
            set { _htmlDescription = value; }
        }

        /// <summary>
        /// Reads and writes the checkbox directly, so a value set before ShowDialog shows up as the
        /// initial check state.
        /// </summary>
        public bool ItsIsSaveState
        {
            get { return _checkBoxSaveState.Checked; }
            set { _checkBoxSaveState.Checked = value; }
        }

        /// <summary>
        /// Filled only when OK is pressed, so it stays null until the first OK.
        /// </summary>
        public string ItsRtfDescription
        {
            get { return _rtfDescription; }
            private set { _rtfDescription = value; }
        }

        public Action<string> ItsSaveDescriptionCallback
        {
            get { return _saveDescriptionCallback; }
            set { _saveDescriptionCallback = value; }
        }

        public string ItsTitle
        {
            get { return _title; }
            set { _title = value; }
        }

        #endregion

        public void SetDefaultDescription(string description)
        {
            ItsHtmlDescription = description;
            _propertiesRichTextBox.ItsDefaultDescription = ItsHtmlDescription;
        }

        public void SetDefaultDescriptionCallbacks(Action<string> saveDescriptionCallback, Func<string> fetchDefaultDescription)
        {
            ItsSaveDescriptionCallback = saveDescriptionCallback;
            ItsFetchDefaultDescriptionFunc = fetchDefaultDescription;
            // Shows Revert and Save and hides the save-state checkbox. The checkbox's value still
            // reaches the update callback on OK.
            _defaultEditButtons.Visible=true;
            _checkBoxSaveState.Visible=false;
        }

        /// <summary>
        /// Hides Form.ShowDialog, so it resets the title box only when called through a
        /// TextProperties reference. Calling it each time discards any title typed before a cancel.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            _titleTextBox.Text = ItsTitle;

            return base.ShowDialog();
        }

        #region Event Handlers

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Properties are updated before the callback so the owner reads the new values. The
            // button's DialogResult.OK makes ShowDialog return OK.
            HandleOkButton();
            _updateCallback.Invoke(ItsIsSaveState);
            Close();
        }

        private void FetchdefaultDescriptionButton_Click(object sender, EventArgs e)
        {
            _propertiesRichTextBox.ItsDefaultDescription = ItsFetchDefaultDescriptionFunc.Invoke();

        }

        private void SaveDefaultDescription_Click(object sender, EventArgs e)
        {
            // Passes the editor's current HTML to the owner's save callback, without changing this
            // dialog's properties.
            ItsSaveDescriptionCallback.Invoke(_propertiesRichTextBox.HtmlText);
        }

        #endregion 
        
        #region Private Functions

        private void HandleOkButton()
        {
            // Captures both HTML and RTF forms of the same editor text, so the owner can display
            // RTF and store HTML.
            ItsHtmlDescription = _propertiesRichTextBox.HtmlText;
            ItsRtfDescription = _propertiesRichTextBox.RtfText;
            ItsTitle = _titleTextBox.Text;
        }
        #endregion
    }
}
