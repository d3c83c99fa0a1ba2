/*
 * Lists sessions as a vertical, scrolling column of SessionManagerBlock tiles, rebuilt from a list
 * of session data. Clicks on a tile are passed on through SessionBlockClicked. Delete requests go
 * out through SessionBlockDelete only after the user confirms them. Tiles are stretched to the
 * panel width on every rebuild and resize.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.View
{
	public class SessionManagerView : UserControl, IDisposable
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.FlowLayoutPanel sessionScroller;
		public RegisteredEventHandler<EventArgs> SessionBlockClicked = new RegisteredEventHandler<EventArgs>();
		public RegisteredEventHandler<EventArgs> SessionBlockDelete = new RegisteredEventHandler<EventArgs>();
		public SessionManagerView()
		{
			InitializeComponent();
		}
		public void SetSelectedBlock(int index)
		{
			for (int i = 0; i < sessionScroller.Controls.Count; i++) {
				SessionManagerBlock block = sessionScroller.Controls[i] as SessionManagerBlock;
				// Blocks are matched on session id, not on position: each block with that id is
				// selected and every other block is cleared.
				block.Selected = block.ItsSessionId == index;
			}
		}

		private delegate void UpdateDelegate(List<SessionViewData> sessionInfos);
		public void UpdateSessionsView(List<SessionViewData> sessionInfos)
		{
			if (this.InvokeRequired)
			{
				UpdateDelegate updateController = new UpdateDelegate(UpdateSessionsView);
				object result = this.Invoke(updateController, new object[] { sessionInfos });
			}
			else
			{
				// Every call tears down all existing blocks first, so a null list leaves the view
				// empty.
				sessionScroller_Dispose();
				if (sessionInfos == null)
					return;
				for (int i = 0; i < sessionInfos.Count; i++)
				{
					SessionManagerBlock block = new SessionManagerBlock();
					block.SetSessionInfo(sessionInfos[i]);
					block.Click += new EventHandler(block_Click);
					block.SessionBlockDeletedEvent.ItsEvent += new EventHandler<EventArgs>(DeleteSender);
					sessionScroller.Controls.Add(block);
				}
				FixWidths();
			}
		}
		protected override void OnResize(EventArgs e)
		{
			FixWidths();
			base.OnResize(e);
		}
		private void FixWidths()
		{
			//Fix the widths so everything is the same width of the scroll bars
			for (int i = 0; i < sessionScroller.Controls.Count; i++)
			{
				Control control = sessionScroller.Controls[i];
				int controlWidth = sessionScroller.Width;
				// 20 px is kept free for the vertical scroll bar when it is visible.
				int scrollBarAdjustment = (sessionScroller.VerticalScroll.Visible) ? 20 : 0;
				control.ClientSize = new System.Drawing.Size(controlWidth - scrollBarAdjustment, sessionScroller.Controls[i].Height);
			}
		}
		void block_Click(object sender, EventArgs e)
		{
			SessionBlockClicked.Raise(sender, e);
		}
		void DeleteSender(object sender, EventArgs e)
		{
			// Answering No stops here; only Yes forwards the original block as the sender.
			DialogResult result = MessageBox.Show(this, "Delete this session?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.No)
				return;
			SessionBlockDelete.Raise(sender, e);
		}

		/// <summary>
		/// This hides the base Dispose. Because the class lists IDisposable again, calls through
		/// that interface land here, but a call through a Control reference skips the block
		/// cleanup.
		/// </summary>
		public new void Dispose()
		{
			sessionScroller_Dispose();
			base.Dispose();
		}
		private void sessionScroller_Dispose()
		{
			// Blocks are collected first and disposed after Clear, because disposing a child
			// control removes it from its parent's collection, which would break the foreach.
			List<SessionManagerBlock> removedBlocks = new List<SessionManagerBlock>();
			foreach(SessionManagerBlock block in sessionScroller.Controls) {
				block.Click -= new EventHandler(block_Click);
				block.SessionBlockDeletedEvent.ItsEvent -= new EventHandler<EventArgs>(DeleteSender);
				removedBlocks.Add(block);
			}
			sessionScroller.Controls.Clear();
			foreach (SessionManagerBlock removedBlock in removedBlocks)
				removedBlock.Dispose();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.sessionScroller = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// sessionScroller
			// 
			this.sessionScroller.AutoScroll = true;
			this.sessionScroller.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sessionScroller.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.sessionScroller.Location = new System.Drawing.Point(0, 0);
			this.sessionScroller.Name = "sessionScroller";
			this.sessionScroller.Size = new System.Drawing.Size(308, 634);
			this.sessionScroller.TabIndex = 0;
			this.sessionScroller.WrapContents = false;
			// 
			// SessionManagerView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.sessionScroller);
			this.Name = "SessionManagerView";
			this.Size = new System.Drawing.Size(308, 634);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
