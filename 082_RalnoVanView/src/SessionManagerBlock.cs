/*
 * Draws one session as a clickable tile. A dark header holds the session name and a live or idle
 * marker, the device name, duration and time span sit below it, and the border turns lime when the
 * tile is selected. The owner fills the tile with SetSessionInfo and sets Selected; the Selected
 * setter recomputes the colors and repaints, marshalling to the UI thread if needed. A delete
 * button, shown only for deletable sessions, raises SessionBlockDeletedEvent so the owner can act
 * on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.View
{
	public class SessionManagerBlock : UserControl
	{
		//UI Members
		public RegisteredEventHandler<EventArgs> SessionBlockDeletedEvent = new RegisteredEventHandler<EventArgs>();
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button deleteButton;
		/// <summary>
		/// Both flags come from SetSessionInfo and are read on every paint. deletable toggles the
		/// delete button, and liveDataFlag picks the indicator and affects the text color.
		/// </summary>
		private bool deletable;
		private bool liveDataFlag;
		private readonly Color colBackground = Color.FromArgb(40, 40, 40);
		private readonly Color colBorderUnselected = Color.DimGray;
		private readonly Color colFontOff = Color.FromArgb(240, 240, 240);
		private readonly Color colFontOn = Color.Lime;
		/// <summary>
		/// This color starts white from HardLoad and changes only when Selected is set, so a block
		/// that is never selected keeps a white border.
		/// </summary>
		private Color currentBorderColor;
		private string deviceName;
		private string durationString;
		private bool highlight;
		private int sessionId;
		private string sessionName;
		private Color selectionColor;
		private string timeSpan;
		//Members
		//----------
		private bool selected;

		public SessionManagerBlock()
		{
			InitializeComponent();
			// UserPaint with AllPaintingInWmPaint and DoubleBuffer makes OnPaint draw the whole
			// tile into a back buffer.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			HardLoad();
		}

		public bool ItsIsDeletable
		{
			get { return deletable; }
		}

		public int ItsSessionId
		{
			get { return sessionId; }
		}

		public bool Selected
		{
			get { return selected; }
			set
			{
				selected = value;
				UpdateBlockAppearance();
			}
		}

		/// <summary>
		/// This only stores the values; nothing is repainted or recolored until the next paint or
		/// Selected change.
		/// </summary>
		public void SetSessionInfo(SessionViewData data)
		{
			sessionId = data.ItsSessionId;
			sessionName = data.ItsSessionName;
			deviceName = data.ItsDeviceName;
			durationString = data.ItsDuration;
			timeSpan = data.ItsTimeSpan;
			deletable = data.ItsIsDeletable;
			liveDataFlag = data.ItsIsLiveDataFlag;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SessionManagerBlock));
			this.deleteButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// deleteButton
			// 
			this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.deleteButton.BackColor = System.Drawing.Color.Transparent;
			this.deleteButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("deleteButton.BackgroundImage")));
			this.deleteButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.deleteButton.Cursor = System.Windows.Forms.Cursors.Default;
			this.deleteButton.FlatAppearance.BorderSize = 0;
			this.deleteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.deleteButton.Location = new System.Drawing.Point(196, 2);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(26, 29);
			this.deleteButton.TabIndex = 0;
			this.deleteButton.UseVisualStyleBackColor = true;
			this.deleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
			// 
			// SessionManagerBlock
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.Controls.Add(this.deleteButton);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.Name = "SessionManagerBlock";
			this.Size = new System.Drawing.Size(224, 88);
			this.ResumeLayout(false);
		}
		#endregion

		private void HardLoad()
		{
			selectionColor = Color.White;
			currentBorderColor = Color.White;
			highlight = false;
		}

		#region EventHandlers
		protected override void OnMouseEnter(EventArgs e)
		{
			// Hover darkens only unselected blocks. Leaving always resets the color to black,
			// which is also the selected color.
			if (!Selected)
				BackColor = Color.FromArgb(30, 30, 30);
			base.OnMouseEnter(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			BackColor = Color.Black;
			base.OnMouseLeave(e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			using (Brush mySolidBrush = new SolidBrush(colBackground))
			{
				// Only a 30 px header strip gets the dark fill; the rest of the tile shows
				// BackColor, which hover changes.
				e.Graphics.FillRectangle(mySolidBrush, ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, 30);
			}
			using(Pen myPen = new Pen(currentBorderColor, 5)) {
				e.Graphics.DrawRectangle(myPen, ClientRectangle);
			}
			using (Brush mySolidBrush = new SolidBrush(colFontOff))
			{
				// The session name is drawn in bold 11 pt to the right of the indicator, which
				// occupies roughly x 8 to 25.
				e.Graphics.DrawString(sessionName, new Font(this.Font.FontFamily, 11f, FontStyle.Bold), mySolidBrush, 30f, 8f);
			}
			if (liveDataFlag)
			{
				DrawActiveIndicator(e.Graphics);
			}
			else {
				DrawInactiveIndicator(e.Graphics);
			}
			// Visibility follows deletable on each paint, because SetSessionInfo does not touch
			// the button.
			deleteButton.Visible = deletable;
			base.OnPaint(e);
		}
		private void DeleteButton_Click(object sender, EventArgs e)
		{
			SessionBlockDeletedEvent.Raise(this, EventArgs.Empty);
		}
		#endregion

		#region Methods
		private void DrawActiveIndicator(Graphics gfx)
		{
			// Live sessions get a red gradient circle; idle sessions get a light gray triangle in
			// the same 17 px box.
			using (System.Drawing.Drawing2D.LinearGradientBrush myGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new PointF(8, 25), new PointF(8, 8), Color.FromArgb(190, 0, 0), Color.FromArgb(220, 0, 0)))
			{
				gfx.FillEllipse(myGradientBrush, 8, 8, 17, 17);
			}
			using (Brush mySolidBrush = new SolidBrush(selectionColor))
			{
				gfx.DrawString(deviceName, new Font(this.Font.FontFamily, 9.75f, FontStyle.Regular), mySolidBrush, 5f, 40f);
				gfx.DrawString(durationString, new Font(this.Font.FontFamily, 9.75f, FontStyle.Regular), mySolidBrush, 105f, 40f);
				gfx.DrawString(timeSpan, new Font(this.Font.FontFamily, 9.75f, FontStyle.Regular), mySolidBrush, 105f, 60f);
			}
		}
		private void DrawInactiveIndicator(Graphics gfx)
		{
			using (Brush mySolidBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new PointF(8, 25), new PointF(8, 8), Color.LightGray, Color.FromArgb(230, 230, 230)))
			{
				System.Drawing.Drawing2D.LinearGradientBrush myGB = mySolidBrush as System.Drawing.Drawing2D.LinearGradientBrush;
				gfx.FillPolygon(myGB, new PointF[] {
								new PointF(8f, 8f),
								new PointF(25f, 16.5f),
								new PointF(8f, 25f)
							});
			}
			using (Brush mySolidBrush = new SolidBrush(selectionColor))
			{
				gfx.DrawString(deviceName, new Font(this.Font.FontFamily, 9.75f, FontStyle.Regular), mySolidBrush, 5f, 40f);
				gfx.DrawString(durationString, new Font(this.Font.FontFamily, 9.75f, FontStyle.Regular), mySolidBrush, 105f, 40f);
				gfx.DrawString(timeSpan, new Font(this.Font.FontFamily, 9.75f, FontStyle.Regular), mySolidBrush, 105f, 60f);
			}
		}
		private delegate void PaintDelegate();

		private void UpdateBlockAppearance()
		{
			// Invoke runs this same method on the UI thread and waits for it, so Selected can be
			// set from any thread.
			if (this.InvokeRequired)
			{
				PaintDelegate paintController = new PaintDelegate(UpdateBlockAppearance);
				object result = this.Invoke(paintController);
			}
			else
			{
                if (!this.Selected)
                    this.Cursor = Cursors.Hand;
                else
                    this.Cursor = Cursors.Default;
				// The detail text stays light unless highlight is set on a session that is not
				// live; in that case it takes the dark header fill color.
				this.selectionColor = (!this.highlight || this.liveDataFlag) ? colFontOff : colBackground;
				this.currentBorderColor = this.selected ? colFontOn : colBorderUnselected;
				// Selecting forces black; deselecting keeps whatever hover color is present.
				this.BackColor = this.selected ? Color.Black : this.BackColor;
				this.Invalidate();
			}
		}
		#endregion
	}
}
