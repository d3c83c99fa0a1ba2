using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Event;
using RalnoVan.InterfererIdentifier;
using RalnoVan.Resources;
using Ninject;

namespace RalnoVan.View
{
    public partial class InterfererIdentifierBlock : UserControl
    {
        #region (delegate) SimpleInvokehandler
        private delegate void SimpleInvokehandler();
        #endregion

        /// <summary>
        /// (field) contains the name of the InterfererIdentifierBlock
        /// </summary>
        private string itsInterfererIdentifierName;

        /// <summary>
        /// (field) indicates whether this Identifier can be edited or not
        /// </summary>
        private bool isEditable;

        /// <summary>
        /// (field) indicates the index of the categories the IdentifierBlock will be in.
        /// </summary>
        private int identifierCategoryIndex;

        /// <summary>
        /// (field) the unique identifier used by the database
        /// </summary>
        private readonly int identifierDatabaseId;

        private StyleProvider styleProvider;

        /// <summary>
        /// (field) the height of the identifier - used for 2.4GHz intermodulation devices
        /// </summary>
        private int interfererIdentifierHeight;

        /// <summary>
        /// (field) the unique identifier used in the internal dictionaries (differs from the database)
        /// </summary>
        private int interfererIdentifierKey;

        /// <summary>
        /// (field) the rssi line of the 2.4ghz intermod device
        /// </summary>
        private int[] interfererIdentifierRssiLine;

        /// <summary>
        /// (field) a point array that represents the trace of the model
        /// </summary>
        private PointF[] interfererIdentifierTrace;

        /// <summary>
        /// (field) indicates whether this block is selected
        /// </summary>
        private bool itsSelectedFlag;

        /// <summary>
        /// Event for editing an interferer identifier
        /// </summary>
        public RegisteredEventHandler<InterfererIdentifierChangedEventArgs> EditInterfererIdentifierEvent =
            new RegisteredEventHandler<InterfererIdentifierChangedEventArgs>();

        /// <summary>
        /// Event for when an interferer identifier block is toggled
        /// </summary>
        public RegisteredEventHandler<InterfererIdentifierChangedEventArgs> InterfererIdentifierBlockSelectedStateChangedEvent =
            new RegisteredEventHandler<InterfererIdentifierChangedEventArgs>();

        /// <summary>
        /// Event for deleting an interferer identifier
        /// </summary>
        public RegisteredEventHandler<EventArgs> InterfererIdentifierDeletedEvent =
            new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// Event for exporting an interferer identifier
        /// </summary>
        public RegisteredEventHandler<EventArgs> InterfererIdentifierExportEvent =
            new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// (field) indicates whether this block is underlined (in log atten spectral graphing) or not (wideband)
        /// </summary>
        private bool interfererIdentifierInBandFlag = true;

        #region (constructor) InterfererIdentifierBlock

        /// <summary>
        /// Creates a new instance of the InterfererIdentifierBlock class for the view portion of the model-view-controller paradigm of interferer identification.
        /// This takes a couple of unique identifiers: one from the internal dictionaries and one from the database. This allows for easier viewing of the model in the view.
        /// </summary>
        /// <param name="identifierDictKey">the unique identifier from the internal dictionaries</param>
        /// <param name="identifierDbKey">the unique identifier from the database</param>
        /// <param name="identifierName">the name of the object being used in this control</param>
        public InterfererIdentifierBlock(int identifierDictKey, int identifierDbKey, string identifierName)
        {
            InitializeComponent();
            ItsInterfererIdentifierKey = identifierDictKey;
            identifierDatabaseId = identifierDbKey;
            // The name is set on the label, on the backing field and on the control's Name
            // property. Only the label text goes through the tooltip, which InitializeBlock reads
            // next, so this line must run before InitializeBlock.
            ItsInterfererIdentifierName = itsInterfererNameLabel.Text = identifierName;
            // InitializeBlock resolves styleProvider. Any colour or bitmap call made before it
            // runs would dereference a null provider, so no theme work may move ahead of this
            // line.
            InitializeBlock();
        }

        #endregion

        public void ResetColorScheme()
        {
            ResetBackColor();
            ResetOtherColorSchemeComponents();
            // The bitmap is rebuilt from the stored trace because its colours come from the
            // scheme. The stored trace must be non-null by this point, or the Length check throws.
            SetInterfererIdentifierBitmap(ItsInterfererIdentifierTrace);
        }

        private void ResetBackColor()
        {
            BackColor = styleProvider.ItsDisplayColorScheme.ItsBackColor;
            itsInterfererIdImage.BackColor = styleProvider.ItsDisplayColorScheme.ItsGraphBackColor;
            SetLabelColor();
        }

