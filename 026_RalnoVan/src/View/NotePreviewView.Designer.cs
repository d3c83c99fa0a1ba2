namespace RalnoVan.View
{
    using RalnoVan.Diagnostics;
    using RalnoVan.Model;
    using RalnoVan.ReportBuilder;
    using Ninject;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Class used to present a preview of a note
    /// </summary>
    public class NotePreviewView : UserControl
{
    private Note _itsSelectedNote;

    /// <summary>
    /// Colors to use for this view
    /// </summary>
    protected RalnoVan.Chrome.StyleProvider _styleProvider;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox _annotationImage;
    private System.Windows.Forms.Label _filterBox;
    private System.Windows.Forms.Label _noteBox;
    private System.Windows.Forms.Panel _annotationImageContainer;

    /// <summary>
    /// Gets or sets the selected note
    /// </summary>
    public Note ItsSelectedNote
    {
        get
        {
            return _itsSelectedNote;
        }

        set
        {
            _itsSelectedNote = value;
            this.UpdateView();
        }
    }

    /// <summary>
    /// Delegate for handling refresh of the UI data
    /// </summary>
    private delegate void UpdateViewDelegate();
/// <summary>
/// Constructer
/// </summary>
public NotePreviewView()
{
    this.InitializeComponent();
    this.InitializeValues();
}
/// <summary>
/// Clean up any resources being used.
/// </summary>
/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
protected override void Dispose(bool disposing)
{
    if(disposing)
    {
        var components = this.components;
        if(components != null)
            components.Dispose();
    }

    this.HandleControlEvents(false);

    base.Dispose(disposing);
}
/// <summary>
/// Setup values for run time.
/// </summary>
private void InitializeValues()
{
    this._styleProvider = Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<RalnoVan.Chrome.StyleProvider>();
    this.ResetUIColors();

    this._filterBox.Text = string.Empty;
    this._noteBox.Text = string.Empty;
            
    this.HandleControlEvents(true);
}

/// <summary>
/// Tie events to this form.
/// </summary>
private void HandleControlEvents(bool add)
{
    if(add)
    {
        this._annotationImageContainer.Paint += new PaintEventHandler(HandlePaintEvent);
        this._noteBox.Resize                 += new System.EventHandler(HandleResizeEvent);

        foreach(Control ctrl in this._annotationImageContainer.Controls)
        {
            ctrl.Click += new EventHandler(HandleGotFocusEvent);
        }
    }
    else
    {
        this._annotationImageContainer.Paint -= new PaintEventHandler(HandlePaintEvent);
        this._noteBox.Resize -= new System.EventHandler(HandleResizeEvent);

        foreach(Control ctrl in this._annotationImageContainer.Controls)
        {
            ctrl.Click -= new EventHandler(HandleGotFocusEvent);
        }
    }
}

protected override void OnLoad(EventArgs e)
{
    base.OnLoad(e);

    _filterBox.Width = _annotationImageContainer.Width;
    _annotationImage.Width = _annotationImageContainer.Width;

    _noteBox.MinimumSize = new Size(_annotationImageContainer.Width, 0);
    _noteBox.MaximumSize = new Size(_annotationImageContainer.Width, 0);
    _noteBox.Width = _annotationImageContainer.Width;
}

/// <summary>
/// Resize the note text box as necessary if the vertical scroll bar is added/removed
/// </summary>
private void HandleResizeEvent(object sender, EventArgs e)
{
    //Determine if a vertical scrollbar has been or needs to be drawn
    bool scrollpresent = _annotationImageContainer.VerticalScroll.Visible;

    int newWidth = (scrollpresent) ? _annotationImageContainer.Width - SystemInformation.VerticalScrollBarWidth : _annotationImageContainer.Width;

    if(_noteBox.Width == newWidth)
        return;

    _noteBox.MinimumSize = new Size(newWidth, 0);
    _noteBox.MaximumSize = new Size(newWidth, 0);

    _noteBox.Width = newWidth;
}

/// <summary>
/// Add a border around the view
/// </summary>
/// <param name="sender">Event sender</param>
/// <param name="e">Paint event arguments</param>
private void HandlePaintEvent(object sender, PaintEventArgs e)
{
    using(Pen border = new Pen(_styleProvider.ItsDisplayColorScheme.ItsBorderColor, 2))
    {
        e.Graphics.DrawRectangle(border,
                                    _annotationImageContainer.Location.X,
                                    _annotationImageContainer.Location.Y,
                                    _annotationImageContainer.Width,
                                    _annotationImageContainer.Height);
    }
}

/// <summary>
/// Give the annotation container the focus of the form.  This forces the controls inside the container
/// to remove their highlights.
/// </summary>
private void HandleGotFocusEvent(object sender, EventArgs e)
{
    _annotationImageContainer.Focus();
}

/// <summary>
/// Reset local view properties to match selected style 
/// </summary>
public void ResetColorScheme()
{
    this.ResetUIColors();
}

/// <summary>
/// This method resets the view's colors to match the selected color scheme
/// </summary>
private void ResetUIColors()
{
    this.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
    this._annotationImageContainer.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
    this._annotationImageContainer.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsForeColor;
    this._filterBox.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsForeColor;
    this._noteBox.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsForeColor;
}

/// <summary>
/// Refresh the UI to reset any data displayed.
/// </summary>
private void UpdateView()
{
    if(this.InvokeRequired)
    {
        this.Invoke(new UpdateViewDelegate(UpdateView));
                
        return;
    }

    this.CleanView();

    if(_itsSelectedNote == null)
        return;

    _filterBox.Text = this.ItsSelectedNote.ItsName;
    _noteBox.Text   = this.ItsSelectedNote.ItsNote;
        
    if(this.ItsSelectedNote.ItsImage != null)
    {
        _annotationImage.Visible = true;

        int width = _annotationImage.Width - _annotationImage.Padding.Left - _annotationImage.Padding.Right;
        int height = _annotationImage.Height - _annotationImage.Padding.Top - _annotationImage.Padding.Bottom;

        _annotationImage.Image = ImageUtilities.ScaleImageProportionally(width, height, (Image)_itsSelectedNote.ItsImage);
    }
    else
    {
        _annotationImage.Visible = false;
    }
}

/// <summary>
/// Disable this view by cleaning the view of data
/// </summary>
private void CleanView()
{
    _filterBox.Text = string.Empty;
    _noteBox.Text   = string.Empty;
        
    _annotationImage.Image = null;
}
        #region Designer generated set up code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
{
    this._annotationImage = new System.Windows.Forms.PictureBox();
    this._filterBox = new System.Windows.Forms.Label();
    this._noteBox = new System.Windows.Forms.Label();
    this._annotationImageContainer = new System.Windows.Forms.Panel();
    ((System.ComponentModel.ISupportInitialize)(this._annotationImage)).BeginInit();
    this.SuspendLayout();
    //
    // _annotationImage
    //
    this._annotationImage.Dock = System.Windows.Forms.DockStyle.Top;
    this._annotationImage.BackColor = System.Drawing.Color.Transparent;
    this._annotationImage.Location = new System.Drawing.Point(0, 23);
    this._annotationImage.Name = "_annotationImage";
    this._annotationImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
    this._annotationImage.Size = new System.Drawing.Size(250, 138);
    this._annotationImage.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
    this._annotationImage.TabIndex = 0;
    this._annotationImage.TabStop = false;
    //
    // _filterBox
    //
    this._filterBox.Dock = System.Windows.Forms.DockStyle.Top;
    this._filterBox.BackColor = System.Drawing.Color.Transparent;
    this._filterBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this._filterBox.Location = new System.Drawing.Point(0, 0);
    this._filterBox.Name = "_filterBox";
    this._filterBox.Size = new System.Drawing.Size(250, 23);
    this._filterBox.TabIndex = 1;
    this._filterBox.Text = "_filterBox";
    this._filterBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    //
    // _noteBox
    //
    this._noteBox.AutoSize = true;
    this._noteBox.Dock = System.Windows.Forms.DockStyle.Top;
    this._noteBox.BackColor = System.Drawing.Color.Transparent;
    this._noteBox.Location = new System.Drawing.Point(0, 161);
    this._noteBox.MaximumSize = new System.Drawing.Size(250, 0);
    this._noteBox.MinimumSize = new System.Drawing.Size(250, 0);
    this._noteBox.Name = "_noteBox";
    this._noteBox.Padding = new System.Windows.Forms.Padding(10, 5, 10, 0);
    this._noteBox.Size = new System.Drawing.Size(250, 18);
    this._noteBox.TabIndex = 2;
    this._noteBox.Text = "_noteBox";
    //
    // _annotationImageContainer
    //
    this._annotationImageContainer.AutoSize = false;
    this._annotationImageContainer.AutoScroll = true;
    this._annotationImageContainer.Dock = System.Windows.Forms.DockStyle.Fill;
    this._annotationImageContainer.Location = new System.Drawing.Point(0, 0);
    this._annotationImageContainer.Name = "_annotationImageContainer";
    this._annotationImageContainer.Size = new System.Drawing.Size(250, 353);
    this._annotationImageContainer.Controls.Add(this._noteBox);
    this._annotationImageContainer.Controls.Add(this._annotationImage);
    this._annotationImageContainer.Controls.Add(this._filterBox);
    //
    // NotePreviewView
    //
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.AutoSize = true;
    this.BackColor = System.Drawing.Color.Black;
    this.Controls.Add(this._annotationImageContainer);
    this.ForeColor = System.Drawing.Color.White;
    this.Name = "NotePreviewView";
    this.Size = new System.Drawing.Size(250, 353);
    ((System.ComponentModel.ISupportInitialize)(this._annotationImage)).EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
}
        #endregion
}
}
