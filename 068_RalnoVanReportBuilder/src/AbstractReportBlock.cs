/*
 * A Windows Forms base control for one block in a report builder side bar, with a title bar
 * holding snap, edit and delete buttons above a thumbnail panel. When dragging is enabled, a press
 * on the title bar or its panel snapshots the block into a half-transparent borderless form that
 * follows the mouse. On release, the block is moved among the table container's controls by
 * comparing the drag point with each sibling's position. Subclasses override the XML writers, the
 * property editor and Resnap. The drag form is static, so all blocks share the one built by the
 * most recent constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;
using RalnoVan.View;
using ReportBuilderView = RalnoVan.ReportBuilder.View.ReportBuilderSideBarView;

namespace RalnoVan.ReportBuilder
{
  public abstract class AbstractReportBlock : UserControl
  {
    #region Private data fields

    /// <summary>
    /// Snapshot of the block shown in the drag form; it is created at the block's size on the first
    /// press and reused after that.
    /// </summary>
    private Bitmap itsPanelDisplay;
    /// <summary>
    /// Previous mouse event; MouseMove measures its movement from this.
    /// </summary>
    private MouseEventArgs itsLastMouseClick;
    /// <summary>
    /// Static field, reassigned by every constructor, so every instance ends up using the newest
    /// form.
    /// </summary>
    private static Form itsDragForm;
    private string itsTitle;
    /// <summary>
    /// Index of the dragged block in the table container, or -1 when the pressed block is not one
    /// of its controls.
    /// </summary>
    private int itsSourceIndex;
    private System.ComponentModel.IContainer components;

    #endregion

    #region Constructors

    protected AbstractReportBlock(ReportBuilderView rp, IReportable itsBaseView, bool enableDragDrop)
    {
      ItsBaseView = itsBaseView;
      InitializeComponent();

      ItsEnableDragDrop = enableDragDrop;

      // The designer gives the title bar panel a hand cursor; without drag support it is reset to
      // an arrow and no mouse handlers are attached.
      if(enableDragDrop)
      {
        MouseMove += new MouseEventHandler( AbstractReportBlock_MouseMove );        
        MouseDown += new MouseEventHandler( AbstractReportBlock_MouseDown );        
        MouseUp += new MouseEventHandler( AbstractReportBlock_MouseUp );
        
        itsTitleBar.MouseMove += new MouseEventHandler( itsTitleBar_MouseMove );        
        itsTitleBar.MouseDown += new MouseEventHandler( itsTitleBar_MouseDown );        
        itsTitleBar.MouseUp += new MouseEventHandler( itsTitleBar_MouseUp );
        
        itsTitleBarPanel.MouseMove += new MouseEventHandler( itsButtonPanel_MouseMove );        
        itsTitleBarPanel.MouseDown += new MouseEventHandler( itsButtonPanel_MouseDown );        
        itsTitleBarPanel.MouseUp += new MouseEventHandler( itsButtonPanel_MouseUp );
      }
      else
      {
        itsTitleBar.Cursor = Cursors.Arrow;
        itsTitleBarPanel.Cursor = Cursors.Arrow;
      }

      ItsReportBuilderView = rp;

      itsDragForm = new Form();
      itsDragForm.Opacity = .5;
      itsDragForm.FormBorderStyle = FormBorderStyle.None;
      itsDragForm.StartPosition = FormStartPosition.Manual;
      
      // Double buffering keeps the block from flickering while the container is invalidated on
      // every drag move.
      this.SetStyle( ControlStyles.UserPaint |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.DoubleBuffer, true );

      itsValueLabel.ForeColor = RalnoVan.View.ColorSchemes.Instance.ItsDisplayScheme.LabelForeColor;
      itsValueLabel.BackColor = RalnoVan.View.ColorSchemes.Instance.ItsDisplayScheme.GraphBackColor;      
    }

    #endregion

    #region Protected and private properties

    public Point DragPoint { get; private set; }

    public IReportable ItsBaseView { get; set; }

    public virtual string ItsDefaultDescription
    {
      get { return ItsBaseView.ItsReportData.ItsDefaultDescription; }
    }

    /// <summary>
    /// Set only by presses on the title bar or its panel. A press on the block body shows the drag
    /// form, but the form does not move.
    /// </summary>
    public bool ItsDragState { get; private set; }

    protected bool ItsEnableDragDrop { get; set; }

    public virtual string ItsHtmlDescription { get; set; }

    int ItsSourceIndex
    {
      get { return itsSourceIndex; }
      set { itsSourceIndex = value; }
    }

    protected ReportBuilderView ItsReportBuilderView { get; private set; }    

    public string ItsRtfDescription { get; set; }

    /// <summary>
    /// These sizes match the 316x100 designer size of the thumbnail panel.
    /// </summary>
    protected int ItsThumbnailHeight { get { return 100; } }

    protected int ItsThumbnailWidth { get { return 316; } }

    public virtual string ItsTitle
    {
      get { return itsTitle; }
      set
      {
        // An empty string is ignored and the previous title is kept; null passes this check.
        if(value != "")
        {
          itsTitle = value;
          itsTitleBar.Text = value;
        }
      }
    }

    #endregion

    #region Protected and private methods

    public void ShowSnapBtn(bool show)
    {
      itsButtonPanel.Controls.Remove(itsSnapButton);
    }

    #endregion

    #region Protected and Private methods

    #region Public virtual methods

    public virtual void WriteTemplateXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
    {}

    public virtual void WriteXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
    {}

    #endregion

    #region Virtual Snap/Delete/EditProperties methods

    protected virtual void EditPropertiesButton_Click(object sender, EventArgs e)
    {}

    /// <summary>
    /// With no base view the label keeps its old text, but the side bar is still refreshed.
    /// </summary>
    protected virtual void Resnap()
    {
      if(ItsBaseView != null)
        itsValueLabel.Text = ItsBaseView.ItsReportData.ItsTimestamp;

      ItsReportBuilderView.HandleAutoRefresh();
    }

    #endregion

    protected void ShowDeleteBtn(bool show)
    {
      itsButtonPanel.Controls.Remove(itsDeleteButton);
    }

    #region Drag/Drop

    private void AbstractReportBlock_MouseDown(object sender, MouseEventArgs e)
    {
      // The title bar and panel handlers forward through OnMouseDown, which raises this event with
      // the block itself as sender.
      var dragBlock = (AbstractReportBlock) sender;

      ItsSourceIndex = ItsReportBuilderView.ItsTableContainer.Controls.IndexOf(dragBlock);
      itsLastMouseClick = e;

      // Leaving here keeps the drag form hidden, and MouseUp then skips reordering.
      if(-1 == ItsSourceIndex)
        return;
      
      if(itsPanelDisplay == null)
        itsPanelDisplay = new Bitmap(dragBlock.Size.Width,dragBlock.Size.Height);

      dragBlock.DrawToBitmap(itsPanelDisplay, dragBlock.ClientRectangle);
      itsDragForm.BackgroundImage = itsPanelDisplay;

      // Container coordinates of the press, for example a block at (0,262) clicked at (40,10)
      // gives (40,272).
      DragPoint = new Point(dragBlock.Location.X + e.X, dragBlock.Location.Y + e.Y);

      itsDragForm.Size = dragBlock.Size;
      itsDragForm.ShowInTaskbar = false;
      itsDragForm.Location = computeLocation(e.Location, ItsSourceIndex);
      itsDragForm.LostFocus += new EventHandler(itsDragForm_LostFocus);
      itsDragForm.Show(); // so user can see entire block as it is dragged
    }

    private void AbstractReportBlock_MouseMove(object sender, MouseEventArgs e)
    {
      if(ItsDragState)
      {
        // Both points move by the same delta. A last event at (40,10) and a current one at (45,18)
        // shift them by (5,8).
        DragPoint = new Point(DragPoint.X + e.X - itsLastMouseClick.X,
          DragPoint.Y + e.Y - itsLastMouseClick.Y);

        itsDragForm.Location = new Point(itsDragForm.Location.X + e.X - itsLastMouseClick.X,
          itsDragForm.Location.Y + e.Y - itsLastMouseClick.Y);


        ItsReportBuilderView.ItsTableContainer.Invalidate();
      }
      
      // This is updated even when not dragging, so the first drag move is measured from the press.
      itsLastMouseClick = e;

    }

    private void AbstractReportBlock_MouseUp(object sender, MouseEventArgs e)
    {
      if(-1 != ItsSourceIndex)
      foreach(Control c in ItsReportBuilderView.ItsTableContainer.Controls)
      {
        bool isTarget;

        // The drag counts as upward only if the point is more than 3 px above the source's top.
        // Example with 128 px blocks at Y 0, 131 and 262, dragging the third to Y 150: block one
        // fails (150 > 64) and block two matches (150 <= 195), giving index 1.
        if(DragPoint.Y < ItsReportBuilderView.ItsTableContainer.Controls[ItsSourceIndex].Location.Y - 3)
          isTarget = DragPoint.Y <= c.Location.Y + c.Height / 2; // dragged upward: take position of the first block whose middle lies below the release point
        else
          isTarget = DragPoint.Y <= c.Location.Y + c.Height + 3 // dragged downward: take position of the mouse release target block
            || ItsReportBuilderView.ItsTableContainer.Controls.IndexOf(c) == ItsReportBuilderView.ItsTableContainer.Controls.Count - 1; // or the bottom position when released below all blocks

        if(!isTarget)
          continue;

        int index = ItsReportBuilderView.ItsTableContainer.Controls.IndexOf(c);
        // Fixed panels at the top can never be displaced. The loop moves on to the next sibling
        // instead.
        if(index < ItsReportBuilderView.ItsFixedPanelCount)
          continue;

        // SetChildIndex moves the source to the target index and shifts the blocks in between by
        // one.
        ItsReportBuilderView.ItsTableContainer.Controls.SetChildIndex(ItsReportBuilderView.ItsTableContainer.Controls[ItsSourceIndex], index);
        break;
      }

      // These steps run even when no reorder happened, so the drag form never stays visible after
      // release.
      itsDragForm.Hide();
      ItsReportBuilderView.ItsTableContainer.Invalidate();
      ItsReportBuilderView.HandleAutoRefresh();
    }

    #endregion
    
    void itsRemoveButton_Click(object sender, EventArgs e)
    {
      ItsReportBuilderView.RemovePanel(this);
    }

    private Point computeLocation(Point p, int fromIndex)
    {
      Point drag = p;
      // Builds a screen position for the drag form from the press point. It adds a fixed 50 px,
      // the height of the side bar's "tableLayoutPanel1" control and the parent form's top.
      drag.Y = drag.Y + (50 + ItsReportBuilderView.Controls["tableLayoutPanel1"].Height);
      if(ItsReportBuilderView.ParentForm != null)
        drag.Y = drag.Y + ItsReportBuilderView.ParentForm.Location.Y;

      // The row offset assumes every block is as tall as the dragged one, with a 3 px gap between
      // blocks.
      drag.Y = drag.Y + (ItsReportBuilderView.ItsTableContainer.Controls[fromIndex].Height + 3) * fromIndex;
      if(ItsReportBuilderView.ParentForm != null)
        drag.X = drag.X + (ItsReportBuilderView.ParentForm.Location.X + ItsReportBuilderView.ParentForm.Width);
      drag.X = drag.X - (ItsReportBuilderView.Width + 10);
      drag.Y = drag.Y - ItsReportBuilderView.ItsTableContainer.VerticalScroll.Value;
      drag.X = drag.X - ItsReportBuilderView.ItsTableContainer.HorizontalScroll.Value;
      return drag;
    }

    private void itsDragForm_LostFocus(object sender, EventArgs e)
    {
      // Hiding the form when it loses focus stops a stray drag image from lingering after a focus
      // change.
      itsDragForm.Hide();
    }

    void itsSnapButton_Click(object sender, EventArgs e)
    {
      Resnap();
    }

    private void ThumbnailPanel_ControlAdded(object sender, ControlEventArgs e)
    {
      // Thumbnails added by subclasses get the same hover focus behavior as the built-in parts,
      // and lose it again when removed.
      e.Control.MouseEnter += new EventHandler( AbstractReportBlock_MouseEnter );
    }

    private void ThumbnailPanel_ControlRemoved(object sender, ControlEventArgs e)
    {
      e.Control.MouseEnter -= new EventHandler( AbstractReportBlock_MouseEnter );
    }

    private void AbstractReportBlock_MouseEnter(object sender, EventArgs e)
    {
      // Focus moves to the table container only when the window already has focus, so hovering
      // never activates an inactive window.
      if(ParentForm.ContainsFocus)
        ItsReportBuilderView.ItsTableContainer.Focus();

    }

    private void itsTitleBar_MouseDown(object sender, MouseEventArgs e)
    {
      // The title bar and button panel handlers mark the drag and replay the event on the block,
      // so its own drag handlers do the work.
      ItsDragState = true;
      OnMouseDown(e);

    }

    private void itsTitleBar_MouseMove(object sender, MouseEventArgs e)
    {
      OnMouseMove(e);

    }

    private void itsTitleBar_MouseUp(object sender, MouseEventArgs e)
    {
      ItsDragState = false;
      OnMouseUp(e);

    }

    private void itsButtonPanel_MouseDown(object sender, MouseEventArgs e)
    {
      ItsDragState = true;
      OnMouseDown(e);

    }

    private void itsButtonPanel_MouseMove(object sender, MouseEventArgs e)
    {
      OnMouseMove(e);

    }

    private void itsButtonPanel_MouseUp(object sender, MouseEventArgs e)
    {
      ItsDragState = false;    
      OnMouseUp(e);
    }


    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }
    #endregion    

    /// <summary>
    /// Lays out a 28 px title bar docked at the top, with snap, edit and delete buttons docked
    /// right, over a 100 px thumbnail panel that fills the rest. Double-clicking the thumbnail
    /// panel also opens the property editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbstractReportBlock));
      this.itsTitleBar = new System.Windows.Forms.Label();
      this.itsEditPropertiesButton = new System.Windows.Forms.Button();
      this.itsSnapButton = new System.Windows.Forms.Button();
      this.itsDeleteButton = new System.Windows.Forms.Button();
      this.itsTitleBarPanel = new System.Windows.Forms.Panel();
      this.itsButtonPanel = new System.Windows.Forms.Panel();
      this.thumbnailPanel = new System.Windows.Forms.Panel();
      this.itsValueLabel = new System.Windows.Forms.Label();
      this.itsTitleBarPanel.SuspendLayout();
      this.itsButtonPanel.SuspendLayout();
      this.thumbnailPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // itsTitleBar
      // 
      this.itsTitleBar.AutoSize = true;
      this.itsTitleBar.BackColor = System.Drawing.Color.Transparent;
      this.itsTitleBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.itsTitleBar.Location = new System.Drawing.Point(3, 6);
      this.itsTitleBar.Name = "itsTitleBar";
      this.itsTitleBar.Size = new System.Drawing.Size(27, 13);
      this.itsTitleBar.TabIndex = 2;
      this.itsTitleBar.Text = "Title";
      this.itsTitleBar.MouseEnter += new System.EventHandler(AbstractReportBlock_MouseEnter);
      // 
      // itsEditPropertiesButton
      // 
      this.itsEditPropertiesButton.BackColor = System.Drawing.Color.Transparent;
      this.itsEditPropertiesButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("itsEditPropertiesButton.BackgroundImage")));
      this.itsEditPropertiesButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.itsEditPropertiesButton.Dock = System.Windows.Forms.DockStyle.Right;
	    this.itsEditPropertiesButton.FlatAppearance.BorderSize = 0;
      this.itsEditPropertiesButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
      this.itsEditPropertiesButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
      this.itsEditPropertiesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.itsEditPropertiesButton.Location = new System.Drawing.Point(30, 0);
      this.itsEditPropertiesButton.Name = "itsEditPropertiesButton";
      this.itsEditPropertiesButton.Size = new System.Drawing.Size(30, 28);
      this.itsEditPropertiesButton.TabIndex = 13;
      this.itsEditPropertiesButton.UseVisualStyleBackColor = false;
      this.itsEditPropertiesButton.Click += new System.EventHandler(this.EditPropertiesButton_Click);
      this.itsEditPropertiesButton.MouseEnter += new System.EventHandler(this.AbstractReportBlock_MouseEnter);
      // 
      // itsSnapButton
      // 
      this.itsSnapButton.BackColor = System.Drawing.Color.Transparent;
      this.itsSnapButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("itsSnapButton.BackgroundImage")));
      this.itsSnapButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.itsSnapButton.Dock = System.Windows.Forms.DockStyle.Right;
      this.itsSnapButton.FlatAppearance.BorderSize = 0;
      this.itsSnapButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
      this.itsSnapButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
      this.itsSnapButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.itsSnapButton.Location = new System.Drawing.Point(0, 0);
      this.itsSnapButton.Name = "itsSnapButton";
      this.itsSnapButton.Size = new System.Drawing.Size(30, 28);
      this.itsSnapButton.TabIndex = 14;
      this.itsSnapButton.UseVisualStyleBackColor = false;
      this.itsSnapButton.Click += new System.EventHandler(this.itsSnapButton_Click);
      this.itsSnapButton.MouseEnter += new System.EventHandler(this.AbstractReportBlock_MouseEnter);
      // 
      // itsDeleteButton
      // 
      this.itsDeleteButton.BackColor = System.Drawing.Color.Transparent;
      this.itsDeleteButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("itsDeleteButton.BackgroundImage")));
      this.itsDeleteButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.itsDeleteButton.Dock = System.Windows.Forms.DockStyle.Right;
      this.itsDeleteButton.FlatAppearance.BorderSize = 0;
      this.itsDeleteButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
      this.itsDeleteButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
      this.itsDeleteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.itsDeleteButton.ForeColor = System.Drawing.Color.Transparent;
      this.itsDeleteButton.Location = new System.Drawing.Point(60, 0);
	    this.itsDeleteButton.Margin = new System.Windows.Forms.Padding(0);
      this.itsDeleteButton.Name = "itsDeleteButton";
      this.itsDeleteButton.Size = new System.Drawing.Size(30, 28);
      this.itsDeleteButton.TabIndex = 12;
      this.itsDeleteButton.UseVisualStyleBackColor = false;
      this.itsDeleteButton.Click += new System.EventHandler(this.itsRemoveButton_Click);
      this.itsDeleteButton.MouseEnter += new System.EventHandler(this.AbstractReportBlock_MouseEnter);
      // 
      // itsTitleBarPanel
      // 
      this.itsTitleBarPanel.BackColor = System.Drawing.Color.Transparent;
      this.itsTitleBarPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("itsTitleBarPanel.BackgroundImage")));
      this.itsTitleBarPanel.Controls.Add(this.itsButtonPanel);
      this.itsTitleBarPanel.Controls.Add(this.itsTitleBar);
      this.itsTitleBarPanel.Cursor = System.Windows.Forms.Cursors.Hand;
      this.itsTitleBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.itsTitleBarPanel.Location = new System.Drawing.Point(0, 0);
      this.itsTitleBarPanel.Name = "itsTitleBarPanel";
      this.itsTitleBarPanel.Size = new System.Drawing.Size(316, 28);
      this.itsTitleBarPanel.TabIndex = 10;
      this.itsTitleBarPanel.MouseEnter += new System.EventHandler(this.AbstractReportBlock_MouseEnter);
      // 
      // itsButtonPanel
      // 
      this.itsButtonPanel.AutoSize = true;
      this.itsButtonPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.itsButtonPanel.Controls.Add(this.itsSnapButton);
      this.itsButtonPanel.Controls.Add(this.itsEditPropertiesButton);
      this.itsButtonPanel.Controls.Add(this.itsDeleteButton);
      this.itsButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
      this.itsButtonPanel.Location = new System.Drawing.Point(226, 0);
      this.itsButtonPanel.Name = "itsButtonPanel";
      this.itsButtonPanel.Size = new System.Drawing.Size(90, 28);
      this.itsButtonPanel.TabIndex = 3;
      this.itsButtonPanel.MouseEnter += new System.EventHandler(this.AbstractReportBlock_MouseEnter);
      // 
      // thumbnailPanel
      // 
      this.thumbnailPanel.BackColor = System.Drawing.Color.Transparent;
      this.thumbnailPanel.Controls.Add(this.itsValueLabel);
      this.thumbnailPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.thumbnailPanel.Location = new System.Drawing.Point(0, 28);
      this.thumbnailPanel.Margin = new System.Windows.Forms.Padding(0);
      this.thumbnailPanel.Name = "itsThumbnailPanel";
      this.thumbnailPanel.Size = new System.Drawing.Size(316, 100);
      this.thumbnailPanel.TabIndex = 11;
      this.thumbnailPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(ThumbnailPanel_ControlAdded);
      this.thumbnailPanel.ControlRemoved += new System.Windows.Forms.ControlEventHandler(ThumbnailPanel_ControlRemoved);
      this.thumbnailPanel.DoubleClick += new System.EventHandler(this.EditPropertiesButton_Click);
      this.thumbnailPanel.MouseEnter += new System.EventHandler(this.AbstractReportBlock_MouseEnter);
      // 
      // itsValueLabel
      // 
      this.itsValueLabel.AutoSize = true;
      this.itsValueLabel.BackColor = System.Drawing.Color.Transparent;
      this.itsValueLabel.Dock = System.Windows.Forms.DockStyle.Right;
      this.itsValueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.itsValueLabel.ForeColor = System.Drawing.Color.Gray;
      this.itsValueLabel.Location = new System.Drawing.Point(316, 0);
      this.itsValueLabel.Name = "itsValueLabel";
      this.itsValueLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.itsValueLabel.Size = new System.Drawing.Size(0, 13);
      this.itsValueLabel.TabIndex = 16;
      this.itsValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.itsValueLabel.MouseEnter += new System.EventHandler(this.AbstractReportBlock_MouseEnter);
      // 
      // AbstractReportBlock
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Black;
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.thumbnailPanel);
      this.Controls.Add(this.itsTitleBarPanel);
      this.Name = "AbstractReportBlock";
      this.Size = new System.Drawing.Size(316, 128);
      this.itsTitleBarPanel.ResumeLayout(false);
      this.itsTitleBarPanel.PerformLayout();
      this.itsButtonPanel.ResumeLayout(false);
      this.thumbnailPanel.ResumeLayout(false);
      this.thumbnailPanel.PerformLayout();
      this.ResumeLayout(false);

    }

    private Label itsTitleBar;
    private Button itsEditPropertiesButton;
    private Button itsSnapButton;
    private Button itsDeleteButton;
    /// <summary>
    /// Protected so subclasses can place their thumbnail content here.
    /// </summary>
    protected Panel thumbnailPanel;
    private Panel itsTitleBarPanel;
	private Panel itsButtonPanel;
    private Label itsValueLabel;

  }
}