        private void ResetOtherColorSchemeComponents()
        {
            // The images must be added in the order audio, hid, video, wifi, other, bluetooth.
            // That order matches the designer's key names for indices 0 to 5, and the category
            // index is used directly as ImageIndex.
            itsInterfererIdImageList.Images.Clear();
            itsInterfererIdImageList.Images.Add(styleProvider.ItsDispalyImageScheme.ItsAudioCategoryImage);
            itsInterfererIdImageList.Images.Add(styleProvider.ItsDispalyImageScheme.ItsHidCategoryImage);
            itsInterfererIdImageList.Images.Add(styleProvider.ItsDispalyImageScheme.ItsVideoCategoryImage);
            itsInterfererIdImageList.Images.Add(styleProvider.ItsDispalyImageScheme.ItsWifiCategoryImage);
            itsInterfererIdImageList.Images.Add(styleProvider.ItsDispalyImageScheme.ItsOtherCategoryImage);
            itsInterfererIdImageList.Images.Add(styleProvider.ItsDispalyImageScheme.ItsBluetoothCategoryImage);
        }

        /// <summary>
        /// Sets the colors for the text in this control to the colors defined by the settings (or default) in the provider object.
        /// </summary>
        public void SetLabelColor()
        {
            var tempColor = styleProvider.ItsDisplayColorScheme.ItsBorderColor;
            // In-band blocks use the darker fore colour and wideband blocks use the border colour,
            // which makes the wideband name look muted.
            if (ItsInterfererIdentifierInBandFlag)
            {
                tempColor = styleProvider.ItsDisplayColorScheme.ItsDarkerForeColor;
            }
            itsInterfererNameLabel.ForeColor = tempColor;
        }

        /// <summary>
        /// Sets an image to the image box of what the identifier "looks" like. Taking a 
        /// string of points which calculate the images trace, then drawing the image and
        /// storing it.
        /// </summary>
        /// <param name="identifierTrace"></param>
        public void SetInterfererIdentifierBitmap(PointF[] identifierTrace)
        {
            ItsInterfererIdentifierTrace = identifierTrace;
            // A trace with fewer than two points is still stored, so a later ResetColorScheme
            // keeps it, but no bitmap is drawn and the previous image stays in the picture box.
            // DrawLines needs at least two points.
            if (identifierTrace.Length < 2)
            {
                return;
            }
            // Wideband traces are drawn at alpha 150 of 255, roughly 59% opacity. The overlay
            // rectangle drawn later dims them further.
            var alpha = (ItsInterfererIdentifierInBandFlag ? 255 : 150);
            var identifierTracePen = new Pen(
                Color.FromArgb(alpha, styleProvider.ItsDisplayColorScheme.ItsDetailTraceColor), 2.0f);
            // The bitmap matches the picture box's current size, which is 210 x 135 from the
            // designer unless the control is resized. The trace points are expected in that pixel
            // space.
            var identifierBitmap = new Bitmap(ItsInterfererIdentifierImageSize.Width, ItsInterfererIdentifierImageSize.Height);
            using (var identifierGraphics = Graphics.FromImage(identifierBitmap))
            {
                identifierGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                identifierGraphics.DrawLines(identifierTracePen, identifierTrace);
                // The flip runs after the lines are drawn, so the trace is mirrored vertically and
                // a y of 0 ends up at the bottom edge. The overlay and label drawn next are not
                // flipped, so "Wideband" reads upright.
                identifierBitmap.RotateFlip(RotateFlipType.RotateNoneFlipY);
                if (!ItsInterfererIdentifierInBandFlag)
                {
                    identifierGraphics.FillRectangle(new SolidBrush(styleProvider.ItsDisplayColorScheme.ItsOverlayColor),
                                                 identifierGraphics.ClipBounds);
                    // The text origin (60, 40) is fixed in pixels. It roughly centres the word
                    // only for the designer's 210 x 135 image area.
                    identifierGraphics.DrawString("Wideband", new Font(Font.SystemFontName, 12), new SolidBrush(styleProvider.ItsDisplayColorScheme.ItsDarkerForeColor),
                                                     new PointF(60, 40));
                }
                // The picture box is given the bitmap itself. Disposing the Graphics at the end of
                // this block does not dispose the bitmap.
                itsInterfererIdImage.Image = identifierBitmap;
            }
        }
        #region Protected Methods

        /// <summary>
        /// Paints the border of the control.
        /// </summary>
        /// <param name="e">arguments</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var borderPen = new Pen(styleProvider.ItsDisplayColorScheme.ItsBorderColor))
            {
                // The pen width is subtracted from the right and bottom so the one-pixel border
                // stays inside the client area. Without it, the right and bottom edges would be
                // drawn one pixel outside and clipped.
                e.Graphics.DrawRectangle(borderPen, 0.0f, 0.0f, Width - borderPen.Width, Height - borderPen.Width);
            }
        }

        #endregion

        #region Callback methods

