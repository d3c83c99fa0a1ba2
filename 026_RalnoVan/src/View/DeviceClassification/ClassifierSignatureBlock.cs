/*
 * Shows one ClassifierSignature as a tile with its name, a category icon and a graph of its
 * amplitude line rendered into a bitmap. Clicking the tile flips the signature's IsSelected flag
 * and raises ClassifierSelectedStateChangedEvent. The context menu's Rename opens an edit dialog
 * and then raises EditClassifierEvent, and the delete button raises ClassifierDeletedEvent. Two
 * flags, in-band and user-enabled, decide together whether the labels and graph are drawn in the
 * bright color. Setting either flag recolors the labels and redraws the graph.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalnoVan.Controller.DeviceClassification;
using RalnoVan.View;
using RalnoVan.Diagnostics;
using System.Windows;

namespace RalnoVan.View.DeviceClassification
{
    public sealed class ClassifierSignatureBlock : UserControl
    {
        private ClassifierSignature _myClassifierSignature;
        private IContainer components;
        /// <summary>
        /// Index 0 is a prompt, and indices 1–3 stand for thresholds 50, 75 and 90. The combo
        /// handler and _setConfidenceStateIndex both depend on this order.
        /// </summary>
        private readonly List<String> _choiceList = new List<string>() { "Select Auto-detect confidence threshold", "Low", "Medium", "High" };
        /// <summary>
        /// Both flags start true. The display shows the enabled look only while both are true.
        /// </summary>
        private bool _classifierIsInBand = true;
        private bool _isUserEnabled = true;
        
        #region EventHandler Declarations
        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> ClassifierSelectedStateChangedEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();
        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> EditClassifierEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();
        public RegisteredEventHandler<EventArgs> ClassifierDeletedEvent = new RegisteredEventHandler<EventArgs>();
        #endregion

        /// <summary>
        /// InitializeComponent must run first, because every control used below is created there.
        /// The constructor hides and disables the confidence combo and its label.
        /// </summary>
        public ClassifierSignatureBlock(ClassifierSignature myClassifierSignature)
        {
            InitializeComponent();
            
            MyClassifierSignature = myClassifierSignature;
            
            _classifierName.Text = MyClassifierSignature.MyName;
            _confidenceCombo.Enabled = false;
            _confidenceCombo.Visible = false;
            _label3.Visible = false;
            // The designer creates the delete button disabled. Built-in signatures hide it, and
            // user-defined ones enable it.
            if (!myClassifierSignature.IsUserDefined)
            {
                deleteClassifierButton.Visible = false;
            }
            else
            {
                deleteClassifierButton.Enabled = true;
            }
            
            _categoryImageIconList.ImageList = _imageList;
            // The category enum value is used directly as an image index. Its order must therefore
            // match the five images keyed 0–4 in InitializeComponent.
            _categoryImageIconList.ImageIndex = (int)MyClassifierSignature.MySignatureCategory;

            _signatureBlockPanel.MouseEnter += new EventHandler(_signatureBlockPanel_MouseEnter);
            // This draws the graph at the picture box's current designer size.
            _signatureGraphPictureBox.Image = GetSignatureGraphImage();
            _signatureGraphPictureBox.BackColor = Color.Black;
        }

        #region Properties
        /// <summary>
        /// The setter also writes through to the signature's IsInBounds. Labels use the bright
        /// color only if the block is also enabled, and the Rename menu item is shown only while in
        /// band.
        /// </summary>
        public bool ClassifierIsInBand
        {
            set
            {
                MyClassifierSignature.IsInBounds = (_classifierIsInBand = value);

                if(value)
                    _enabledCheckbox_SetChecked(IsEnabled);
                else
                    _enabledCheckbox_SetChecked(false);

                _rename.Visible = value;
            }
            get { return _classifierIsInBand; }
        }

        
        /// <summary>
        /// This mirrors ClassifierIsInBand: the bright look needs this flag and in-band to both be
        /// true. The setter changes only this control, not the signature's own IsEnabled.
        /// </summary>
        public bool IsEnabled
        {
            set
            {
                _isUserEnabled = value;
                if(value)
                    _enabledCheckbox_SetChecked(ClassifierIsInBand);
                else
                    _enabledCheckbox_SetChecked(false);
            }
            get { return _isUserEnabled; }
        }

        public ClassifierSignature MyClassifierSignature
        {
            get { return _myClassifierSignature; }
            private set { _myClassifierSignature = value; }
        }

        #endregion

        #region Custom Methods
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Pen borderPen = new Pen(ColorSchemes.Instance.MyDisplayScheme.GraphBorderColor);
            try
            {
                // Subtracting the pen width keeps the right and bottom edges of the border inside
                // the control.
                e.Graphics.DrawRectangle(borderPen, 0, 0, Width - borderPen.Width, Height - borderPen.Width);
            }
            finally
            {
                if(borderPen != null)
                    borderPen.Dispose();
            }
        }

        /// <summary>
        /// The handler is detached while DataSource and SelectedIndex change, so setting them does
        /// not run _confidenceCombo_SelectedIndexChanged and raise EditClassifierEvent. It is
        /// reattached at the end. An out-of-band signature, or any sensitivity other than 50, 75 or
        /// 90, selects the prompt at index 0.
        /// </summary>
        private void _setConfidenceStateIndex(int sensitivity, bool classifierIsInBand)
        {
            _confidenceCombo.SelectedIndexChanged -= new EventHandler(_confidenceCombo_SelectedIndexChanged);
            if (_choiceList.Count == 0) return;
            
            _confidenceCombo.DataSource = new BindingSource(_choiceList, null);

            int newStateIndex = 0;

            if (classifierIsInBand)
            {
                switch (sensitivity)
                {
                    case 50:
                        newStateIndex = 1;
                        break;

                    case 75:
                        newStateIndex = 2;
                        break;

                    case 90:
                        newStateIndex = 3;
                        break;

                    default:
                        break;
                }
            }
            
            _confidenceCombo.SelectedIndex = newStateIndex;
            _confidenceCombo.SelectedIndexChanged += new EventHandler(_confidenceCombo_SelectedIndexChanged);
        }

        private void _deleteClassifierButton_Click(object sender, EventArgs e)
        {
            // A selected signature is deselected first, so listeners see the selection change
            // before the deletion.
            if (MyClassifierSignature.IsSelected)
            {
                MyClassifierSignature.IsSelected = false;
                ClassifierSelectedStateChangedEvent.Raise(this, new ClassifierSignatureChangedEventArgs(MyClassifierSignature));
            }

            ClassifierDeletedEvent.Raise(this, new EventArgs());
        }

        private void _editClassifierButton_Click(object sender, EventArgs e)
        {
            var editForm = new ClassifierSignatureEditForm(MyClassifierSignature.MyName);
            try
            {
                if (editForm.ShowDialog() == DialogResult.OK)
                {
                    MyClassifierSignature.MyName = editForm.MyNewClassifierName;
                    _classifierName.Text = MyClassifierSignature.MyName;
                }
            }
            finally
            {
                if(editForm != null)
                    editForm.Dispose();
            }


            // This event is raised whether or not the dialog returned OK.
            EditClassifierEvent.Raise(this, new ClassifierSignatureChangedEventArgs(MyClassifierSignature));
        }

        /// <summary>
        /// Each sample is spaced 4×MyFreqRes pixels apart and centered on MyWidth. Example: box
        /// width 213, MyWidth 20 and MyFreqRes 1 give a spacing of 4 and an offset of 106.5-40 =
        /// 66.5, so sample 0 sits at x 67.5. The y coordinate is the amplitude times 0.8. DrawLines
        /// needs at least two points.
        /// </summary>
        private Bitmap GetSignatureGraphImage()
        {
            PointF[] myPoints = new PointF[MyClassifierSignature.MySignatureAmplitudeLine.Length];
            float xScale = 4.0f * MyClassifierSignature.MyFreqRes;
            float bufferForCenteringGraph = _signatureGraphPictureBox.Width / 2.0f - MyClassifierSignature.MyWidth * xScale / 2.0f;
            for (int i = 0; i < MyClassifierSignature.MySignatureAmplitudeLine.Length; i++)
            {
                float xScaledValue = (bufferForCenteringGraph + (i * xScale)) + 1;
                float yScaledValue = MyClassifierSignature.MySignatureAmplitudeLine[i] * 0.8f;
                myPoints[i] = new PointF(xScaledValue, yScaledValue);
            }

            // The alpha is 150 when out of band and 255 otherwise. The color is the label color
            // when enabled and the border color when not.
            var pointsPen = new Pen(Color.FromArgb(ClassifierIsInBand ? 255 : 150, IsEnabled ? ColorSchemes.Instance.MyDisplayScheme.LabelForeColor : ColorSchemes.Instance.MyDisplayScheme.GraphBorderColor), 1);
            var graphImage = new Bitmap(_signatureGraphPictureBox.Width, _signatureGraphPictureBox.Height);
            using (var g = Graphics.FromImage(graphImage))
            {
                g.DrawLines(pointsPen, myPoints);
                // Rotate180FlipX is a vertical mirror. Since image y grows downward, this makes
                // larger amplitudes appear higher.
                graphImage.RotateFlip(RotateFlipType.Rotate180FlipX);

                if (!ClassifierIsInBand)
                {
                    g.FillRectangle(new SolidBrush(Color.FromArgb(30, Color.White)), g.ClipBounds);
                    g.DrawString("Not in band!", new Font(Font.SystemFontName, 12.0f), new SolidBrush(Color.Red), new System.Drawing.Point(60, 40));
                }
            }

            return graphImage;
        }
        #endregion

        #region UI Event Handlers
        private void _signatureGraphPictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            // The panel, the labels and the category icon all route their MouseClick here.
            // Right-click opens the Rename menu, and left-click toggles selection.
            if (e.Button == MouseButtons.Right)
            {
                _contextMenu.Show(PointToScreen(e.Location));
            }
            else if (e.Button == MouseButtons.Left)
            {
                MyClassifierSignature.IsSelected = !MyClassifierSignature.IsSelected;
                ClassifierSelectedStateChangedEvent.Raise(this, new ClassifierSignatureChangedEventArgs(MyClassifierSignature));
            }
        }

        private void _signatureBlockPanel_MouseEnter(object sender, EventArgs e)
        {
            // Focus moves to the parent only while the owning form already holds focus.
            if (ParentForm.ContainsFocus)
            {
                Parent.Focus();
            }
        }

        /// <summary>
        /// The argument only picks the label colors. The graph is redrawn from the current
        /// IsEnabled and ClassifierIsInBand, because its pen depends on them.
        /// </summary>
        private void _enabledCheckbox_SetChecked(bool isEnabled)
        {
            if (isEnabled)
            {
                _classifierName.ForeColor = ColorSchemes.Instance.MyDisplayScheme.LabelForeColor;
                _label3.ForeColor = ColorSchemes.Instance.MyDisplayScheme.LabelForeColor;
            }
            else
            {
                _classifierName.ForeColor = ColorSchemes.Instance.MyDisplayScheme.GraphBorderColor;
                _label3.ForeColor = ColorSchemes.Instance.MyDisplayScheme.GraphBorderColor;
            }

            _signatureGraphPictureBox.Image = GetSignatureGraphImage();
        }

        /// <summary>
        /// This is wired to the picture box's Click event and toggles selection the same way a
        /// left-click on the header does.
        /// </summary>
        private void _toggleEnabledState(object sender, EventArgs e)
        {
            MyClassifierSignature.IsSelected = !MyClassifierSignature.IsSelected;
            ClassifierSelectedStateChangedEvent.Raise(this, new ClassifierSignatureChangedEventArgs(MyClassifierSignature));
        }

        private void _changeCursorToHand(object sender, EventArgs e)
        {
            if(ParentForm.ContainsFocus)
            {
                Parent.Focus();

                this.Cursor = Cursors.Hand;
            }
        }

        private void _changeCursorBackToDefault(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Index 0 disables both this block and the signature. Indices 1–3 enable both and set the
        /// threshold to 50, 75 or 90. Every change raises EditClassifierEvent.
        /// </summary>
        private void _confidenceCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            var comboIndex = ((ComboBox)sender).SelectedIndex;

            switch (comboIndex)
            {
                case 0:
                    IsEnabled = false;
                    MyClassifierSignature.IsEnabled = false;

                    break;

                case 1:
                    IsEnabled = true;
                    MyClassifierSignature.IsEnabled = true;
                    MyClassifierSignature.MyConfidenceThreshold = 50;
                    break;

                case 2:
                    IsEnabled = true;
                    MyClassifierSignature.IsEnabled = true;
                    MyClassifierSignature.MyConfidenceThreshold = 75;
                    break;

                case 3:
                    IsEnabled = true;
                    MyClassifierSignature.IsEnabled = true;
                    MyClassifierSignature.MyConfidenceThreshold = 90;
                    break;

                default:
                    IsEnabled = true;
                    MyClassifierSignature.IsEnabled = true;
                    break;
            }
            EditClassifierEvent.Raise(this, new ClassifierSignatureChangedEventArgs(MyClassifierSignature));

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The components container owns the image list and the context menu, so disposing it
            // releases both.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The picture box docks to Fill and the header panel docks to Top above it. All click,
        /// mouse-enter/leave and menu handlers are wired here, so the constructor must call this
        /// before touching any control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClassifierSignatureBlock));
            this._signatureBlockPanel = new System.Windows.Forms.Panel();
            _label3 = new System.Windows.Forms.Label();
            this._confidenceCombo = new System.Windows.Forms.ComboBox();
            this.deleteClassifierButton = new System.Windows.Forms.Button();
            this._categoryImageIconList = new System.Windows.Forms.Label();
            this._classifierName = new System.Windows.Forms.Label();
            this._signatureGraphPictureBox = new System.Windows.Forms.PictureBox();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._rename = new System.Windows.Forms.ToolStripMenuItem();
            this._signatureBlockPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._signatureGraphPictureBox)).BeginInit();
            this._contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // _signatureBlockPanel
            // 
            this._signatureBlockPanel.Controls.Add(_label3);
            this._signatureBlockPanel.Controls.Add(this._confidenceCombo);
            this._signatureBlockPanel.Controls.Add(this.deleteClassifierButton);
            this._signatureBlockPanel.Controls.Add(this._categoryImageIconList);
            this._signatureBlockPanel.Controls.Add(this._classifierName);
            this._signatureBlockPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._signatureBlockPanel.Location = new System.Drawing.Point(1, 1);
            this._signatureBlockPanel.Name = "_signatureBlockPanel";
            this._signatureBlockPanel.Size = new System.Drawing.Size(213, 50);
            this._signatureBlockPanel.TabIndex = 0;
            this._signatureBlockPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this._signatureGraphPictureBox_MouseClick);
            // 
            // _label3
            // 
            this._label3.AutoSize = true;
            this._label3.ForeColor = System.Drawing.Color.Lime;
            this._label3.Location = new System.Drawing.Point(83, 30);
            this._label3.Name = "_label3";
            this._label3.Size = new System.Drawing.Size(57, 13);
            this._label3.TabIndex = 20;
            this._label3.Text = "Confidence";
            this._label3.MouseClick += new System.Windows.Forms.MouseEventHandler(this._signatureGraphPictureBox_MouseClick);
            // 
            // _confidenceCombo
            // 
            this._confidenceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._confidenceCombo.FormattingEnabled = true;
            this._confidenceCombo.Location = new System.Drawing.Point(144, 26);
            this._confidenceCombo.Name = "_confidenceCombo";
            this._confidenceCombo.Size = new System.Drawing.Size(64, 21);
            this._confidenceCombo.TabIndex = 2;
            // 
            // deleteClassifierButton
            // 
            this.deleteClassifierButton.AutoSize = true;
            this.deleteClassifierButton.BackColor = System.Drawing.Color.Transparent;
            this.deleteClassifierButton.BackgroundImage = global::RalnoVan.Properties.Resources.trashBlock;
            this.deleteClassifierButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.deleteClassifierButton.Enabled = false;
            this.deleteClassifierButton.FlatAppearance.BorderSize = 0;
            this.deleteClassifierButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(224, 224, 224);
            this.deleteClassifierButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.deleteClassifierButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteClassifierButton.Location = new System.Drawing.Point(188, 2);
            this.deleteClassifierButton.Margin = new System.Windows.Forms.Padding(0);
            this.deleteClassifierButton.Name = "deleteClassifierButton";
            this.deleteClassifierButton.Size = new System.Drawing.Size(24, 24);
            this.deleteClassifierButton.TabIndex = 15;
            this.deleteClassifierButton.UseVisualStyleBackColor = false;
            this.deleteClassifierButton.Click += new System.EventHandler(this._deleteClassifierButton_Click);
            // 
            // _categoryImageIconList
            // 
            this._categoryImageIconList.BackColor = System.Drawing.Color.White;
            this._categoryImageIconList.Location = new System.Drawing.Point(4, 4);
            this._categoryImageIconList.Name = "_categoryImageIconList";
            this._categoryImageIconList.Size = new System.Drawing.Size(24, 24);
            this._categoryImageIconList.TabIndex = 2;
            this._categoryImageIconList.MouseClick += new System.Windows.Forms.MouseEventHandler(this._signatureGraphPictureBox_MouseClick);
            // 
            // _classifierName
            // 
            this._classifierName.AutoEllipsis = true;
            this._classifierName.BackColor = System.Drawing.Color.Transparent;
            this._classifierName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._classifierName.ForeColor = System.Drawing.Color.Lime;
            this._classifierName.Location = new System.Drawing.Point(32, 1);
            this._classifierName.Name = "_classifierName";
            this._classifierName.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._classifierName.Size = new System.Drawing.Size(155, 25);
            this._classifierName.TabIndex = 17;
            this._classifierName.Text = "RC Device";
            this._classifierName.MouseClick += new System.Windows.Forms.MouseEventHandler(this._signatureGraphPictureBox_MouseClick);
            // 
            // _signatureGraphPictureBox
            // 
            this._signatureGraphPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._signatureGraphPictureBox.Image = global::RalnoVan.Properties.Resources.VideoTransmitterIcon;
            this._signatureGraphPictureBox.Location = new System.Drawing.Point(1, 51);
            this._signatureGraphPictureBox.Name = "_signatureGraphPictureBox";
            this._signatureGraphPictureBox.Size = new System.Drawing.Size(213, 117);
            this._signatureGraphPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._signatureGraphPictureBox.TabIndex = 1;
            this._signatureGraphPictureBox.TabStop = false;
            this._signatureGraphPictureBox.MouseLeave += new System.EventHandler(this._changeCursorBackToDefault);
            this._signatureGraphPictureBox.Click += new EventHandler(this._toggleEnabledState);
            this._signatureGraphPictureBox.MouseEnter += new System.EventHandler(this._changeCursorToHand);
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList.Images.SetKeyName(0, "leftHand.png");
            this._imageList.Images.SetKeyName(1, "rightHand.png");
            this._imageList.Images.SetKeyName(2, "rcHand.png");
            this._imageList.Images.SetKeyName(3, "rightArm.png");
            this._imageList.Images.SetKeyName(4, "headphone.png");
            // 
            // _contextMenu
            // 
            this._contextMenu.Items.AddRange(new ToolStripItem[] {
            this._rename});
            this._contextMenu.Name = "_contextMenu";
            this._contextMenu.Size = new System.Drawing.Size(95, 26);
            // 
            // _rename
            // 
            this._rename.Name = "_rename";
            this._rename.Size = new System.Drawing.Size(94, 22);
            this._rename.Text = "Rename";
            this._rename.Click += new EventHandler(this._editClassifierButton_Click);
            // 
            // ClassifierSignatureBlock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.Controls.Add(this._signatureGraphPictureBox);
            this.Controls.Add(this._signatureBlockPanel);
            this.DoubleBuffered = true;
            this.Name = "ClassifierSignatureBlock";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(215, 169);
            this._signatureBlockPanel.ResumeLayout(false);
            this._signatureBlockPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._signatureGraphPictureBox)).EndInit();
            this._contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Windows Form Designer generated code

        /// <summary>
        /// These controls are all created and laid out in InitializeComponent.
        /// </summary>
        private Panel _signatureBlockPanel;
        private ComboBox _confidenceCombo;
        private PictureBox _signatureGraphPictureBox;
        private ImageList _imageList;
        private Label _label3;
        private Label _categoryImageIconList;
        private ContextMenuStrip _contextMenu;
        private ToolStripMenuItem _rename;
        private Label _classifierName;
        private Button deleteClassifierButton;


        
        #endregion
    }
}
