/*
 * Shows one classifier signature as a dark tile: a header row with name, type icon, delete button,
 * sync checkbox and confidence readout, above a black picture box that holds a rendered trace. The
 * three flags IsClassifierInBand, IsEnabled and IsEditable each call RefillClassifierBlockFields
 * when set, which re-derives which controls are live, what the confidence label shows and the
 * label colours. User actions never change shared data directly; each is turned into a
 * RegisteredEventHandler raise carrying a ClassifierSignatureChangedEventArgs keyed by
 * ItsClassifierKey, so the owner decides what to do. SetClassifierBitmap must be called again
 * after a flag changes for the trace image to reflect it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.View.Classifier
{
    public class ClassifierSignatureBlock : UserControl
    {
        #region Data Members

        #region Controls

        private IContainer components;
        private Panel ClassifierInfoContainer;
        private Button DeleteButton;
        private Label ClassifierNameLabel;
        private ImageList ClassifierTypeImageGallery;
        private Label ClassifierTypeImage;
        private PictureBox ClassifierTraceImageContainer;
        private ContextMenuStrip SignatureContextMenu;
        private ToolStripMenuItem ToggleEditToolStripMenuItem;
        private TrackBar ConfidenceTrackBar;
        private Label ConfidenceNumberLabel;
        private CheckBox SyncSenderCheckBox;

        #endregion Controls

        #region State Variables

        /// <summary>
        /// Starts true so a new block behaves as in band until the owner says otherwise.
        /// </summary>
        private bool mIsClassifierInBand = true; // Determines if the classifier is within the visible range
        
        #region Cached Variables

        private readonly int _classifierDatabaseID; // Cached value of seen classifier creation from the database table.
        private int _classifierDictKey; // Key value of classifier within master classifier Dictionary.
        private string _itsClassifierName; // Name of seen classifier.
        private int _confidence; // Confidence value of seen classifier.
        private PointF[] _traceData; // Trace points of the seen classifier's signature.
        /// <summary>
        /// Passed out unchanged in the selection event; the block itself never reads it.
        /// </summary>
        private int[] _signatureRssiLine;

        #endregion Cached Variables

        #region Editor Variables
                       
        private int _signatureHeight;
        /// <summary>
        /// Starts false, so the Edit menu item stays hidden until IsEditable is set true.
        /// </summary>
        private bool mIsEditable; // True if the classifier name can be changed (aka sworched active on).
        private bool mIsEnabled = true;

        #endregion Editor Variables

        #endregion State Variables

        #endregion Data Members

        #region Events

        /// <summary>
        /// Raised on a left click of the header or any click on the trace image, with the Alt state
        /// captured at that moment.
        /// </summary>
        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> ClassifierBlockSelectedStateChangedEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();

        public RegisteredEventHandler<EventArgs> ClassifierDeletedEvent = new RegisteredEventHandler<EventArgs>();

        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> ClassifierEnableBoxStateChangedEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();

        


        /// <summary>
        /// Raised through ValueChanged, so it fires on every step of the track bar, including
        /// keyboard changes; it carries no database id.
        /// </summary>
        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> DragThresholdEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();

        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> EditClassifierEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();

        // Event for when the threshold value of the edit box is changed.
        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> UpdateThresholdEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();
        

        #endregion Events

        #region Constructors

        /// <summary>
        /// A negative confidence is stored as 0 (for example -5 becomes 0); larger values are kept
        /// as given. Setting ItsClassifierName also renames the control itself, and
        /// SetupInternalEvents runs last so it sees the finished layout.
        /// </summary>
        public ClassifierSignatureBlock(int classifierDictKey, int classifierDbKey,
            string classifierName, int confidence)
        {
            InitializeComponent();
            _confidence = confidence < 0 ? 0 : confidence;
            ItsClassifierKey = classifierDictKey;
            _classifierDatabaseID = classifierDbKey;
            ItsClassifierName = ClassifierNameLabel.Text = classifierName;
            SetupInternalEvents();
        }

        #endregion Constructors

        #region Private Member Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 50-pixel header panel docked to the top and a trace picture box filling the
        /// rest. The delete button starts disabled until IsDeletable is set. The context menu is
        /// not attached as a ContextMenuStrip property; SignatureClicked_Event shows it by hand on
        /// a right click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ClassifierSignatureBlock));
            ClassifierInfoContainer = new Panel();
            SyncSenderCheckBox = new CheckBox();
            ConfidenceNumberLabel = new Label();
            ConfidenceTrackBar = new TrackBar();
            DeleteButton = new Button();
            ClassifierTypeImage = new Label();
            ClassifierTypeImageGallery = new ImageList(components);
            ClassifierNameLabel = new Label();
            ClassifierTraceImageContainer = new PictureBox();
            SignatureContextMenu = new ContextMenuStrip(components);
            ToggleEditToolStripMenuItem = new ToolStripMenuItem();
            ClassifierInfoContainer.SuspendLayout();
            ((ISupportInitialize)(ConfidenceTrackBar)).BeginInit();
            ((ISupportInitialize)(ClassifierTraceImageContainer)).BeginInit();
            SignatureContextMenu.SuspendLayout();
            SuspendLayout();
            //
            // ClassifierInfoContainer
            //
            ClassifierInfoContainer.Controls.Add(SyncSenderCheckBox);
            ClassifierInfoContainer.Controls.Add(ConfidenceNumberLabel);
            ClassifierInfoContainer.Controls.Add(ConfidenceTrackBar);
            ClassifierInfoContainer.Controls.Add(DeleteButton);
            ClassifierInfoContainer.Controls.Add(ClassifierTypeImage);
            ClassifierInfoContainer.Controls.Add(ClassifierNameLabel);
            ClassifierInfoContainer.Dock = DockStyle.Top;
            ClassifierInfoContainer.Location = new Point(1, 1);
            ClassifierInfoContainer.Name = "ClassifierInfoContainer";
            ClassifierInfoContainer.Size = new Size(213, 50);
            ClassifierInfoContainer.TabIndex = 0;
            ClassifierInfoContainer.MouseClick += SignatureClicked_Event;
            //
            // SyncSenderCheckBox
            //
            SyncSenderCheckBox.Location = new Point(3, 29);
            SyncSenderCheckBox.Name = "SyncSenderCheckBox";
            SyncSenderCheckBox.Size = new Size(15, 24);
            SyncSenderCheckBox.TabIndex = 23;
            SyncSenderCheckBox.UseVisualStyleBackColor = true;
            SyncSenderCheckBox.Click += SyncSenderCheckBox_Event;
            //
            // ConfidenceNumberLabel
            //
            ConfidenceNumberLabel.ForeColor = Color.White;
            ConfidenceNumberLabel.Location = new Point(179, 29);
            ConfidenceNumberLabel.Name = "ConfidenceNumberLabel";
            ConfidenceNumberLabel.Size = new Size(36, 18);
            ConfidenceNumberLabel.TabIndex = 22;
            ConfidenceNumberLabel.Text = @"100%";
            ConfidenceNumberLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // ConfidenceTrackBar
            //
            ConfidenceTrackBar.AutoSize = false;
            ConfidenceTrackBar.LargeChange = 1;
            ConfidenceTrackBar.Location = new Point(15, 28);
            ConfidenceTrackBar.Maximum = 100;
            ConfidenceTrackBar.Minimum = 70;
            ConfidenceTrackBar.Name = "ConfidenceTrackBar";
            ConfidenceTrackBar.Size = new Size(172, 26);
            ConfidenceTrackBar.TabIndex = 21;
            ConfidenceTrackBar.TickStyle = TickStyle.None;
            ConfidenceTrackBar.Value = 70;
            //
            // DeleteButton
            //
            DeleteButton.AutoSize = true;
            DeleteButton.BackColor = Color.Transparent;
            DeleteButton.BackgroundImage = (Image)(resources.GetObject("DeleteButton.BackgroundImage"));
            DeleteButton.BackgroundImageLayout = ImageLayout.Center;
            DeleteButton.Enabled = false;
            DeleteButton.FlatAppearance.BorderSize = 0;
            DeleteButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(224, 224, 224);
            DeleteButton.FlatAppearance.MouseOverBackColor = Color.Silver;
            DeleteButton.FlatStyle = FlatStyle.Flat;
            DeleteButton.Location = new Point(188, 2);
            DeleteButton.Margin = new Padding(0);
            DeleteButton.Name = "DeleteButton";
            DeleteButton.Size = new Size(24, 24);
            DeleteButton.TabIndex = 15;
            DeleteButton.UseVisualStyleBackColor = false;
            DeleteButton.Click += DeleteButton_Event;
            //
            // ClassifierTypeImage
            //
            ClassifierTypeImage.BackColor = Color.Transparent;
            ClassifierTypeImage.ImageList = ClassifierTypeImageGallery;
            ClassifierTypeImage.Location = new Point(4, 4);
            ClassifierTypeImage.Name = "ClassifierTypeImage";
            ClassifierTypeImage.Size = new Size(24, 24);
            ClassifierTypeImage.TabIndex = 2;
            ClassifierTypeImage.MouseClick += SignatureClicked_Event;
            //
            // ClassifierTypeImageGallery
            //
            ClassifierTypeImageGallery.ImageStream = (ImageListStreamer)(resources.GetObject("ClassifierTypeImageGallery.ImageStream"));
            ClassifierTypeImageGallery.TransparentColor = Color.Transparent;
            ClassifierTypeImageGallery.Images.SetKeyName(0, "CTOUCH_24x24.png");
            ClassifierTypeImageGallery.Images.SetKeyName(1, "Microwave_24x24.png");
            ClassifierTypeImageGallery.Images.SetKeyName(2, "INOUT_24x24.png");
            ClassifierTypeImageGallery.Images.SetKeyName(3, "LED_24x24.png");
            ClassifierTypeImageGallery.Images.SetKeyName(4, "QPOINT_24x24.png");
            ClassifierTypeImageGallery.Images.SetKeyName(5, "UNKNOWN_24x24.png");
            //
            // ClassifierNameLabel
            //
            ClassifierNameLabel.AutoEllipsis = true;
            ClassifierNameLabel.BackColor = Color.Transparent;
            ClassifierNameLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            ClassifierNameLabel.ForeColor = Color.Lime;
            ClassifierNameLabel.Location = new Point(32, 1);
            ClassifierNameLabel.Name = "ClassifierNameLabel";
            ClassifierNameLabel.Padding = new Padding(0, 5, 0, 0);
            ClassifierNameLabel.Size = new Size(155, 25);
            ClassifierNameLabel.TabIndex = 17;
            ClassifierNameLabel.Text = @"[Signature Name]";
            ClassifierNameLabel.MouseClick += SignatureClicked_Event;
            //
            // ClassifierTraceImageContainer
            //
            ClassifierTraceImageContainer.Dock = DockStyle.Fill;
            ClassifierTraceImageContainer.InitialImage = null;
            ClassifierTraceImageContainer.Location = new Point(1, 51);
            ClassifierTraceImageContainer.Name = "ClassifierTraceImageContainer";
            ClassifierTraceImageContainer.Size = new Size(213, 117);
            ClassifierTraceImageContainer.SizeMode = PictureBoxSizeMode.CenterImage;
            ClassifierTraceImageContainer.TabIndex = 1;
            ClassifierTraceImageContainer.TabStop = false;
            ClassifierTraceImageContainer.Click += OnClick;
            ClassifierTraceImageContainer.MouseEnter += OnMouseEnter;
            ClassifierTraceImageContainer.MouseLeave += OnMouseLeave;
            //
            // ContextMenuStrip
            //
            SignatureContextMenu.Items.AddRange(new ToolStripItem[] {
            ToggleEditToolStripMenuItem});
            SignatureContextMenu.Name = "ContextMenuStrip";
            SignatureContextMenu.Size = new Size(104, 26);
            //
            // ToggleEditToolStripMenuItem
            //
            ToggleEditToolStripMenuItem.Name = "ToggleEditToolStripMenuItem";
            ToggleEditToolStripMenuItem.Size = new Size(103, 22);
            ToggleEditToolStripMenuItem.Text = @"Edit";
            ToggleEditToolStripMenuItem.Click += EditButton_Event;
            //
            // ClassifierSignatureBlock
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(30, 30, 30);
            Controls.Add(ClassifierTraceImageContainer);
            Controls.Add(ClassifierInfoContainer);
            DoubleBuffered = true;
            Name = "ClassifierSignatureBlock";
            Padding = new Padding(1);
            Size = new Size(215, 169);
            ClassifierInfoContainer.ResumeLayout(false);
            ClassifierInfoContainer.PerformLayout();
            ((ISupportInitialize)(ConfidenceTrackBar)).EndInit();
            ((ISupportInitialize)(ClassifierTraceImageContainer)).EndInit();
            SignatureContextMenu.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Private Member Methods

        #region Properties

        // Sets the classifier image type to be shown for the box.
        public int ClassifierImageIndex
        {
            // Indexes ClassifierTypeImageGallery, whose six images are keyed 0 to 5 in
            // InitializeComponent.
            set { ClassifierTypeImage.ImageIndex = value; }
        }

        public bool IsClassifierInBand
        {
            private get { return mIsClassifierInBand; }
            set
            {
                mIsClassifierInBand = value;
                // Only the control state is refreshed here; the trace image keeps its old look
                // until SetClassifierBitmap is called again.
                RefillClassifierBlockFields();
            }
        }

        // Set to true to be able to delete the signature.
        // -----------------------------------------------
        public bool IsDeletable
        {
            set
            {
                // Passing true only enables the button and passing false only hides it, so the two
                // calls do not undo each other.
                if (value == true)
                    // This is only for classifiers that allow for deletion, everything else is hidden.
                    DeleteButton.Enabled = true;
                else
                    // This is for signatures that are not active in this session.
                    DeleteButton.Visible = false;
            }
        }

        // Makes true so the text for the name can be editted.
        // ---------------------------------------------------
        public bool IsEditable
        {
            get { return mIsEditable; }
            set
            {
                mIsEditable = value;
                RefillClassifierBlockFields();
            }
        }

        // Makes the classifier signature box active for processing.
        // ---------------------------------------------------------
        public bool IsEnabled
        {
            private get { return mIsEnabled; }
            set
            {
                mIsEnabled = value;
                RefillClassifierBlockFields();
            }
        }

        // Key of the seen classifier
        public int ItsClassifierKey
        {
            get { return _classifierDictKey; }
            private set { _classifierDictKey = value; }
        }

        public string ItsClassifierName
        {
            get { return _itsClassifierName; }
            set
            {
                Name = value;
                _itsClassifierName = value;
            }
        }

        public PointF[] ItsClassifierTrace
        {
            get { return _traceData; }
            set { _traceData = value; }
        }

        public int ItsConfidence
        {
            get { return _confidence; }
            // Does not touch the label; call BindThreshold afterwards to show the new value.
            set { _confidence = value; }
        }

        protected int ItsDatabaseId
        {
            get { return _classifierDatabaseID; }
        }

        public bool ItsSelectedFlag { get; set; }

        public int ItsSignatureHeight
        {
            get { return _signatureHeight; }
            set { _signatureHeight = value; }
        }

        /// <summary>
        /// Used as the bitmap size in SetClassifierBitmap, so the rendered trace matches the
        /// picture box at the time of the call.
        /// </summary>
        public Size ItsSignatureImageSize
        {
            get { return ClassifierTraceImageContainer.Size; }
        }

        public int[] ItsSignatureRssiLine
        {
            get { return _signatureRssiLine; }
            set { _signatureRssiLine = value; }
        }

        #endregion Properties

        #region Public Member Methods

        public void BindThreshold()
        {
            RefreshConfidenceText();
        }

        /// <summary>
        /// Changing Checked in code does not raise the Click event, so
        /// ClassifierEnableBoxStateChangedEvent is not raised here.
        /// </summary>
        public void ResetSyncCheckBox()
        {
            SyncSenderCheckBox.Checked = false;
        }

        /// <summary>
        /// The trace is stored even when it is too short to draw, because DrawLines needs at least
        /// two points. The line alpha is 255 in band and 150 out of band; its colour is the scheme
        /// label colour when enabled, else the border colour. After drawing, Rotate180FlipX flips
        /// the bitmap vertically, so larger y values end up nearer the top. Out of band, a faint
        /// white wash and an "OUT OF BOUNDS" caption are drawn after the flip.
        /// </summary>
        public void SetClassifierBitmap(PointF[] classifierTrace)
        {
            ItsClassifierTrace = classifierTrace;

            if (classifierTrace.Length < 2)
                return;

            var lineColor = IsClassifierInBand == true ? 255 : 150;
            Color labelForeColor = (IsEnabled == true)
                ? ColorSchemes.Instance.ItsDisplayScheme.LabelForeColor
                : ColorSchemes.Instance.ItsDisplayScheme.GraphBorderColor;
            var pen = new Pen(Color.FromArgb(lineColor, labelForeColor));

            var bmp = new Bitmap(ItsSignatureImageSize.Width,
                ItsSignatureImageSize.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.DrawLines(pen, classifierTrace);

                bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

                if (IsClassifierInBand == false)
                {
                    g.FillRectangle(new SolidBrush(Color.FromArgb(30, Color.White)), g.ClipBounds);
                    g.DrawString("OUT OF BOUNDS", new Font(Font.SystemFontName, 12), new SolidBrush(Color.Red),
                        new Point(60, 40));
                }
                ClassifierTraceImageContainer.Image = bmp;
            }
        }

        /// <summary>
        /// The label colour is used only when the block is both enabled and in band; any other case
        /// falls back to the border colour.
        /// </summary>
        public void SetLabelColor()
        {
            Color labelForeColor = ColorSchemes.Instance.ItsDisplayScheme.GraphBorderColor;
            if (IsEnabled && IsClassifierInBand)
                labelForeColor = ColorSchemes.Instance.ItsDisplayScheme.LabelForeColor;
            ClassifierNameLabel.ForeColor = labelForeColor;
            ConfidenceNumberLabel.ForeColor = labelForeColor;
        }

        #endregion Public Member Methods

        #region Private Member Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draw a border around the entire user control so the border is always visible
            //  so the user knows where this control begins/ends
            var p = new Pen(ColorSchemes.Instance.ItsDisplayScheme.GraphBorderColor);
            try
            {
                // Subtracting the pen width keeps the right and bottom edges inside the control;
                // with a 1-pixel pen the rectangle spans 0 to Width-1.
                e.Graphics.DrawRectangle(p, 0, 0, Width - p.Width, Height - p.Width);
            }
            finally
            {
                // Because Pens are a graphics object, we need to dispose of it afterwards.
                p.Dispose();
            }
        }

        #region Event Handlers

        /// <summary>
        /// The track bar, confidence label and sync checkbox start hidden and disabled here, after
        /// the designer layout. The same overloaded method name is wired to two events:
        /// ValueChanged binds to the EventArgs overload (drag) and MouseUp to the MouseEventArgs
        /// overload (commit).
        /// </summary>
        private void SetupInternalEvents()
        {
            ConfidenceTrackBar.Enabled = false;
            ConfidenceTrackBar.Visible = false;
            ConfidenceNumberLabel.Visible = false;
            SyncSenderCheckBox.Enabled = false;
            SyncSenderCheckBox.Visible = false;
            ClassifierTypeImage.ImageList = ClassifierTypeImageGallery;
            ClassifierInfoContainer.MouseEnter += IgnoreMouseEnterWhileEditing;
            ClassifierTraceImageContainer.BackColor = Color.Black;
            ConfidenceTrackBar.ValueChanged += ConfidenceChanged_Event;
            ConfidenceTrackBar.MouseUp += ConfidenceChanged_Event;
            ItsSelectedFlag = false;
        }

        /// <summary>
        /// Raised on mouse release as the committed threshold, and unlike the drag event it
        /// includes the database id.
        /// </summary>
        private void ConfidenceChanged_Event(object sender, MouseEventArgs e)
        {
            RegisteredEventHandler<ClassifierSignatureChangedEventArgs> @event = UpdateThresholdEvent;
            @event.Raise(this,
                new ClassifierSignatureChangedEventArgs
                {
                    ItsConfidenceThreshold = ConfidenceTrackBar.Value,
                    ItsClassifierKey = ItsClassifierKey,
                    ItsDatabaseId = ItsDatabaseId
                });
        }

        private void ConfidenceChanged_Event(object sender, EventArgs e)
        {
            RegisteredEventHandler<ClassifierSignatureChangedEventArgs> @event = DragThresholdEvent;
            @event.Raise(this,
                new ClassifierSignatureChangedEventArgs
                {
                    ItsConfidenceThreshold = ConfidenceTrackBar.Value,
                    ItsClassifierKey = ItsClassifierKey
                });
        }

        private void DeleteButton_Event(object sender, EventArgs e)
        {
            ClassifierDeletedEvent.Raise(this, EventArgs.Empty);
        }

        // Edit signature name.
        // --------------------
        private void EditButton_Event(object sender, EventArgs e)
        {
            // The name changes only on OK; Cancel or closing the dialog leaves the name and label
            // untouched and raises nothing.
            using (var nameDialog = new ClassifierSignatureEditForm(ItsClassifierName))
            {
                DialogResult result = nameDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    ItsClassifierName = nameDialog.ItsNewClassifierName;
                    ClassifierNameLabel.Text = ItsClassifierName;
                    RegisteredEventHandler<ClassifierSignatureChangedEventArgs> @event = EditClassifierEvent;
                    @event.Raise(this, new ClassifierSignatureChangedEventArgs
                    {
                        ItsNewClassifierName = ItsClassifierName,
                        ItsClassifierKey = ItsClassifierKey
                    });
                }
            }
        }

        private void EditStatusMenuItem_Event()
        {
            RegisteredEventHandler<ClassifierSignatureChangedEventArgs> @event = ClassifierBlockSelectedStateChangedEvent;
            @event.Raise(this,
                new ClassifierSignatureChangedEventArgs
                {
                    ItsSignatureRssiLine = ItsSignatureRssiLine,
                    ItsSignatureHeight = ItsSignatureHeight,
                    ItsClassifierKey = ItsClassifierKey,
                    ItsSelectedFlag = ItsSelectedFlag,
                    ItsControlKeyFlag = ModifierKeys == Keys.Alt
                });
        }

        private void SignatureClicked_Event(object sender, MouseEventArgs e)
        {
            // Right click opens the Edit menu at the pointer; left click raises the selection
            // event; other buttons do nothing.
            switch (e.Button)
            {
                case MouseButtons.Right:
                    SignatureContextMenu.Show((PointToScreen(e.Location)));
                    break;
                case MouseButtons.Left:
                    EditStatusMenuItem_Event();
                    break;
                default:
                    break;
            }
        }

        // To kill the when the mouse passes over the parent form with the context menu 
        //   that was opened by right-clicking a sig after you begin editing and want 
        //   to view/edit other classifiers which auto-kills the edit box:
        private void IgnoreMouseEnterWhileEditing(object sender, EventArgs e)
        {
            // Moves focus off the block to its parent whenever the owning form has focus.
            if (ParentForm.ContainsFocus)
                Parent.Focus();
        }

        private void RefillClassifierBlockFields()
        {
            // Edit is offered only when all three flags are true. The chained assignment makes the
            // track bar enabled state and the sync checkbox checked state always equal, both true
            // only when in band and enabled.
            ToggleEditToolStripMenuItem.Visible = IsClassifierInBand && IsEnabled && IsEditable;
            ConfidenceTrackBar.Enabled = SyncSenderCheckBox.Checked = IsClassifierInBand && IsEnabled;
            if (ConfidenceTrackBar.Enabled)
            {
                RefreshConfidenceText();
            }
            else
            {
                // When the track bar is disabled the stored confidence is hidden and "n/a" is
                // shown instead.
                ConfidenceNumberLabel.Text = "n/a";
            }
            SetLabelColor();
        }

        private void RefreshConfidenceText()
        {
            ConfidenceNumberLabel.Text = ItsConfidence + "%";
        }
        
        /// <summary>
        /// Bound to Click, so only a user click raises this; the checked state sent is the one
        /// after the click.
        /// </summary>
        private void SyncSenderCheckBox_Event(object sender, EventArgs e)
        {
            RegisteredEventHandler<ClassifierSignatureChangedEventArgs> @event = ClassifierEnableBoxStateChangedEvent;
            @event.Raise(this,
                new ClassifierSignatureChangedEventArgs
                {
                    ItsEnableFlag = SyncSenderCheckBox.Checked,
                    ItsClassifierKey = ItsClassifierKey
                });
        }

        private void OnClick(object sender, EventArgs e)
        {
            EditStatusMenuItem_Event();
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            // The hand cursor is shown only while the owning form has focus; OnMouseLeave always
            // restores the default.
            if (ParentForm.ContainsFocus)
            {
                Parent.Focus();
                Cursor = Cursors.Hand;
            }
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        #endregion Event Handlers

        #endregion Private Member Methods
    }
}
