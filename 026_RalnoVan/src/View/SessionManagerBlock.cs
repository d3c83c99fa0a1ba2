/*
 * A custom-painted tile that shows one session's name, device, frequency range, duration and time
 * span, with delete and rename buttons and a right-click menu that offers the same two actions.
 * The constructor resolves a StyleProvider from the dependency-injection kernel. ApplyColorScheme
 * and RefreshImageScheme copy its colours and images into fields and buttons, and OnPaint draws
 * from those fields. The text fields stay null until SetSessionInfo copies them in. Setting
 * Selected recolours the border and background. Delete and rename requests from the buttons or the
 * menu all leave through the same two public event fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using Ninject;

namespace RalnoVan.View {
  public class SessionManagerBlock : UserControl {
    public Button _btnDelete;
    public Button _btnRename;
    private System.ComponentModel.IContainer components;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem _deleteToolStripMenuItem;
    private ToolStripMenuItem _renameToolStripMenuItem;
    private Color _borderColor;
    private string _deviceName;
    private string _duration;
    private string _frequencyRange;
    /// <summary>
    /// Drives two things: whether OnPaint shows the delete button, and whether the context menu's
    /// Delete item is enabled when it opens.
    /// </summary>
    private bool _isDeletable;
    /// <summary>
    /// When true, OnPaint draws the red dot in the bottom-right corner; RefreshColorScheme also
    /// reads it to pick the info text colour.
    /// </summary>
    private bool _isLiveFlag;
    /// <summary>
    /// Set to false in AssignColors and read only by RefreshColorScheme.
    /// </summary>
    private bool _isLive;
    private Color _mouseHoverColor;
    private Color _foreColor;
    private Color _infoColor;
    /// <summary>
    /// Rebuilt on every resize so its gradient lines up with the dot drawn near the bottom-right
    /// corner.
    /// </summary>
    private System.Drawing.Drawing2D.LinearGradientBrush _liveBrush;

    //store data
    private bool _selected;
    private Color _selectedBorderColor;
    private Color _selectedColor;
    private int _sessionId;
    private string _sessionName;
    private string _timeSpan;
    private readonly StyleProvider _styleProvider;
    private Color _itemBackcolor;
    /// <summary>
    /// Regular font for the four info lines; the bold font below is used only for the session name.
    /// </summary>
    private Font _itemFont = new Font("Arial", 8.25f, FontStyle.Regular);
    private Font _itemSubFont = new Font("Arial", 10f, FontStyle.Bold);
    /// <summary>
    /// Lets RefreshColorScheme marshal itself onto the UI thread through Invoke.
    /// </summary>
    private delegate void SelectedChangedHandler();

        
    public bool ItsIsDeletable => _isDeletable;

    public bool ItsLiveFlag {
      get { return _isLiveFlag; }
      set { _isLiveFlag = value; }
    }

    public int ItsSessionId => _sessionId;

    public string ItsSessionName => _sessionName;

    /// <summary>
    /// The setter recolours the border and background through RefreshColorScheme, so it may be
    /// assigned from a worker thread.
    /// </summary>
    public bool Selected {
      get { return _selected; }
      set{
        _selected = value;
        RefreshColorScheme();
      }
    }

    /// <summary>
    /// InitializeComponent must run first, because ApplyColorScheme and RefreshImageScheme write to
    /// the two buttons it creates. _styleProvider must be resolved before those two calls as well.
    /// AssignColors then starts the tile in the unselected look.
    /// </summary>
    public SessionManagerBlock() {
      InitializeComponent();
      _styleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();
      RefreshImageScheme();
      ApplyColorScheme();
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
      AssignColors();
    }

    /// <summary>
    /// Re-reads the provider after a scheme change. ApplyColorScheme sets BackColor to the normal
    /// back colour even for a selected block, while the border keeps the selected colour.
    /// </summary>
    public void ResetColorScheme() {
      ApplyColorScheme();
      RefreshImageScheme();
    }

    private void ApplyColorScheme() {
      // The selected-item back colour is used here as the fill of the 30-pixel header strip that
      // OnPaint draws behind the name.
      _itemBackcolor = _styleProvider.ItsDisplayColorScheme.ItsSelectedItemBackColor;
      _foreColor = _styleProvider.ItsDisplayColorScheme.ItsForeColor;
      _infoColor = _foreColor;
      _mouseHoverColor = _styleProvider.ItsDisplayColorScheme.ItsMouseHoverBackColor;
      BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
      _borderColor = _styleProvider.ItsDisplayColorScheme.ItsBorderColor;
      _selectedColor = _styleProvider.ItsDisplayColorScheme.ItsTimespanPlayColor;
      _selectedBorderColor = _selected ? _selectedColor : _borderColor;
      _btnDelete.FlatAppearance.MouseOverBackColor = _mouseHoverColor;
      _btnRename.FlatAppearance.MouseOverBackColor = _mouseHoverColor;
    }

    private void RefreshImageScheme()
    {
      _btnDelete.BackgroundImage = _styleProvider.ItsDispalyImageScheme.ItsTrashcanImage;
      _btnRename.BackgroundImage = _styleProvider.ItsDispalyImageScheme.ItsPencilImage;
    }

    /// <summary>
    /// Only copies values and does not invalidate, so a block that is already visible shows new
    /// data only after its next repaint.
    /// </summary>
    public void SetSessionInfo( SessionViewData data ) {
      _sessionId = data.ItsSessionId;
      _sessionName = data.ItsSessionName;
      _deviceName = data.ItsDeviceName;
      _duration = data.ItsDuration;
      _timeSpan = data.ItsTimeSpan;
      _isDeletable = data.ItsIsDeletable;
      _isLiveFlag = data.ItsIsLiveDataFlag;
      _frequencyRange = data.ItsFrequencyRange;
    }

    protected override void OnMouseEnter(EventArgs e) {
      BackColor = _styleProvider.ItsDisplayColorScheme.ItsMouseHoverBackColor;
      base.OnMouseEnter(e);
    }

    /// <summary>
    /// Restores the normal back colour even when the block is selected, so a selected block loses
    /// its selected background until Selected is assigned again.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e) {
      BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
      base.OnMouseLeave(e);
    }

    /// <summary>
    /// Right-clicks open the menu at the cursor, converted to screen coordinates. The Delete item
    /// is re-enabled or disabled from _isDeletable on every opening. Left clicks reach the view
    /// through the Click event.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e) {
      if (e.Button == MouseButtons.Right) {
        var capturePoint = PointToScreen(e.Location);
        _deleteToolStripMenuItem.Enabled = _isDeletable;
        contextMenuStrip.Show(capturePoint);
      }
      base.OnMouseUp(e);
    }

    /// <summary>
    /// Draws, in order: the 30-pixel header fill, a 5-pixel border, the trimmed name at (5,9), the
    /// info lines, and the live dot. The delete button's visibility is also updated here on each
    /// paint.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
      Graphics g = e.Graphics;
      g.SmoothingMode = SmoothingMode.AntiAlias;
      using (Brush brush = new SolidBrush(_itemBackcolor))
        e.Graphics.FillRectangle(brush, ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, 30);

      //create the box around this box
      using (var borderPen = new Pen( _selectedBorderColor, 5)) {
        e.Graphics.DrawRectangle(borderPen, ClientRectangle);
      }

      //name of session
      using (Brush textBrush = new SolidBrush(_foreColor)) {
        var sessionName = TrimStringToFitDisplayWidth(ItsSessionName, _itemSubFont, e.Graphics);
        e.Graphics.DrawString(sessionName, _itemSubFont, textBrush, 5, 9);
      }

      string itemInfo = _frequencyRange;

      //info for session
      using (Brush infoBrush = new SolidBrush(_infoColor)) {
        // Info lines stack downward from y=32, each one offset by the measured height of the
        // previous line plus 3. If every line measures 14 pixels, the lines start at 32, 49, 66
        // and 83.
        float dataPosition = 32;
        e.Graphics.DrawString(_deviceName, _itemFont, infoBrush, 5, dataPosition);         
        dataPosition += e.Graphics.MeasureString(_deviceName, _itemFont).Height + 3;
        e.Graphics.DrawString(itemInfo, _itemFont, infoBrush, 5, dataPosition);                   
        dataPosition += e.Graphics.MeasureString(itemInfo, _itemFont).Height + 3;
        e.Graphics.DrawString(_duration, _itemFont, infoBrush, 5, dataPosition);             
        dataPosition += e.Graphics.MeasureString(_duration, _itemFont).Height + 3;
        e.Graphics.DrawString(_timeSpan, _itemFont, infoBrush, 5, dataPosition);               
      }

      //draw colored dot when this connection is live
      if (_isLiveFlag) {
        // A 17-pixel dot placed 23 pixels in from the right and bottom edges; on the default
        // 140×100 tile it starts at (117,77).
        e.Graphics.FillEllipse(_liveBrush, Width - 23, Height - 23, 17, 17);
      }

      _btnDelete.Visible = _isDeletable;

      base.OnPaint(e);
    }

    /// <summary>
    /// Removes one trailing character at a time and re-measures until the text fits within Width −
    /// 34 − the width of "...". It appends "..." only if something was removed. For example, with a
    /// width of 140 and an ellipsis 12 pixels wide, the text must fit in 94 pixels. Null or empty
    /// text is returned unchanged.
    /// </summary>
    private String TrimStringToFitDisplayWidth( string str, Font font, Graphics g ) {
      var elipsessing = false;

      var elipsesSize = g.MeasureString("...", font);

      while( true ) {
        var size = g.MeasureString(str, font);
        if( !string.IsNullOrEmpty(str) && size.Width > Width - 34 - elipsesSize.Width ) {
          elipsessing = true;
          str = str.Remove(str.Length - 1);
        }else {
          break;
        }
      }

      if( elipsessing ) {
        str += "...";
      }
      return str;
    }

    /// <summary>
    /// The menu items and the buttons raise the same events, so a subscriber cannot tell which
    /// control was used.
    /// </summary>
    private void _deleteToolStripMenuItem_Click(object sender, EventArgs e) {
      SessionBlockDeletedEvent.Raise(this, EventArgs.Empty);
    }

    private void _renameToolStripMenuItem_Click(object sender, EventArgs e) {
      SessionBlockRenameEvent.Raise(this, EventArgs.Empty);
    }

    public RegisteredEventHandler<EventArgs> SessionBlockDeletedEvent = new RegisteredEventHandler<EventArgs>();

    private void ItsBtnDelete_Click(object sender, EventArgs e) {
      SessionBlockDeletedEvent.Raise(this, EventArgs.Empty);
    }

    public RegisteredEventHandler<EventArgs> SessionBlockRenameEvent = new RegisteredEventHandler<EventArgs>();

    private void ItsBtnRename_Click(object sender, EventArgs e) {
      SessionBlockRenameEvent.Raise(this, EventArgs.Empty);
    }

    /// <summary>
    /// Starts the tile unselected: info text in the fore colour and the border in the normal
    /// colour.
    /// </summary>
    private void AssignColors() {
      _infoColor = _foreColor;
      _selectedBorderColor = _borderColor;
      _isLive = false;
    }
        
    //  This Method Can Be Called From Any Thread
    private void RefreshColorScheme() {
      if( InvokeRequired ) {
         var asyncUpdateView = new SelectedChangedHandler(RefreshColorScheme);
        Invoke(asyncUpdateView);
        return;
      }

      // Info text takes the header fill colour only when _isLive is set and _isLiveFlag is not;
      // otherwise it uses the fore colour.
      _infoColor = _isLive && !_isLiveFlag ? _itemBackcolor : _foreColor;
      _selectedBorderColor = _selected ? _selectedColor : _borderColor;
      BackColor = _selected ? _styleProvider.ItsDisplayColorScheme.ItsSelectedItemBackColor :  _styleProvider.ItsDisplayColorScheme.ItsBackColor;     
    }

    protected override void OnResize(EventArgs e) {
      base.OnResize(e);
      // The gradient runs from Height−8 up to Height−25, which spans the dot drawn from Height−23
      // to Height−6.
      _liveBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(Width - 8, Height - 8), new Point(Width - 8, Height - 25), Color.FromArgb(190, 0, 0), Color.FromArgb(220, 0, 0));
    }

    protected override void Dispose(bool disposing) {
      // components owns the context menu, so disposing it also disposes the menu.
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Both buttons are anchored top-right, so they follow the right edge when the view widens the
    /// block.
    /// </summary>
    private void InitializeComponent() {
      components = new System.ComponentModel.Container();
      _btnDelete = new Button();
      _btnRename = new Button();
      contextMenuStrip = new ContextMenuStrip(components);
      _deleteToolStripMenuItem = new ToolStripMenuItem();
      _renameToolStripMenuItem = new ToolStripMenuItem();
      SuspendLayout();
      // 
      // _btnDelete
      // 
      _btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _btnDelete.BackColor = Color.Transparent;
      _btnDelete.BackgroundImageLayout = ImageLayout.Zoom;
      _btnDelete.Cursor = Cursors.Default;
      _btnDelete.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
      _btnDelete.FlatAppearance.BorderSize = 0;
      _btnDelete.FlatStyle = FlatStyle.Flat;
      _btnDelete.Location = new Point(117, 71);
      _btnDelete.Name = nameof(_btnDelete);
      _btnDelete.Size = new Size(20, 26);
      _btnDelete.TabIndex = 0;
      _btnDelete.UseVisualStyleBackColor = false;
      _btnDelete.Click += new EventHandler(ItsBtnDelete_Click);
      // 
      // _btnRename
      // 
      _btnRename.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _btnRename.BackColor = Color.Transparent;
      _btnRename.BackgroundImageLayout = ImageLayout.Center;
      _btnRename.Cursor = Cursors.Default;
      _btnRename.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
      _btnRename.FlatAppearance.BorderSize = 0;
      _btnRename.FlatStyle = FlatStyle.Flat;
      _btnRename.Location = new Point(111, 3);
      _btnRename.Name = nameof(_btnRename);
      _btnRename.Size = new Size(26, 29);
      _btnRename.TabIndex = 1;
      _btnRename.UseVisualStyleBackColor = false;
      _btnRename.Click += new EventHandler(ItsBtnRename_Click);
      // 
      // contextMenuStrip
      // 
      contextMenuStrip.Items.AddRange(new ToolStripItem[] { _deleteToolStripMenuItem, _renameToolStripMenuItem });
      contextMenuStrip.Name = nameof(contextMenuStrip);
      contextMenuStrip.Size = new Size(235, 136);
      // 
      // _renameToolStripMenuItem
      // 
      _renameToolStripMenuItem.Name = nameof(_renameToolStripMenuItem);
      _renameToolStripMenuItem.Size = new Size(234, 22);
      _renameToolStripMenuItem.Text = "Rename";
      _renameToolStripMenuItem.Click += new EventHandler(_renameToolStripMenuItem_Click);
      // 
      // _deleteToolStripMenuItem
      // 
      _deleteToolStripMenuItem.Name = nameof(_deleteToolStripMenuItem);
      _deleteToolStripMenuItem.Size = new Size(234, 22);
      _deleteToolStripMenuItem.Text = "Delete";
      _deleteToolStripMenuItem.Click += new EventHandler(_deleteToolStripMenuItem_Click);
      // 
      // SessionManagerBlock
      // 
      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      BackgroundImageLayout = ImageLayout.Center;
      Controls.Add(_btnRename);
      Controls.Add(_btnDelete);
      Cursor = Cursors.Default;
      Margin = new Padding(0, 5, 0, 0);
      Name = nameof(SessionManagerBlock);
      Size = new Size(140, 100);
      ResumeLayout(false);
    }
  }
}
