/*
 * Adds a two-state choice to the text filter: two radio buttons, labelled with the strings given
 * to the constructor, sit stacked in a left-docked panel beside the inherited filter text box. The
 * constructor stores those labels, builds the controls, then sizes the panel to the wider label
 * and recolors the radio buttons from the style provider's scheme. Picking a radio button moves
 * focus back to the text box. Pressing Enter there raises a filter request carrying the typed text
 * and whether the on button is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.Filters.Views
{
    public class ToggleTextFilterControl : TextFilterControl
    {
        private string _offState;
        private string _onState;
        private IContainer components = null;
        private System.Windows.Forms.Panel settingsPanel;
        private System.Windows.Forms.RadioButton radioOff;
        private System.Windows.Forms.RadioButton radioOn;
        /// <summary>
        /// Set up the toggle filter control.
        /// </summary>
        /// <param name="offState">String for the first state</param>
        /// <param name="onState">String for the second state</param>
        public ToggleTextFilterControl(string offState, string onState)
        {
            // The labels must be stored before InitializeComponent, which copies them into the
            // radio buttons' Text.
            _onState = onState;
            _offState = offState;
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            SetSize();
            ApplyColorScheme();
        }

        /// <summary>
        /// Set the size
        /// - on/off is whatever is wider out of the radio button plus its string
        /// - the panel is the combination of on/off
        /// </summary>
        private void SetSize()
        {
            Graphics g = this.CreateGraphics();
            //the wider string sets the width
            int wider = Math.Max(radioOff.Width + (int)g.MeasureString(_offState, radioOff.Font).Width,
                radioOn.Width + (int)g.MeasureString(_onState, radioOn.Font).Width);
            g.Dispose();
            int height = radioOff.Height + radioOn.Height;

            settingsPanel.Size = new Size(wider + 10, height);
            this.Size = new Size(settingsPanel.Width + _filterTextBox.Width, settingsPanel.Height);
        }
        /// <summary>
        /// Declared with new rather than override, so a call through a base-typed reference skips
        /// the radio recoloring.
        /// </summary>
        public new void ResetColorScheme()
        {
            base.ResetColorScheme();
            ApplyColorScheme();
        }
        private void ApplyColorScheme()
        {
            Color foreColor = _styleProvider.CurrentColorScheme.ForegroundColor;
            radioOff.BackColor = foreColor;
            radioOn.BackColor = foreColor;
        }
        public override void SetOption(FilterOptions options)
        {
            base.SetOption(options);
            Graphics g = this.CreateGraphics();
            // The text box is made just wide enough for the placeholder text plus 5 pixels, and
            // the control is then resized to panel plus text box.
            _filterTextBox.Size = new Size((int)g.MeasureString(_placeholderText, _filterTextBox.Font).Width + 5, _filterTextBox.Height);
            this.Size = new Size(settingsPanel.Width + _filterTextBox.Width, settingsPanel.Height);
            g.Dispose();
        }
        public void RePositionRadioButtons(string allignment)
        {
            // Only the exact string "RIGHT" undocks the buttons and sets a 100 by 36 panel; any
            // other value stacks on above off in a 50 by 36 panel.
            if (allignment == "RIGHT")
            {
                radioOff.Dock = DockStyle.None;
                radioOn.Dock = DockStyle.None;
                radioOff.Location = new Point(50, 0);
                settingsPanel.Size = new Size(100, 36);
                return;
            }
            radioOn.Dock = DockStyle.Top;
            settingsPanel.Size = new Size(50, 36);
            radioOff.Location = new Point(0, 5);
            radioOff.Dock = DockStyle.Bottom;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.settingsPanel = new System.Windows.Forms.Panel();
            this.radioOn = new System.Windows.Forms.RadioButton();
            this.radioOff = new System.Windows.Forms.RadioButton();
            this.settingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // settingsPanel
            // 
            this.settingsPanel.Controls.Add(this.radioOn);
            this.settingsPanel.Controls.Add(this.radioOff);
            this.settingsPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.settingsPanel.Location = new System.Drawing.Point(0, 0);
            this.settingsPanel.Name = "settingsPanel";
            this.settingsPanel.Size = new System.Drawing.Size(34, 34);
            this.settingsPanel.TabIndex = 1;
            // 
            // radioOn
            // 
            this.radioOn.AutoSize = true;
            this.radioOn.BackColor = System.Drawing.Color.Transparent;
            this.radioOn.Checked = true;
            this.radioOn.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioOn.FlatAppearance.BorderSize = 0;
            this.radioOn.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioOn.Location = new System.Drawing.Point(0, 0);
            this.radioOn.Name = "radioOn";
            this.radioOn.Size = new System.Drawing.Size(45, 17);
            this.radioOn.TabIndex = 2;
            this.radioOn.TabStop = true;
            this.radioOn.Text = _onState;
            this.radioOn.UseVisualStyleBackColor = false;
            this.radioOn.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // radioOff
            // 
            this.radioOff.AutoSize = true;
            this.radioOff.BackColor = System.Drawing.Color.Transparent;
            this.radioOff.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.radioOff.FlatAppearance.BorderSize = 0;
            this.radioOff.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioOff.Location = new System.Drawing.Point(0, 17);
            this.radioOff.Name = "radioOff";
            this.radioOff.Size = new System.Drawing.Size(45, 17);
            this.radioOff.TabIndex = 2;
            this.radioOff.Text = _offState;
            this.radioOff.UseVisualStyleBackColor = false;
            this.radioOff.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // ToggleTextFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.settingsPanel);
            this.Name = "ToggleTextFilterControl";
            this.Size = new System.Drawing.Size(150, 34);
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #region Events
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _filterTextBox.Focus();
        }

        /// <summary>
        /// The on button starts checked, so the flag is true until off is picked.
        /// </summary>
        protected override void filterTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            //if the enter key is not pressed, don't do anything
            if ((int)e.KeyCode != (int)Keys.Enter)
            {
                return;
            }
            FilterRequestEventHandler.Raise(this, new FilterQueryEventArgs(_filterTextBox.Text, radioOn.Checked));
        }
        #endregion
    }
}
