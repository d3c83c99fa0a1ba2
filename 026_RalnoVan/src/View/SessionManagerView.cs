/*
 * A scrolling, top-down list of SessionManagerBlock tiles that implements ISessionManagerView.
 * UpdateSessionsView rebuilds every tile from SessionViewData. It wires each tile's click, delete
 * and rename events to handlers that filter or confirm the action and then re-raise it on this
 * view's three public events. SetSelectedBlock highlights the tile whose id matches a session key.
 * Both public update methods marshal onto the UI thread. Tiles are stretched to the panel's width
 * after each rebuild and on every resize.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Interface;
using RalnoVan.Model.Interface;
using RalnoVan.Resources.Properties;
using Ninject;

namespace RalnoVan.View {
  public class SessionManagerView : UserControl, IDisposable, ISessionManagerView {
    private delegate void CreateTabPageHandler(ISessionInfo session);
    private delegate void UpdateSessionsViewHandler(List<SessionViewData> sessionInfos);

    private System.ComponentModel.IContainer components = null;
    private FlowLayoutPanel flowLayoutPanel1;
    
    private readonly StyleProvider _styleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();

    protected override CreateParams CreateParams {
      get {
        var cp = base.CreateParams;
        // With WS_EX_COMPOSITED, Windows paints this window and all its children together with
        // double buffering, which keeps the tiles from flickering while the list scrolls or is
        // rebuilt.
        cp.ExStyle |= 0x02000000; // WS_EX_COMPOSITED
        return cp;
      }
    }

    /// <summary>
    /// Raised only for left clicks, with the tile as sender.
    /// </summary>
    public RegisteredEventHandler<EventArgs> SessionBlockClicked = new RegisteredEventHandler<EventArgs>();
    /// <summary>
    /// Raised only after the user confirms deletion in a Yes/No box.
    /// </summary>
    public RegisteredEventHandler<EventArgs> SessionBlockDelete = new RegisteredEventHandler<EventArgs>();
    /// <summary>
    /// Carries the session id as the key and the new name as the value.
    /// </summary>
    public RegisteredEventHandler<SingleEventArgs<KeyValuePair<long, string>>> SessionBlockRename = new RegisteredEventHandler<SingleEventArgs<KeyValuePair<long, string>>>();

    public SessionManagerView() {
      InitializeComponent();
      ResetViewBackColor();
    }

    /// <summary>
    /// Because the class lists IDisposable again, calls made through IDisposable (such as a using
    /// block) reach this method. Calls made through Control or Component references go straight to
    /// the base Dispose and skip removing the tiles.
    /// </summary>
    public new void Dispose() {
      RemoveSessionBlocks();
      base.Dispose();
    }

    public void ResetColorScheme() {
      ResetViewBackColor();
      // The cast assumes the panel holds only SessionManagerBlock controls, which
      // UpdateSessionsView guarantees.
      foreach( SessionManagerBlock block in flowLayoutPanel1.Controls ) {
        block.ResetColorScheme();
      }
    }

    /// <summary>
    /// Selects every tile whose id equals the session key and deselects all the others. With tiles
    /// 3, 7 and 9 and key 7, only the middle tile ends up selected.
    /// </summary>
    public void SetSelectedBlock(ISessionInfo session ) {
      if( InvokeRequired ) {
        var asyncUpdateView = new CreateTabPageHandler( SetSelectedBlock );
        Invoke(asyncUpdateView, session);
        return;
      }
      for( var i = 0; i < flowLayoutPanel1.Controls.Count; i++ ) {
        SessionManagerBlock block = flowLayoutPanel1.Controls[i] as SessionManagerBlock;
        if( block != null ) {
          if( block.ItsSessionId == session.ItsKey ) {
            block.Selected = true;
          }else {
            block.Selected = false;
          }
        }
      }
    }

    /// <summary>
    /// The old tiles are always removed first, so both a null list and an empty list leave the
    /// panel empty. Each new tile gets its data before it is added to the panel. Widths are
    /// adjusted once all the tiles are in place.
    /// </summary>
    public void UpdateSessionsView( List<SessionViewData> sessionInfos ) {
      if( InvokeRequired ) {
        var asyncUpdateView = new UpdateSessionsViewHandler(UpdateSessionsView);
        Invoke(asyncUpdateView, sessionInfos);
        return;
      }

      RemoveSessionBlocks();

      if( sessionInfos == null ) {
        return;
      }

      foreach( var info in sessionInfos ) {
        var block = new SessionManagerBlock();
        block.SetSessionInfo(info);
        block.Click += SessionBlock_Click;
        block.SessionBlockDeletedEvent.ItsEvent += new EventHandler<EventArgs>(SessionBlock_Deleted);
        block.SessionBlockRenameEvent.ItsEvent += new EventHandler<EventArgs>(SessionBlock_Rename);
        flowLayoutPanel1.Controls.Add(block);
      }

      AdjustWidthOfAllBlocks();
    }

    protected override void OnResize(EventArgs e) {
      // Resizes the tiles before the base handler runs, so they already have their new widths when
      // layout happens.
      AdjustWidthOfAllBlocks();
      base.OnResize(e);
    }

    private void RemoveSessionBlocks() {
      // flowLayoutPanel1.Controls.Clear() doesn't unregister events.
      var removed = new List<SessionManagerBlock>();
      foreach(var block in flowLayoutPanel1.Controls) {
        var sessionBlock = (SessionManagerBlock)block;
        removed.Add(sessionBlock);
        sessionBlock.Click -= SessionBlock_Click;
        sessionBlock.SessionBlockDeletedEvent.ItsEvent -= SessionBlock_Deleted;
        sessionBlock.SessionBlockRenameEvent.ItsEvent -= SessionBlock_Rename;
      }
      flowLayoutPanel1.Controls.Clear();
      foreach(var removedBlock in removed) {
        removedBlock.Dispose();
      }
    }

    /// <summary>
    /// Opens a modal editor with the current name. Only OK raises SessionBlockRename; the int id is
    /// widened to the long key.
    /// </summary>
    private void SessionBlock_Rename(object sender, EventArgs e) {
      var sessionBlock = sender as SessionManagerBlock;

      if(sessionBlock == null) {
        return;
      }

      using( var form = new SessionEditForm(sessionBlock.ItsSessionName) ) {
        if( form.ShowDialog() == DialogResult.OK ) {
          string name = form.ItsNewSessionName;
          SessionBlockRename.Raise(sender, new SingleEventArgs<KeyValuePair<long, string>>(new KeyValuePair<long, string>(sessionBlock.ItsSessionId, name)));
        }
      }
    }

    private void AdjustWidthOfAllBlocks() {
      for( int i=0; i<flowLayoutPanel1.Controls.Count; i++ ) {
        // The width is the parent's width, minus 20 when the vertical scroll bar shows, minus the
        // 8+8 padding. For a parent 462 pixels wide with the scroll bar visible, that gives 426.
        // Each tile keeps its height.
        flowLayoutPanel1.Controls[i].ClientSize = new System.Drawing.Size((flowLayoutPanel1.Parent.Width - (flowLayoutPanel1.VerticalScroll.Visible ? 20 : 0) - flowLayoutPanel1.Padding.Left - flowLayoutPanel1.Padding.Right), flowLayoutPanel1.Controls[i].Height);
      }   
    }

    private void ResetViewBackColor() {
      BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
      flowLayoutPanel1.BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
    }

    private void SessionBlock_Click(object sender, EventArgs e) {
      // Right clicks are ignored here because the tile handles them itself with its context menu.
      if(((MouseEventArgs)e).Button != MouseButtons.Left) return;

      SessionBlockClicked.Raise( sender, e);
    }

    private void SessionBlock_Deleted(object sender, EventArgs e) {
      // Answering No cancels the action; only Yes forwards the delete request.
      if( MessageBox.Show(this, Resources.SessionManager_delete_confirm, string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No ) {
        return;
      }

      SessionBlockDelete.Raise( sender, e);
    }

    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      // Draws a one-pixel separator in the border colour; the view's right padding of 1 keeps the
      // docked panel from covering that column.
      e.Graphics.DrawLine(new System.Drawing.Pen(_styleProvider.ItsDisplayColorScheme.ItsBorderColor), Right - 1, 0, Right - 1, Bottom);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      flowLayoutPanel1 = new FlowLayoutPanel();
      SuspendLayout();
      // 
      // flowLayoutPanel1
      // 
      flowLayoutPanel1.AutoScroll = true;
      flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      flowLayoutPanel1.Dock = DockStyle.Fill;
      flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
      flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      flowLayoutPanel1.Margin = new Padding(4, 5, 4, 5);
      flowLayoutPanel1.Name = nameof(flowLayoutPanel1);
      flowLayoutPanel1.Padding = new Padding(8, 0, 8, 0);
      flowLayoutPanel1.Size = new System.Drawing.Size(461, 935);
      flowLayoutPanel1.TabIndex = 0;
      flowLayoutPanel1.WrapContents = false;
      // 
      // SessionManagerView
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(9f, 20f);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(flowLayoutPanel1);
      Margin = new Padding(4, 5, 4, 5);
      Name = nameof(SessionManagerView);
      Padding = new Padding(0, 0, 1, 0);
      Size = new System.Drawing.Size(462, 975);
      ResumeLayout(false);
      PerformLayout();
    }

    #region ISessionManagerView
    /// <summary>
    /// Explicit interface members that forward to the inherited Control properties.
    /// </summary>
    Padding ISessionManagerView.Padding {
      get { return Padding; }
      set { Padding = value; }
    }

    bool ISessionManagerView.Visible {
      get { return Visible; }
      set { Visible = value; }
    }
    #endregion
  }
}
