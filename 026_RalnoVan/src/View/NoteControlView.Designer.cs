namespace RalnoVan.View
{
    using RalnoVan.Diagnostics;
    using RalnoVan.Resources.Properties;
    using Ninject;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Represent a UserControl for managing a note image annotation
    /// </summary>
    public class NoteControlView : UserControl
    {
        /// <summary>
        /// Colors to use for this view
        /// </summary>
        private RalnoVan.Chrome.StyleProvider _styleProvider;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _backButton;
        private System.Windows.Forms.Button _nextButton;
        private System.Windows.Forms.Panel _controlsPanel;
        private System.Windows.Forms.Button _deleteNoteButton;
        private System.Windows.Forms.Button _sendToReportButton;
        private System.Windows.Forms.Button _jumpToButton;
        private System.Windows.Forms.Button _editNoteButton;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Delegate for invoking a method taking a bool on the UI thread
        /// </summary>
        private delegate void BoolInvokeHandler(bool enable);

        /// <summary>
        /// Gets the button used for 'go to the previous' note
        /// </summary>
        public Button ItsBackButton
        {
            get { return _backButton; }
        }

        /// <summary>
        /// Gets the button used for 'go to the next' note
        /// </summary>
        public Button ItsNextButton
        {
            get { return _nextButton; }
        }

        /// <summary>
        /// Gets the button used to edit the current note
        /// </summary>
        public Button ItsEditButton
        {
            get { return _editNoteButton; }
        }

        /// <summary>
        /// Gets the button used for go to button
        /// </summary>
        public Button ItsJumpToButton
        {
            get { return _jumpToButton; }
        }

        /// <summary>
        /// Gets the button user to send current note to the reports builder
        /// </summary>
        public Button ItsSendToReportButton
        {
            get { return _sendToReportButton; }
        }

        /// <summary>
        /// Gets the button used to delete the current note
        /// </summary>
        public Button ItsDeleteButton
        {
            get { return _deleteNoteButton; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NoteControlView()
        {
            this.InitializeComponent();
            this.InitializeViewState();
        }

        /// <summary>
        /// Initialize local view state
        /// </summary>
        private void InitializeViewState()
        {
            this._styleProvider = Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<RalnoVan.Chrome.StyleProvider>();
            this.SetControlEnabledState(false);
            this.ResetColorScheme();
        }

        /// <summary>
        /// Enable/Disable the next, back, edit, jumpTo, delete and sendToReport buttons depending on whether the 
        /// current system contains at least one note.
        /// </summary>
        /// <param name="enable">Set to true to enable all buttons, false to disable all buttons.</param>
        public void SetControlEnabledState(bool enable)
        {                     
            if(this.InvokeRequired)
                this.Invoke(new BoolInvokeHandler(this.SetControlEnabledState), enable);
            else this._nextButton.Enabled = this._backButton.Enabled = this._sendToReportButton.Enabled
                        = this._deleteNoteButton.Enabled = this._jumpToButton.Enabled = this._editNoteButton.Enabled = enable;
        }

        /// <summary>
        /// This method resets the view's colors to match the selected color scheme
        /// </summary>
        public void ResetColorScheme()
        {                      
            this.BackColor = this._controlsPanel.BackColor = _deleteNoteButton.BackColor
                = _sendToReportButton.BackColor = _jumpToButton.BackColor
                = _editNoteButton.BackColor = _nextButton.BackColor = _backButton.BackColor
                = _styleProvider.ItsDisplayColorScheme.ItsBackColor;

            this._deleteNoteButton.FlatAppearance.MouseDownBackColor = _sendToReportButton.FlatAppearance.MouseDownBackColor
                = _jumpToButton.FlatAppearance.MouseDownBackColor = _editNoteButton.FlatAppearance.MouseDownBackColor
                = _nextButton.FlatAppearance.MouseDownBackColor = _backButton.FlatAppearance.MouseDownBackColor
                = _styleProvider.ItsDisplayColorScheme.ItsSelectedItemBackColor;

            this._deleteNoteButton.FlatAppearance.MouseOverBackColor = _sendToReportButton.FlatAppearance.MouseOverBackColor
                = _jumpToButton.FlatAppearance.MouseOverBackColor = _editNoteButton.FlatAppearance.MouseOverBackColor
                = _nextButton.FlatAppearance.MouseOverBackColor = _backButton.FlatAppearance.MouseOverBackColor
                = _styleProvider.ItsDisplayColorScheme.ItsSelectedItemBackColor;

            this._deleteNoteButton.BackgroundImage = _styleProvider.ItsDispalyImageScheme.ItsTrashcanImage;
            this._sendToReportButton.BackgroundImage = _styleProvider.ItsDispalyImageScheme.ItsReportImage;
            this._jumpToButton.BackgroundImage       = _styleProvider.ItsDispalyImageScheme.ItsJumpToImage;
            this._editNoteButton.BackgroundImage     = _styleProvider.ItsDispalyImageScheme.ItsPencilImage;
            this._nextButton.BackgroundImage         = _styleProvider.ItsDispalyImageScheme.ItsNextImage;
            this._backButton.BackgroundImage         = _styleProvider.ItsDispalyImageScheme.ItsBackImage;

            this.toolTip1.SetToolTip(this._backButton, Resources.NotesTooltipBack);
            this.toolTip1.SetToolTip(this._nextButton, Resources.NotesTooltipNext);
            this.toolTip1.SetToolTip(this._editNoteButton, Resources.NotesTooltipEdit);
            this.toolTip1.SetToolTip(this._jumpToButton, Resources.NotesTooltipJumpTo);
            this.toolTip1.SetToolTip(this._sendToReportButton, Resources.NotesTooltipSend);
            this.toolTip1.SetToolTip(this._deleteNoteButton, Resources.NotesTooltipDelete);            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated set up code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._backButton = new System.Windows.Forms.Button();
            this._nextButton = new System.Windows.Forms.Button();
            this._controlsPanel = new System.Windows.Forms.Panel();
            this._deleteNoteButton = new System.Windows.Forms.Button();
            this._sendToReportButton = new System.Windows.Forms.Button();
            this._jumpToButton = new System.Windows.Forms.Button();
            this._editNoteButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this._controlsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _backButton
            // 
            this._backButton.BackColor = System.Drawing.Color.Transparent;
            this._backButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._backButton.Dock = System.Windows.Forms.DockStyle.Left;
            this._backButton.FlatAppearance.BorderSize = 0;
            this._backButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._backButton.Location = new System.Drawing.Point(0, 0);
            this._backButton.Margin = new System.Windows.Forms.Padding(4);
            this._backButton.MinimumSize = new System.Drawing.Size(53, 49);
            this._backButton.Name = "_backButton";
            this._backButton.Size = new System.Drawing.Size(53, 49);
            this._backButton.TabIndex = 1;
            this._backButton.UseVisualStyleBackColor = false;
            // 
            // _nextButton
            // 
            this._nextButton.BackColor = System.Drawing.Color.Transparent;
            this._nextButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._nextButton.Dock = System.Windows.Forms.DockStyle.Left;
            this._nextButton.FlatAppearance.BorderSize = 0;
            this._nextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._nextButton.Location = new System.Drawing.Point(53, 0);
            this._nextButton.Margin = new System.Windows.Forms.Padding(4);
            this._nextButton.MinimumSize = new System.Drawing.Size(53, 49);
            this._nextButton.Name = "_nextButton";
            this._nextButton.Size = new System.Drawing.Size(53, 49);
            this._nextButton.TabIndex = 2;
            this._nextButton.UseVisualStyleBackColor = false;
            // 
            // _controlsPanel
            // 
            this._controlsPanel.Controls.Add(this._deleteNoteButton);
            this._controlsPanel.Controls.Add(this._sendToReportButton);
            this._controlsPanel.Controls.Add(this._jumpToButton);
            this._controlsPanel.Controls.Add(this._editNoteButton);
            this._controlsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this._controlsPanel.Location = new System.Drawing.Point(293, 0);
            this._controlsPanel.Margin = new System.Windows.Forms.Padding(4);
            this._controlsPanel.Name = "_controlsPanel";
            this._controlsPanel.Size = new System.Drawing.Size(400, 49);
            this._controlsPanel.TabIndex = 3;
            // 
            // _deleteNoteButton
            // 
            this._deleteNoteButton.BackColor = System.Drawing.Color.Transparent;
            this._deleteNoteButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._deleteNoteButton.Dock = System.Windows.Forms.DockStyle.Right;
            this._deleteNoteButton.FlatAppearance.BorderSize = 0;
            this._deleteNoteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._deleteNoteButton.Location = new System.Drawing.Point(347, 0);
            this._deleteNoteButton.Margin = new System.Windows.Forms.Padding(4);
            this._deleteNoteButton.MinimumSize = new System.Drawing.Size(53, 49);
            this._deleteNoteButton.Name = "_deleteNoteButton";
            this._deleteNoteButton.Size = new System.Drawing.Size(53, 49);
            this._deleteNoteButton.TabIndex = 4;
            this._deleteNoteButton.UseVisualStyleBackColor = false;
            // 
            // _sendToReportButton
            // 
            this._sendToReportButton.BackColor = System.Drawing.Color.Transparent;
            this._sendToReportButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._sendToReportButton.Dock = System.Windows.Forms.DockStyle.Left;
            this._sendToReportButton.FlatAppearance.BorderSize = 0;
            this._sendToReportButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._sendToReportButton.Location = new System.Drawing.Point(106, 0);
            this._sendToReportButton.Margin = new System.Windows.Forms.Padding(4);
            this._sendToReportButton.MinimumSize = new System.Drawing.Size(53, 49);
            this._sendToReportButton.Name = "_sendToReportButton";
            this._sendToReportButton.Size = new System.Drawing.Size(53, 49);
            this._sendToReportButton.TabIndex = 3;
            this._sendToReportButton.UseVisualStyleBackColor = false;
            // 
            // _jumpToButton
            // 
            this._jumpToButton.BackColor = System.Drawing.Color.Transparent;
            this._jumpToButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._jumpToButton.Dock = System.Windows.Forms.DockStyle.Left;
            this._jumpToButton.FlatAppearance.BorderSize = 0;
            this._jumpToButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._jumpToButton.Location = new System.Drawing.Point(53, 0);
            this._jumpToButton.Margin = new System.Windows.Forms.Padding(4);
            this._jumpToButton.MinimumSize = new System.Drawing.Size(53, 49);
            this._jumpToButton.Name = "_jumpToButton";
            this._jumpToButton.Size = new System.Drawing.Size(53, 49);
            this._jumpToButton.TabIndex = 2;
            this._jumpToButton.UseVisualStyleBackColor = false;
            // 
            // _editNoteButton
            // 
            this._editNoteButton.BackColor = System.Drawing.Color.Transparent;
            this._editNoteButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._editNoteButton.Dock = System.Windows.Forms.DockStyle.Left;
            this._editNoteButton.FlatAppearance.BorderSize = 0;
            this._editNoteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._editNoteButton.Location = new System.Drawing.Point(0, 0);
            this._editNoteButton.Margin = new System.Windows.Forms.Padding(4);
            this._editNoteButton.MinimumSize = new System.Drawing.Size(53, 49);
            this._editNoteButton.Name = "_editNoteButton";
            this._editNoteButton.Size = new System.Drawing.Size(53, 49);
            this._editNoteButton.TabIndex = 1;
            this._editNoteButton.UseVisualStyleBackColor = false;
            // 
            // NoteControlView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._controlsPanel);
            this.Controls.Add(this._nextButton);
            this.Controls.Add(this._backButton);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "NoteControlView";
            this.Size = new System.Drawing.Size(693, 49);
            this._controlsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
