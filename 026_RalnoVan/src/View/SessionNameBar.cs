/*
 * A WinForms user control that shows a session name, an optional "Device:" label and an edit
 * button that swaps the session label for an inline text box. The constructor first runs the
 * designer layout, then gets a StyleProvider from the Ninject kernel and builds the two labels and
 * the text box in code inside the host panel. The name setters only store the value and
 * invalidate, and OnPaint copies the stored names into the labels. An edit ends on Enter or lost
 * focus: the text box value is stored, the label comes back and RequestActiveSessionRenameEvent is
 * raised.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using Ninject;

#endregion

namespace RalnoVan.View {
    public class SessionNameBar : UserControl {
        /// <summary>
        /// Read by OnPaint to build the "Device: {0}" label text, so the label changes only after a
        /// repaint.
        /// </summary>
        private string itsDeviceName;

        private string itsSessionName;

        private StyleProvider itsStyleProvider;

        private IContainer components;

        private Button itsEditSessionNameButton;

        private Panel itsHostPanel;

        private Panel itsTopRightPanel;

        public string ItsDeviceName {
            get {
                return itsDeviceName;
            }
            set {
                itsDeviceName = value;
                // The label is not set here; the repaint this queues lets OnPaint copy the new
                // value into the label.
                Invalidate();
            }
        }

        public string ItsSessionName {
            get {
                return itsSessionName;
            }
            set {
                itsSessionName = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        public bool ShowDeviceName {
            get {
                return showDeviceName;
            }
            set {
                showDeviceName = value;
                // AdjustHostPanelBasedOnLabelSize reads this flag and leaves a hidden device
                // label's width out of the centering.
                itsDeviceNameLabel.Visible = showDeviceName;
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        public bool ShowEditSessionNameButton {
            get {
                return showEditSessionNameButton;
            }
            set {
                showEditSessionNameButton = value;
                itsEditSessionNameButton.Visible = showEditSessionNameButton;
            }
        }

        /// <summary>
        /// Raised by SessionNameTB_LostFocus when an edit ends, after ItsSessionName already holds
        /// the new text.
        /// </summary>
        public RegisteredEventHandler<EventArgs> RequestActiveSessionRenameEvent = new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// Built by field initializers rather than the designer, so they exist before the
        /// constructor body runs and the Show* setters can use them at any time.
        /// </summary>
        private readonly Label itsDeviceNameLabel = new Label();

        private readonly Label itsSessionNameLabel = new Label();

        private readonly TextBox itsSessionNameTB = new TextBox();

        private bool showDeviceName = true;

        private bool showEditSessionNameButton = true;

        public SessionNameBar() {
            InitializeComponent();
            // Must come after InitializeComponent, because styling uses the edit button and host
            // panel that it creates.
            StyleSessionName();
        }

        /// <summary>
        /// Reapplies the edit image and label colours from the stored StyleProvider; the text box
        /// is left unchanged.
        /// </summary>
        public void ResetColorScheme() {
            // Update edit button and name label
            itsEditSessionNameButton.BackgroundImage = itsStyleProvider.ItsDispalyImageScheme.ItsEditPropertiesImage;
            itsSessionNameLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            itsDeviceNameLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
        }

        /// <summary>
        /// Takes labels and settings in designer and applies style and text
        /// </summary>
        private void StyleSessionName() {
            // Needs a StyleProvider binding in the DependencyInjection kernel before any
            // SessionNameBar is constructed.
            itsStyleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();
            itsEditSessionNameButton.BackgroundImage = itsStyleProvider.ItsDispalyImageScheme.ItsEditPropertiesImage;
            StyleLabels();
        }

        private void StyleLabels() {
            // Placeholder names; each setter also invalidates the control.
            ItsDeviceName = "DeviceName";
            ItsSessionName = "SessionName";
            // One 9-point font in the control's own font family, shared by both labels and the
            // text box.
            var font = new Font(Font.FontFamily, 9);
            itsSessionNameLabel.Text = ItsSessionName;
            itsSessionNameLabel.TextAlign = ContentAlignment.MiddleCenter;
            itsSessionNameLabel.BackColor = Color.Transparent;
            itsSessionNameLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            itsSessionNameLabel.Font = font;
            itsSessionNameLabel.AutoEllipsis = true;
            itsSessionNameLabel.Dock = DockStyle.Left;
            itsSessionNameLabel.AutoSize = true;
            // Any change in the label's width re-centers the labels in the host panel.
            itsSessionNameLabel.SizeChanged += SessionNameBar_SizeChanged;
            itsHostPanel.Controls.Add(itsSessionNameLabel);
            itsSessionNameTB.Text = itsSessionNameLabel.Text;
            itsSessionNameTB.KeyUp += SessionNameTB_KeyUp;
            itsSessionNameTB.LostFocus += itsSessionNameTB_LostFocus;
            itsSessionNameTB.Font = font;
            itsSessionNameTB.Dock = DockStyle.Left;
            // Hidden until the edit button is clicked; it shares the host panel and left docking
            // with the session label.
            itsSessionNameTB.Visible = false;
            itsHostPanel.Controls.Add(itsSessionNameTB);
            itsDeviceNameLabel.Text = string.Format("Device: {0}", itsDeviceName);
            itsDeviceNameLabel.BackColor = Color.Transparent;
            itsDeviceNameLabel.ForeColor = itsStyleProvider.ItsDisplayColorScheme.ItsForeColor;
            itsDeviceNameLabel.Font = font;
            // Left-docked controls are laid out in reverse order of adding, so this label, added
            // last, sits leftmost and the session name sits to its right.
            itsDeviceNameLabel.Dock = DockStyle.Left;
            itsDeviceNameLabel.AutoSize = true;
            itsDeviceNameLabel.SizeChanged += SessionNameBar_SizeChanged;
            itsHostPanel.Controls.Add(itsDeviceNameLabel);
        }

        private void SessionNameBar_SizeChanged(object sender, EventArgs e) {
            AdjustHostPanelBasedOnLabelSize();
        }

        private void itsSessionNameTB_LostFocus(object sender, EventArgs e) {
            // Losing focus commits the edit through the same path as pressing Enter.
            SessionNameTB_LostFocus();
        }

        private void SessionNameTB_KeyUp(object sender, KeyEventArgs e) {
            // If the user hit "enter" then rename the session.
            if (e.KeyCode == Keys.Return) {
                // Enter commits through the shared path, so the same steps and event run either
                // way.
                SessionNameTB_LostFocus();
            }
        }

        private void SessionNameTB_LostFocus() {
            // Save the new text
            ItsSessionName = itsSessionNameTB.Text;
            // Hide the text box
            itsSessionNameTB.Visible = false;
            // Show the label again
            itsSessionNameLabel.Visible = true;
            // Enable the button again.
            itsEditSessionNameButton.Enabled = true;
            // Raised last, so handlers see the new ItsSessionName and the label already back in
            // view.
            RequestActiveSessionRenameEvent.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// Primes the text box for renaming the session.
        /// </summary>
        private void ItsEditSessionNameButton_Click(object sender, EventArgs e) {
            // Hide the label
            itsSessionNameLabel.Visible = false;
            // Copy the label text to the textbox
            itsSessionNameTB.Text = itsSessionNameLabel.Text;
            // Show the text box
            itsSessionNameTB.Visible = true;
            // Turn off button while we're editing
            itsEditSessionNameButton.Enabled = false;
            // Focus on the text box
            itsSessionNameTB.Focus();
            // Select all text in the text box
            itsSessionNameTB.SelectAll();
        }

        /// <summary>
        /// Example: host panel 202 wide, device label 80, session label 60 gives a maximum label
        /// width of 122 and a left padding of (202 - 60 - 80) / 2 = 31.
        /// </summary>
        private void AdjustHostPanelBasedOnLabelSize() {
            // Set the maximum size of the session name label so it doesn't push past the minimize button
            // if the label gets too long
            int deviceLabelWidth = 0;
            if (ShowDeviceName) {
                // Only counted while shown; otherwise the session label alone is centered over the
                // full panel width.
                deviceLabelWidth = itsDeviceNameLabel.Width;
            }
            itsSessionNameLabel.MaximumSize = new Size(itsHostPanel.Width - deviceLabelWidth,
            itsSessionNameLabel.Height);
            // Center panel based on session name
            int panelOffset = (itsHostPanel.Width - itsSessionNameLabel.Width - deviceLabelWidth) / 2;
            // Left padding pushes the left-docked labels to the right so that they appear centered
            // as a group.
            itsHostPanel.Padding = new Padding(panelOffset, 0, 0, 0);
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            // The labels take their text here, which is why the name setters only call Invalidate.
            itsSessionNameLabel.Text = ItsSessionName;
            itsDeviceNameLabel.Text = string.Format("Device: {0}", itsDeviceName);
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // InitializeComponent never assigns components, so it stays null here; the code-built
            // labels and text box are disposed along with the host panel's control tree.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.itsEditSessionNameButton = new System.Windows.Forms.Button();
            this.itsTopRightPanel = new System.Windows.Forms.Panel();
            this.itsHostPanel = new System.Windows.Forms.Panel();
            this.itsTopRightPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // itsEditSessionNameButton
            // 
            this.itsEditSessionNameButton.BackColor = Color.Transparent;
            this.itsEditSessionNameButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.itsEditSessionNameButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.itsEditSessionNameButton.FlatAppearance.BorderSize = 0;
            this.itsEditSessionNameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.itsEditSessionNameButton.Location = new System.Drawing.Point(202, 0);
            this.itsEditSessionNameButton.Name = "itsEditSessionNameButton";
            this.itsEditSessionNameButton.Size = new System.Drawing.Size(26, 24);
            this.itsEditSessionNameButton.TabIndex = 1;
            this.itsEditSessionNameButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.itsEditSessionNameButton.UseVisualStyleBackColor = true;
            this.itsEditSessionNameButton.Click += new System.EventHandler(this.ItsEditSessionNameButton_Click);
            // 
            // itsTopRightPanel
            // 
            this.itsTopRightPanel.Controls.Add(this.itsHostPanel);
            this.itsTopRightPanel.Controls.Add(this.itsEditSessionNameButton);
            this.itsTopRightPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.itsTopRightPanel.Location = new System.Drawing.Point(0, 0);
            this.itsTopRightPanel.Name = "itsTopRightPanel";
            this.itsTopRightPanel.Size = new System.Drawing.Size(228, 24);
            this.itsTopRightPanel.TabIndex = 0;
            // 
            // itsHostPanel
            // 
            this.itsHostPanel.BackColor = Color.Transparent;
            this.itsHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itsHostPanel.Location = new System.Drawing.Point(0, 0);
            this.itsHostPanel.Name = "itsHostPanel";
            this.itsHostPanel.Size = new System.Drawing.Size(202, 24);
            this.itsHostPanel.TabIndex = 0;
            // 
            // SessionNameBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.itsTopRightPanel);
            this.Name = "SessionNameBar";
            this.Size = new System.Drawing.Size(228, 24);
            this.itsTopRightPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
