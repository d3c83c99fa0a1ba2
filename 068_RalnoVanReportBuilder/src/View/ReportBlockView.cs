/*
 * A report block tile for the report builder side bar: a header strip (caption plus snapshot,
 * edit, copy and delete buttons) above a thumbnail area, bound to an AbstractReportBlockViewModel.
 * When drag is enabled, a press on the header re-raises the event as the block's own MouseDown.
 * That shows a borderless form painted with a bitmap of the block, which follows the mouse while a
 * timer scrolls the side bar near its edges. On release the block's child index in
 * ReportBlocksPanel changes. The edit button, or a thumbnail double-click, opens a modal
 * properties dialog chosen by the view model's runtime type.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Infrastructure;
using RalnoVan.ReportBuilder.ViewModel;
using Ninject;
using KernelManager = RalnoVan.Diagnostics.NinjectKernelFactory;

namespace RalnoVan.ReportBuilder.View;
public partial class ReportBlockView : UserControl
{
    private StyleProvider itsStyleProvider = null!;

    /// <summary>
    /// Static, so one form is shared by every block; each SetUp replaces it, and the form from the
    /// block built last is the one all blocks move and show.
    /// </summary>
    private static Form itsDragForm = null!;

    /// <summary>
    /// Created on the first drag at the block's size at that time, then reused for later drags.
    /// </summary>
    private Bitmap? itsDragImage;

    // timer for holding the mouse down a scroll the worksheet
    private System.Timers.Timer itsScrollTimer = null!;
    /// <summary>
    /// True scrolls toward the top of the side bar, false toward the bottom; ScrollTimerElapsed
    /// passes it to ScrollView.
    /// </summary>
    private bool itsTimerScrollTimerIsTopOfWorksheet;
    /// <summary>
    /// Set by the field initializer, before the constructor body runs, so it is ready when SetUp
    /// builds the timer.
    /// </summary>
    private int itsTimerInterval = ResourceTables.GetInt(29);

    // track mouse movement and where the mouse was before and after a drag
    private Point itsDragPoint;

    // whether or not the user can drag this control
    private bool itsEnableDragDrop;
    /// <summary>
    /// The previous mouse event; ReportBlockMouseMove takes the move delta from it.
    /// </summary>
    private MouseEventArgs itsMouseMove = null!;

    /// <summary>
    /// The block's child index in ReportBlocksPanel when the press began; -1 when the block is not
    /// in that panel.
    /// </summary>
    private int itsDragStartIndex;

    private ReportBuilderSideBarView itsReportBuilderView = null!;

    /// <summary>
    /// Set only by the header label and header panel handlers, so the ghost moves and auto-scroll
    /// runs only for drags started on the header.
    /// </summary>
    private bool itsDragState;

    private AbstractReportBlockViewModel itsViewModel = null!;
    
    private System.ComponentModel.IContainer components = null!;
    private Label infoLabel = null!;
    private Panel infoLabelPanel = null!;
    private Panel panel1 = null!;
    private Button deleteBtn = null!;
    private Button snapBtn = null!;
    private Button editBtn = null!;

    // this thumbnail panel contains the actual thumbnail image
    protected Panel thumbnailPanel = null!;
    private PictureBox tableThmbnail = null!;
    private Label label1 = null!;

    private Button copyBtn = null!;

    /// <summary>
    /// The drag position in the parent's client coordinates: the block's Location plus the press
    /// offset, advanced by each mouse delta during a drag.
    /// </summary>
    public Point DragPoint
    {
        get { return itsDragPoint; }
        private set { itsDragPoint = value; }
    }

    /// <summary>
    /// Read only in SetUpEventHandlers during construction; changing it later does not add or
    /// remove the drag handlers.
    /// </summary>
    protected bool ItsEnableDragDrop
    {
        get { return itsEnableDragDrop; }
        set { itsEnableDragDrop = value; }
    }

    private int GetDragStartIndex()
    {
        return itsDragStartIndex;
    }

    private void SetDragStartIndex(int value)
    {
        itsDragStartIndex = value;
    }

    protected ReportBuilderSideBarView ItsReportBuilderView
    {
        get { return itsReportBuilderView; }
        private set { itsReportBuilderView = value; }
    }

    protected StyleProvider ItsStyleProvider
    {
        get { return itsStyleProvider; }
    }

    public bool ItsDragState
    {
        get { return itsDragState; }
        private set { itsDragState = value; }
    }

    /// <summary>
    /// The four flags below map to button visibility; as with any WinForms Control.Visible, the
    /// getter also reports false while a parent is hidden.
    /// </summary>
    public bool ItsShowSnapButtonFlag
    {
        get { return snapBtn.Visible; }
        set { snapBtn.Visible = value; }
    }

    public bool ItsShowDeleteButtonFlag
    {
        get { return deleteBtn.Visible; }
        set { deleteBtn.Visible = value; }
    }

    public bool ItsShowCopyButtonFlag
    {
        get { return copyBtn.Visible; }
        set { copyBtn.Visible = value; }
    }

    public bool ItsShowEditButtonFlag
    {
        get { return editBtn.Visible; }
        set { editBtn.Visible = value; }
    }

    public AbstractReportBlockViewModel ItsViewModel
    {
        get { return itsViewModel; }
        set { itsViewModel = value; }
    }

    /// <summary>
    /// InitializeComponent must run first because SetUp uses the child controls, and the fields
    /// must be set before SetUp because SetUpEventHandlers reads ItsEnableDragDrop.
    /// </summary>
    public ReportBlockView(ReportBuilderSideBarView rp, AbstractReportBlockViewModel viewModel, bool enableDragDrop)
    {
        InitializeComponent();

        ItsViewModel = viewModel;
        ItsEnableDragDrop = enableDragDrop;
        ItsReportBuilderView = rp;

        SetUp();
    }
    
    private void SetUp()
    {
        itsStyleProvider = KernelManager.Instance.Kernel.Get<StyleProvider>();

        // SynchronizingObject makes Elapsed run on this control's UI thread, so ScrollTimerElapsed
        // can touch controls.
        itsScrollTimer = new System.Timers.Timer();
        itsScrollTimer.Interval = itsTimerInterval;
        itsScrollTimer.SynchronizingObject = this;
        itsScrollTimer.Elapsed += ScrollTimerElapsed;

        itsDragForm = new Form
        {
            Opacity = ResourceTables.GetDouble(0),
            FormBorderStyle = FormBorderStyle.None,
            StartPosition = FormStartPosition.Manual
        };

        // The control style flags come from a resource table value.
        SetStyle((ControlStyles)ResourceTables.GetInt(106), true);

        SetUpEventHandlers();

        // Clicks select the block whether or not drag is enabled.
        infoLabelPanel.Click += ReportBlockClick;
        infoLabel.Click += ReportBlockClick;
        thumbnailPanel.Click += ReportBlockClick;

        ResetColorScheme();
        SetImageSchemeColor();
        RefreshThumbnail();
    }

    /// <summary>
    /// With drag enabled, the header shows a move cursor and forwards its mouse events to the
    /// block; otherwise it shows a hand cursor and only click selection applies.
    /// </summary>
    private void SetUpEventHandlers()
    {
        if (ItsEnableDragDrop)
        {
            MouseMove += ReportBlockMouseMove;
            MouseDown += ReportBlockMouseDown;
            MouseUp += ReportBlockMouseUp;

            infoLabel.MouseMove += InfoLabelMouseMove;
            infoLabel.MouseDown += InfoLabelMouseDown;
            infoLabel.MouseUp += InfoLabelMouseUp;

            infoLabelPanel.MouseMove += InfoLabelPanelMouseMove;
            infoLabelPanel.MouseDown += InfoLabelPanelMouseDown;
            infoLabelPanel.MouseUp += InfoLabelPanelMouseUp;

            infoLabelPanel.Cursor = Cursors.SizeAll;
            infoLabel.Cursor = Cursors.SizeAll;
            return;
        }

        infoLabel.Cursor = Cursors.Hand;
        infoLabelPanel.Cursor = Cursors.Hand;
    }

    // begin drag operation
    private void ReportBlockMouseDown(object? sender, MouseEventArgs e)
    {
        // Store the press before the early return so later move deltas have a base even when the
        // block is not in the panel.
        SetDragStartIndex(ItsReportBuilderView.ReportBlocksPanel.Controls.GetChildIndex(this));
        itsMouseMove = e;

        if (GetDragStartIndex() == -1)
        {
            return;
        }

        if (itsDragImage == null)
        {
            itsDragImage = new Bitmap(Size.Width, Size.Height);
        }

        // Snapshots the current look of the block so the floating form shows a copy of it.
        DrawToBitmap(itsDragImage, ClientRectangle);

        itsDragForm.BackgroundImage = itsDragImage; // put the thumbnail on it
        DragPoint = new Point(Location.X + e.X, Location.Y + e.Y);
        itsDragForm.Size = Size;
        itsDragForm.ShowInTaskbar = false;
        itsDragForm.Location = PointToScreen(e.Location);
        itsDragForm.MouseEnter += DragFormMouseEnter;
        itsDragForm.Show();
    }

    /// <summary>
    /// Hides the ghost form whenever the mouse enters it.
    /// </summary>
    private void DragFormMouseEnter(object? sender, EventArgs e)
    {
        itsDragForm.Hide();
    }

    // move the form around with the mouse so it always appears atop the control being dragged
    private void ReportBlockMouseMove(object? sender, MouseEventArgs e)
    {
        if (ItsDragState)
        {
            // Example: DragPoint (10, 100), last event Y 5, current event Y 25, no X change:
            // DragPoint becomes (10, 120).
            DragPoint = new Point(DragPoint.X + e.X - itsMouseMove.X, DragPoint.Y + e.Y - itsMouseMove.Y);
            itsDragForm.Location = PointToScreen(e.Location);
            ItsReportBuilderView.ReportBlocksPanel.Refresh();

            var pt = ItsReportBuilderView.PointToClient(PointToScreen(e.Location));

            // Within a resource-table margin of the side bar's top or bottom edge, the timer
            // scrolls that way; anywhere else it stops.
            if (pt.Y < ItsReportBuilderView.ClientRectangle.Top + ResourceTables.GetInt(71))
            {
                itsTimerScrollTimerIsTopOfWorksheet = true;
                itsScrollTimer.Start();
            }
            else if (pt.Y > ItsReportBuilderView.ClientRectangle.Bottom - ResourceTables.GetInt(15))
            {
                itsTimerScrollTimerIsTopOfWorksheet = false;
                itsScrollTimer.Start();
            }
            else
            {
                itsScrollTimer.Stop();
            }
        }

        // Updated even when not dragging, so the first delta of a drag is measured from the latest
        // position.
        itsMouseMove = e;
    }

    private void ScrollTimerElapsed(object? sender, ElapsedEventArgs e)
    {
        ItsReportBuilderView.ScrollView(itsTimerScrollTimerIsTopOfWorksheet);
    }

    // drop the block at the position it was dragged to
    private void ReportBlockMouseUp(object? sender, MouseEventArgs e)
    {
        // The scan runs in child-index order and picks the first block that qualifies. If the drag
        // point is at or below the start block's top minus 3, the target is the first block whose
        // bottom plus 3 reaches the point, or else the last block. Otherwise the target is the
        // first block whose middle is at or below the point. Example with heights of 100 at Y 0,
        // 110 and 220: dragging block 0 to Y 150 gives index 1, and dragging block 2 to Y 80 also
        // gives index 1.
        foreach (Control control in ItsReportBuilderView.ReportBlocksPanel.Controls)
        {
            if (DragPoint.Y >= ItsReportBuilderView.ReportBlocksPanel.Controls[GetDragStartIndex()].Location.Y - 3)
            {
                // moving down: drop on the block under the point, or after the last block
                if (DragPoint.Y > control.Location.Y + control.Height + 3 &&
                    ItsReportBuilderView.ReportBlocksPanel.Controls.GetChildIndex(control) != ItsReportBuilderView.ReportBlocksPanel.Controls.Count - 1)
                {
                    continue;
                }
            }
            else if (DragPoint.Y > control.Location.Y + control.Height / 2)
            {
                continue;
            }

            itsScrollTimer.Stop();

            int newIndex = ItsReportBuilderView.ReportBlocksPanel.Controls.GetChildIndex(control);

            // Blocks before FirstMovableBlockIndex cannot be replaced, so the scan moves on to the
            // next block.
            if (newIndex < ItsReportBuilderView.FirstMovableBlockIndex)
            {
                continue;
            }

            if (GetDragStartIndex() != newIndex)
            {
                ItsReportBuilderView.ReportBlocksPanel.Controls.SetChildIndex(ItsReportBuilderView.ReportBlocksPanel.Controls[GetDragStartIndex()], newIndex);
            }

            SelectBlock();
            // Marked modified even when the index is unchanged.
            ItsReportBuilderView.ReportModified = true;
            break;
        }

        itsDragForm.Hide();
        ItsReportBuilderView.ReportBlocksPanel.Refresh();
        ItsReportBuilderView.Refresh();
    }

    private void SelectBlock()
    {
        ItsReportBuilderView.SelectReportBlock(this);
    }

    private void ReportBlockClick(object? sender, EventArgs e)
    {
        SelectBlock();
        ItsReportBuilderView.ReportBlocksPanel.Refresh();
        ItsReportBuilderView.Refresh();
    }

    /// <summary>
    /// The header handlers set the drag state and re-raise the event as this control's own mouse
    /// event, so the block-level handlers do the work.
    /// </summary>
    private void InfoLabelMouseDown(object? sender, MouseEventArgs e)
    {
        ItsDragState = true;
        OnMouseDown(e);
    }

    private void InfoLabelMouseMove(object? sender, MouseEventArgs e)
    {
        OnMouseMove(e);
    }

    private void InfoLabelMouseUp(object? sender, MouseEventArgs e)
    {
        // Cleared before OnMouseUp, so the drop uses the position from the last move, and no
        // further move events shift the ghost.
        ItsDragState = false;
        OnMouseUp(e);
    }

    private void InfoLabelPanelMouseDown(object? sender, MouseEventArgs e)
    {
        ItsDragState = true;
        OnMouseDown(e);
    }

    private void InfoLabelPanelMouseMove(object? sender, MouseEventArgs e)
    {
        OnMouseMove(e);
    }

    private void InfoLabelPanelMouseUp(object? sender, MouseEventArgs e)
    {
        ItsDragState = false;
        OnMouseUp(e);
    }

    /// <summary>
    /// Public so the owner can reapply colors when the scheme changes; it reads the current scheme
    /// from the style provider each time.
    /// </summary>
    public void ResetColorScheme()
    {
        AbstractColorScheme colorScheme = itsStyleProvider.ColorScheme;

        label1.ForeColor = colorScheme.NormalText;
        label1.BackColor = colorScheme.ReportBuilderBlockBackColor;
        editBtn.FlatAppearance.MouseOverBackColor = colorScheme.ReportBuilderButtonFrontColor;
        editBtn.FlatAppearance.MouseDownBackColor = colorScheme.ReportBuilderButtonBackColor;
        deleteBtn.FlatAppearance.MouseOverBackColor = colorScheme.ReportBuilderButtonFrontColor;
        deleteBtn.FlatAppearance.MouseDownBackColor = colorScheme.ReportBuilderButtonBackColor;
        copyBtn.FlatAppearance.MouseOverBackColor = colorScheme.ReportBuilderButtonFrontColor;
        copyBtn.FlatAppearance.MouseDownBackColor = colorScheme.ReportBuilderButtonBackColor;
        snapBtn.FlatAppearance.MouseOverBackColor = colorScheme.ReportBuilderButtonFrontColor;
        snapBtn.FlatAppearance.MouseDownBackColor = colorScheme.ReportBuilderButtonBackColor;
        infoLabelPanel.BackColor = colorScheme.ReportBuilderButtonFrontColor;
        infoLabelPanel.ForeColor = colorScheme.ReportBuilderBlockForeColor;
    }

    private void SetImageSchemeColor()
    {
        IImageScheme imageScheme = itsStyleProvider.ImageScheme;

        snapBtn.BackgroundImage = imageScheme.ReportBuilderButtonSnapImage;
        editBtn.BackgroundImage = imageScheme.ReportBuilderButtonEditImage;
        copyBtn.BackgroundImage = imageScheme.ReportBuilderButtonCopyImage;
        deleteBtn.BackgroundImage = imageScheme.ReportBuilderButtonDeleteImage;
    }
    
    /// <summary>
    /// Children added to the thumbnail panel at run time get the same hover handler the designer
    /// wires for the fixed controls.
    /// </summary>
    private void ChildControlAdded(object? sender, ControlEventArgs e)
    {
        e.Control.MouseHover += ResetColorWhenHovering;
    }

    /// <summary>
    /// Detaches the hover handler so a removed child keeps no reference to this block.
    /// </summary>
    private void ChildControlRemoved(object? sender, ControlEventArgs e)
    {
        // this is a precautionary step to make sure that there is no references to the handler and prevent the memory from leaking
        e.Control.MouseHover -= ResetColorWhenHovering;
    }
    
    private void ResetColorWhenHovering(object? sender, EventArgs e)
    {
        ItsReportBuilderView.ResetReportBlockBackgroundColor();
    }

    /// <summary>
    /// Each known view model type opens its own modal dialog, which is disposed afterwards because
    /// a form shown with ShowDialog is not disposed when it closes. A type not listed opens
    /// nothing, but the thumbnail is still refreshed.
    /// </summary>
    private void EditClickHandler(object? sender, System.EventArgs e)
    {
        SelectBlock();
        ItsReportBuilderView.Refresh();

        switch (ItsViewModel) 
        {
            case TitlePageReportBlockViewModel titlePageReportBlockVM:
                TitlePageProperties titleProperties;
                titleProperties = new TitlePageProperties(titlePageReportBlockVM);
                titleProperties.ShowDialog();
                titleProperties.Dispose();
                break;
            case GraphReportBlockViewModel graphReportBlockVM:
                GraphProperties graphProperty;
                graphProperty = new GraphProperties(graphReportBlockVM);
                graphProperty.ShowDialog();
                graphProperty.Dispose();
                break;
            case ImageReportBlockViewModel imageReportBlockVM:
                ImageBlockProperties imageProperty;
                imageProperty = new ImageBlockProperties(imageReportBlockVM);
                imageProperty.ShowDialog();
                imageProperty.Dispose();
                break;
            case TableReportBlockViewModel tableReportBlockVM:
            {
                var tableProperty = new TableProperties(tableReportBlockVM);
                tableProperty.ShowDialog();
                tableProperty.Dispose();
                break;
            }
            case TextReportBlockViewModel textReportBlockVM:
                TextProperties textProperty;
                textProperty = new TextProperties(textReportBlockVM);
                textProperty.ShowDialog();
                textProperty.Dispose();
                break;
        }

        RefreshThumbnail();
    }

    /// <summary>
    /// The view model takes the snapshot first, so the thumbnail refresh that follows can show it.
    /// </summary>
    private void SnapClickHandler(object? sender, EventArgs e)
    {
        ItsViewModel.TakeSnapshot();
        SelectBlock();
        RefreshThumbnail();
        ItsReportBuilderView.Refresh();
    }

    /// <summary>
    /// Removal is left to the side bar that owns the block list.
    /// </summary>
    private void ReportBlockDeleteBtn_Click(object? sender, EventArgs e)
    {
        ItsReportBuilderView.RemoveReportBlock(this);
    }

    private void CopyClickHandler(object? sender, EventArgs e)
    {
        ItsViewModel.Copy();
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
    /// Builds the child controls, with layout suspended until all are set up. Because docking is
    /// applied from the last-added control backward, adding thumbnailPanel before infoLabelPanel
    /// lets the header take the top strip and the thumbnail fill the rest. For the same reason, the
    /// buttons in panel1 run left to right as snap, edit, copy, delete.
    /// </summary>
    private void InitializeComponent()
    {
        infoLabel = new System.Windows.Forms.Label();
        editBtn = new System.Windows.Forms.Button();
        snapBtn = new System.Windows.Forms.Button();
        deleteBtn = new System.Windows.Forms.Button();
        infoLabelPanel = new System.Windows.Forms.Panel();
        panel1 = new System.Windows.Forms.Panel();
        copyBtn = new System.Windows.Forms.Button();
        thumbnailPanel = new System.Windows.Forms.Panel();
        tableThmbnail = new System.Windows.Forms.PictureBox();
        label1 = new System.Windows.Forms.Label();
        infoLabelPanel.SuspendLayout();
        panel1.SuspendLayout();
        thumbnailPanel.SuspendLayout();
        SuspendLayout();
        // 
        // infoLabel
        // 
        infoLabel.AutoSize = true;
        infoLabel.BackColor = System.Drawing.Color.Transparent;
        infoLabel.Font = new System.Drawing.Font(EmbeddedResourceTable.LookupString(14611), ResourceTables.GetFloat(10), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        infoLabel.Location = new System.Drawing.Point(3, ResourceTables.GetInt(5));
        infoLabel.Name = EmbeddedResourceTable.LookupString(14974);
        infoLabel.Size = new System.Drawing.Size(ResourceTables.GetInt(32), ResourceTables.GetInt(41));
        infoLabel.TabIndex = 2;
        infoLabel.Text = EmbeddedResourceTable.LookupString(13479);
        infoLabel.MouseHover += new System.EventHandler(ResetColorWhenHovering);
        // 
        // editBtn
        // 
        editBtn.BackColor = System.Drawing.Color.Transparent;
        editBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        editBtn.Cursor = System.Windows.Forms.Cursors.Hand;
        editBtn.Dock = System.Windows.Forms.DockStyle.Right;
        editBtn.FlatAppearance.BorderSize = 0;
        editBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        editBtn.Location = new System.Drawing.Point(30, 0);
        editBtn.Name = EmbeddedResourceTable.LookupString(13494);
        editBtn.Size = new System.Drawing.Size(30, ResourceTables.GetInt(107));
        editBtn.TabIndex = ResourceTables.GetInt(41);
        editBtn.UseVisualStyleBackColor = false;
        editBtn.Click += new System.EventHandler(EditClickHandler);
        editBtn.MouseHover += new System.EventHandler(ResetColorWhenHovering);
        // 
        // snapBtn
        // 
        snapBtn.BackColor = System.Drawing.Color.Transparent;
        snapBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        snapBtn.Cursor = System.Windows.Forms.Cursors.Hand;
        snapBtn.Dock = System.Windows.Forms.DockStyle.Right;
        snapBtn.FlatAppearance.BorderSize = 0;
        snapBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        snapBtn.Location = new System.Drawing.Point(0, 0);
        snapBtn.Name = EmbeddedResourceTable.LookupString(13434);
        snapBtn.Size = new System.Drawing.Size(30, ResourceTables.GetInt(107));
        snapBtn.TabIndex = ResourceTables.GetInt(36);
        snapBtn.UseVisualStyleBackColor = false;
        snapBtn.Click += new System.EventHandler(SnapClickHandler);
        snapBtn.MouseHover += new System.EventHandler(ResetColorWhenHovering);
        // 
        // deleteBtn
        // 
        deleteBtn.BackColor = System.Drawing.Color.Transparent;
        deleteBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        deleteBtn.Cursor = System.Windows.Forms.Cursors.Hand;
        deleteBtn.Dock = System.Windows.Forms.DockStyle.Right;
        deleteBtn.FlatAppearance.BorderSize = 0;
        deleteBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        deleteBtn.ForeColor = System.Drawing.Color.Transparent;
        deleteBtn.Location = new System.Drawing.Point(ResourceTables.GetInt(108), 0);
        deleteBtn.Margin = new System.Windows.Forms.Padding(0);
        deleteBtn.Name = EmbeddedResourceTable.LookupString(13385);
        deleteBtn.Size = new System.Drawing.Size(30, ResourceTables.GetInt(107));
        deleteBtn.TabIndex = ResourceTables.GetInt(40);
        deleteBtn.UseVisualStyleBackColor = false;
        deleteBtn.Click += new System.EventHandler(ReportBlockDeleteBtn_Click);
        deleteBtn.MouseHover += new System.EventHandler(ResetColorWhenHovering);
        // 
        // infoLabelPanel
        // 
        infoLabelPanel.BackColor = System.Drawing.Color.Transparent;
        infoLabelPanel.Controls.Add(panel1);
        infoLabelPanel.Controls.Add(infoLabel);
        infoLabelPanel.Dock = System.Windows.Forms.DockStyle.Top;
        infoLabelPanel.Location = new System.Drawing.Point(0, 0);
        infoLabelPanel.Name = EmbeddedResourceTable.LookupString(13404);
        infoLabelPanel.Size = new System.Drawing.Size(ResourceTables.GetInt(109), ResourceTables.GetInt(107));
        infoLabelPanel.TabIndex = ResourceTables.GetInt(29);
        infoLabelPanel.MouseHover += new System.EventHandler(ResetColorWhenHovering);
        // 
        // panel1
        // 
        panel1.AutoSize = true;
        panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        panel1.Controls.Add(snapBtn);
        panel1.Controls.Add(editBtn);
        panel1.Controls.Add(copyBtn);
        panel1.Controls.Add(deleteBtn);
        panel1.Cursor = System.Windows.Forms.Cursors.Hand;
        panel1.Dock = System.Windows.Forms.DockStyle.Right;
        panel1.Location = new System.Drawing.Point(ResourceTables.GetInt(110), 0);
        panel1.Name = EmbeddedResourceTable.LookupString(13393);
        panel1.Size = new System.Drawing.Size(ResourceTables.GetInt(111), ResourceTables.GetInt(107));
        panel1.TabIndex = 3;
        panel1.MouseHover += new System.EventHandler(ResetColorWhenHovering);
        // 
        // copyBtn
        // 
        copyBtn.BackColor = System.Drawing.Color.Transparent;
        copyBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        copyBtn.Cursor = System.Windows.Forms.Cursors.Hand;
        copyBtn.Dock = System.Windows.Forms.DockStyle.Right;
        copyBtn.FlatAppearance.BorderSize = 0;
        copyBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        copyBtn.ForeColor = System.Drawing.Color.Transparent;
        copyBtn.Location = new System.Drawing.Point(ResourceTables.GetInt(71), 0);
        copyBtn.Margin = new System.Windows.Forms.Padding(0);
        copyBtn.Name = EmbeddedResourceTable.LookupString(13348);
        copyBtn.Size = new System.Drawing.Size(30, ResourceTables.GetInt(107));
        copyBtn.TabIndex = ResourceTables.GetInt(15);
        copyBtn.UseVisualStyleBackColor = false;
        copyBtn.Click += new System.EventHandler(CopyClickHandler);
        // 
        // thumbnailPanel
        // 
        thumbnailPanel.BackColor = System.Drawing.Color.Transparent;
        thumbnailPanel.Controls.Add(label1);
        thumbnailPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        thumbnailPanel.Location = new System.Drawing.Point(0, ResourceTables.GetInt(107));
        thumbnailPanel.Margin = new System.Windows.Forms.Padding(0);
        thumbnailPanel.Name = EmbeddedResourceTable.LookupString(13364);
        thumbnailPanel.Size = new System.Drawing.Size(ResourceTables.GetInt(109), ResourceTables.GetInt(34));
        thumbnailPanel.TabIndex = ResourceTables.GetInt(26);
        thumbnailPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(ChildControlAdded);
        thumbnailPanel.ControlRemoved += new System.Windows.Forms.ControlEventHandler(ChildControlRemoved);
        thumbnailPanel.MouseHover += new System.EventHandler(ResetColorWhenHovering);
        // 
        // tableThmbnail
        // 
        tableThmbnail.BackColor = System.Drawing.Color.Transparent;
        tableThmbnail.Dock = System.Windows.Forms.DockStyle.Fill;
        tableThmbnail.Location = new System.Drawing.Point(0, ResourceTables.GetInt(107));
        tableThmbnail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        tableThmbnail.Name = EmbeddedResourceTable.LookupString(13339);
        tableThmbnail.Size = new System.Drawing.Size(ResourceTables.GetInt(109), ResourceTables.GetInt(34));
        tableThmbnail.DoubleClick += new System.EventHandler(EditClickHandler);
        tableThmbnail.MouseHover += new System.EventHandler(ResetColorWhenHovering);
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.BackColor = System.Drawing.Color.Transparent;
        label1.Dock = System.Windows.Forms.DockStyle.Right;
        label1.Font = new System.Drawing.Font(EmbeddedResourceTable.LookupString(14611), ResourceTables.GetFloat(10), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        label1.ForeColor = System.Drawing.Color.White;
        label1.Location = new System.Drawing.Point(ResourceTables.GetInt(109), 0);
        label1.Name = EmbeddedResourceTable.LookupString(13772);
        label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
        label1.Size = new System.Drawing.Size(0, ResourceTables.GetInt(41));
        label1.TabIndex = ResourceTables.GetInt(9);
        label1.TextAlign = (System.Drawing.ContentAlignment)ResourceTables.GetInt(31);
        label1.MouseHover += new System.EventHandler(ResetColorWhenHovering);
        // 
        // ReportBlockView
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(ResourceTables.GetFloat(7), ResourceTables.GetFloat(8));
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.Color.Black;
        BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        Controls.Add(thumbnailPanel);
        Controls.Add(infoLabelPanel);
        Name = EmbeddedResourceTable.LookupString(9916);
        Size = new System.Drawing.Size(ResourceTables.GetInt(109), ResourceTables.GetInt(112));
        infoLabelPanel.ResumeLayout(false);
        infoLabelPanel.PerformLayout();
        panel1.ResumeLayout(false);
        thumbnailPanel.ResumeLayout(false);
        thumbnailPanel.PerformLayout();
        ResumeLayout(false);
    }
}