        /// <summary>
        /// Deletes the InterfererIdentifierBlock. This will be raised as an event, which will be handled in the systemview in the view.
        /// </summary>
        /// <param name="sender">the object that raised the event</param>
        /// <param name="e">arguments</param>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (
                 MessageBox.Show(
                      "This Saved Spectrum Analysis with all correlated data will be deleted from the RalnoVan server. Do you want to continue?",
                      "Please Confirm",
                      MessageBoxButtons.YesNo,
                      MessageBoxIcon.Warning) == DialogResult.Yes
                )
            {
                // The block only raises the event after the user confirms. Removal from the server
                // and from the view is left to the subscribers.
                InterfererIdentifierDeletedEvent.Raise(this, System.EventArgs.Empty);
            }

        }

        /// <summary>
        /// Triggers the process of exporting a saved spectrum analysis
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e"> Arguments</param>
        private void exportButton_Click(object sender, EventArgs e)
        {
            InterfererIdentifierExportEvent.Raise(this, System.EventArgs.Empty);
        }
        /// <summary>
        /// Allows the user to edit properties of the InterfererIdentifierBlock. This will have some properties that do not get changed in the database: namely, the name.
        /// This will be raised as an event, which will be handled in the systemview.
        /// </summary>
        /// <param name="sender">the object that raised the event</param>
        /// <param name="e">arguments</param>
        private void editButton_Click(object sender, EventArgs e)
        {
            using (
                 var infererIdentifierCreateForm = new InterfererIdentifierEditForm(ItsInterfererIdentifierName,
                                                                               InterfererIdentifierCategoryIndex))
            {
                DialogResult dialogResult = infererIdentifierCreateForm.ShowDialog();
                // On Cancel, the name and category stay as they were and no event is raised.
                if (dialogResult == DialogResult.OK)
                {
                    ItsInterfererIdentifierName = infererIdentifierCreateForm.ItsNewInterfererIdentifierName;
                    // Setting the category also changes the toggle icon through the property
                    // setter. The new index must stay within 0 to 5 to map to an image.
                    InterfererIdentifierCategoryIndex = infererIdentifierCreateForm.ItsNewInterfererIdentifierCategoryIndex;
                    itsInterfererNameLabel.Text = ItsInterfererIdentifierName;
                    EditInterfererIdentifierEvent.Raise(this,
                                                    new InterfererIdentifierChangedEventArgs
                                                    {
                                                         ItsNewInterfererIdentifierName = ItsInterfererIdentifierName,
                                                         ItsInterfererIdentifierKey = ItsInterfererIdentifierKey,
                                                         ItsCategoryId = InterfererIdentifierCategoryIndex
                                                    }
                        );
                }
            }
        }

        public void ChangeInterfererIdentifierState()
        {
            OnSelectToggled();
        }
        /// <summary>
        /// The action keeps bubbles up to the binding controller when an identifier
        /// block is toggled on or off by the user.
        /// </summary>
        private void OnSelectToggled()
        {
            // The event carries the current ItsSelectedFlag unchanged. This block never flips the
            // flag itself, so the receiver decides the new state and writes it back.
            InterfererIdentifierBlockSelectedStateChangedEvent.Raise(this,
                                                           new InterfererIdentifierChangedEventArgs
                                                           {
                                                                ItsInterfererIdentifierRssiLine =
                                                                     ItsInterfererIdentifierRssiLine,
                                                                ItsInterfererIdentifierHeight =
                                                                     ItsInterfererIdentifierHeight,
                                                                ItsInterfererIdentifierKey =
                                                                     ItsInterfererIdentifierKey,
                                                                ItsSelectedFlag = ItsSelectedFlag,
                                                                ItsControlKeyFlag = ModifierKeys == Keys.Alt
                                                           }
                );
        }

        /// <summary>
        /// Handles the mouse's click on the image box. This will cause an event to
        /// be raised for selecting an image, which will trigger the identifier block
        /// to turn on or off.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itsInterfererIdNameLabel_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button toggles selection. Other buttons are ignored, so the menu and
            // any right-click leave the selection alone.
            if (e.Button == MouseButtons.Left)
            {
                OnSelectToggled();
            }
        }
        /// <summary>
        /// Fixes an issue where clicking on a saved spectrum analysis would give it focus and break keyboard accelerators.
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">Arguments</param>
        private void InterfererIdentifierBlock_ItemHover(object sender, EventArgs e)
        {
            // Focus moves to the parent only while this form is active. That keeps a hover from
            // stealing focus from another window.
            if (ParentForm.ContainsFocus)
            {
                Parent.Focus();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes the control with handle methods and then calls a method
        /// to set colors.
        /// </summary>
        private void InitializeBlock()
        {
            // The provider is taken from the Ninject kernel rather than passed in, so the kernel
            // must be configured before any block is constructed.
            styleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();
            toolTip.SetToolTip(itsInterfererNameLabel, itsInterfererNameLabel.Text);
            itsInterfererIdentifierToggle.ImageList = itsInterfererIdImageList;

            itsInterfererIdLeftPanel.MouseEnter += InterfererIdentifierBlock_ItemHover;
            ResetBackColor();
            ResetOtherColorSchemeComponents();
            ItsSelectedFlag = false;
            // The left padding clears the category toggle and the right padding clears the menu
            // strip, so centred text doesn't run under either one.
            itsInterfererNameLabel.Padding = new Padding(itsInterfererIdentifierToggle.Width, 5, itsInterfererMenuStrip.Width, 0);
            // The label is capped at the block's width and the toggle's bottom edge, so a long
            // name is cut off with an ellipsis instead of growing the header.
            itsInterfererNameLabel.MaximumSize = new Size(Width, itsInterfererIdentifierToggle.Bottom);
        }

        /// <summary>
        /// Sets the edit option to visible if the InterfererIdentifierblock is underlined and editable
        /// </summary>
        private void EditDeleteButtonVisiblity()
        {
            // The in-band flag and IsEditable may be set from a non-UI thread. The call is
            // marshalled back so the menu item and label are only touched on the control's own
            // thread.
            if(InvokeRequired)
            {
                Invoke(new SimpleInvokehandler(EditDeleteButtonVisiblity));
                return;
            }
            // Edit is offered only for in-band blocks that are editable. Wideband blocks never
            // show it.
            itsInterfererOptionEditToolStrip.Visible = ItsInterfererIdentifierInBandFlag && IsEditable;
            SetLabelColor();
        }
        #endregion

        #region Mouse callback methods
        private void itsInterfererIdImage_Click(object sender, EventArgs e)
        {
            OnSelectToggled();
        }
        private void itsInterfererIdImage_MouseEnter(object sender, EventArgs e)
        {
            // The hand cursor is set only while the form has focus. MouseLeave always restores the
            // default cursor.
            if (ParentForm.ContainsFocus)
            {
                Parent.Focus();
                Cursor = CustomCursors.ItsHandPointerCursor;
            }
        }
        private void itsInterfererIdImage_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }
        #endregion

        #region Public Properties
        public int InterfererIdentifierCategoryIndex
        {
            get { return identifierCategoryIndex; }
            // Setting this also sets the toggle's ImageIndex, so the value is an index into the
            // six-entry category image list.
            set { identifierCategoryIndex = value; itsInterfererIdentifierToggle.ImageIndex = value; }
        }

        public bool IsDeletable
        {
            set
            {
                // Setting false hides the whole menu strip, which removes Edit, Export and Delete
                // together. Setting true only enables it and does not make a hidden strip visible
                // again.
                if (value)
                    itsInterfererMenuStrip.Enabled = true;
                else
                    itsInterfererMenuStrip.Visible = false;
            }
        }
        public bool IsEditable
        {
            set
            {
                isEditable = value;
                EditDeleteButtonVisiblity();
            }
            get
            {
                return isEditable;
            }
        }
        public int ItsDatabaseId
        {
            get { return identifierDatabaseId; }
        }
        public int ItsInterfererIdentifierHeight
        {
            get { return interfererIdentifierHeight; }
            set { interfererIdentifierHeight = value; }
        }
        public Size ItsInterfererIdentifierImageSize
        {
            get { return itsInterfererIdImage.Size; }
        }
        public bool ItsInterfererIdentifierInBandFlag
        {
            private get { return interfererIdentifierInBandFlag; }
            // Changing this flag refreshes the Edit item's visibility and the label colour, but
            // not the trace bitmap. Call SetInterfererIdentifierBitmap or ResetColorScheme
            // afterwards to redraw it with the wideband overlay.
            set { interfererIdentifierInBandFlag = value;  EditDeleteButtonVisiblity(); }
        }
        public int ItsInterfererIdentifierKey
        {
            get { return interfererIdentifierKey; }
            // The dictionary key is fixed at construction. It is what events use to identify this
            // block, apart from ItsDatabaseId.
            private set { interfererIdentifierKey = value; }
        }
        public string ItsInterfererIdentifierName
        {
            get { return itsInterfererIdentifierName; }
            set { Name = value; itsInterfererIdentifierName = value; }
        }
        public int[] ItsInterfererIdentifierRssiLine
        {
            get { return interfererIdentifierRssiLine; }
            set { interfererIdentifierRssiLine = value; }
        }
        public PointF[] ItsInterfererIdentifierTrace
        {
            get { return interfererIdentifierTrace; }
            set { interfererIdentifierTrace = value; }
        }

        public bool ItsSelectedFlag
        {
            get { return itsSelectedFlag; }
            set { itsSelectedFlag = value; }
        }
        #endregion
    }
}
