/*
 * Draws a history of sweeps as stacked, filled line profiles, one 7-pixel row per buffered sweep,
 * with the last sweep enumerated on the bottom row. The sweeps come from a size-capped buffer that
 * the owner assigns, and rendering holds that buffer's data lock while it walks it. A status panel
 * shows the buffer's size cap, and its plus and minus buttons move that cap between 1 and 100.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RalnoVan.View
{
	public class SeismicView : FrequencyGraphView
	{
		/// <summary>
		/// In pixels, the hight of a single measurement row
		/// </summary>
		private const int ROW_HEIGHT = 7;
		
		#region UI Members
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.Button ItsCapDecreaseButton;
		private System.Windows.Forms.Button ItsCapIncreaseButton;
		private System.Windows.Forms.Label ItsCapLabel;
		private System.Windows.Forms.Label ItsConstraintLabel;
		private System.Windows.Forms.Panel ItsStatusPanel;
		#endregion
		
		#region Members

		#region Diagnostics.SizeCappedList<List<byte>> ItsSweepBuffer
		//----------------------------------------------------------------------------------------
		//	ItsSweepBuffer Property

		private RalnoVan.Diagnostics.SizeCappedList<List<byte>> itsSweepBuffer;
		#endregion
		
		#region float itsNoiseFloor
		/// <summary>
		/// This value is subtracted from every sample before plotting, so raising it lowers each
		/// profile. It is 0 by default.
		/// </summary>
		private float itsNoiseFloor;		// Mimics dBm, allows us to see value
		#endregion
		
		#endregion
		
		#region Constructors
		public SeismicView()
			: base()
		{
			InitializeComponent();
			// This runs after InitializeComponent, so the Name it sets replaces the designer's,
			// and the axis flags are set before the first draw.
			DesignerResolve();
		}
		#endregion
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify the 
		/// contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ItsCapLabel = new System.Windows.Forms.Label();
			this.ItsCapIncreaseButton = new System.Windows.Forms.Button();
			this.ItsCapDecreaseButton = new System.Windows.Forms.Button();
			this.ItsConstraintLabel = new System.Windows.Forms.Label();
			this.ItsStatusPanel = new System.Windows.Forms.Panel();
			this.ItsStatusPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ItsCapLabel
			// 
			this.ItsCapLabel.AutoSize = true;
			this.ItsCapLabel.ForeColor = System.Drawing.Color.Lime;
			this.ItsCapLabel.Location = new System.Drawing.Point(19, 15);
			this.ItsCapLabel.Name = "ItsCapLabel";
			this.ItsCapLabel.Size = new System.Drawing.Size(74, 13);
			this.ItsCapLabel.TabIndex = 0;
			this.ItsCapLabel.Text = "History Limit:";
			// 
			// ItsCapIncreaseButton
			// 
			this.ItsCapIncreaseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
			this.ItsCapIncreaseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
			this.ItsCapIncreaseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ItsCapIncreaseButton.Image = global::RalnoVan.Settings.Resources.Plus16On;
			this.ItsCapIncreaseButton.Location = new System.Drawing.Point(123, 7);
			this.ItsCapIncreaseButton.Name = "ItsCapIncreaseButton";
			this.ItsCapIncreaseButton.Size = new System.Drawing.Size(19, 12);
			this.ItsCapIncreaseButton.TabIndex = 1;
			this.ItsCapIncreaseButton.UseVisualStyleBackColor = true;
			this.ItsCapIncreaseButton.Click += new System.EventHandler(this.ItsCapIncreaseButton_Click);
			// 
			// ItsCapDecreaseButton
			// 
			this.ItsCapDecreaseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
			this.ItsCapDecreaseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
			this.ItsCapDecreaseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ItsCapDecreaseButton.Image = global::RalnoVan.Settings.Resources.Minus16On;
			this.ItsCapDecreaseButton.Location = new System.Drawing.Point(123, 23);
			this.ItsCapDecreaseButton.Name = "ItsCapDecreaseButton";
			this.ItsCapDecreaseButton.Size = new System.Drawing.Size(19, 12);
			this.ItsCapDecreaseButton.TabIndex = 2;
			this.ItsCapDecreaseButton.UseVisualStyleBackColor = true;
			this.ItsCapDecreaseButton.Click += new System.EventHandler(this.ItsCapDecreaseButton_Click);
			// 
			// ItsConstraintLabel
			// 
			this.ItsConstraintLabel.ForeColor = System.Drawing.Color.Lime;
			this.ItsConstraintLabel.Location = new System.Drawing.Point(92, 15);
			this.ItsConstraintLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.ItsConstraintLabel.Name = "ItsConstraintLabel";
			this.ItsConstraintLabel.Size = new System.Drawing.Size(28, 13);
			this.ItsConstraintLabel.TabIndex = 3;
			this.ItsConstraintLabel.Text = "650";
			this.ItsConstraintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ItsStatusPanel
			// 
			this.ItsStatusPanel.BackColor = System.Drawing.Color.Black;
			this.ItsStatusPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ItsStatusPanel.Controls.Add(this.ItsCapLabel);
			this.ItsStatusPanel.Controls.Add(this.ItsCapIncreaseButton);
			this.ItsStatusPanel.Controls.Add(this.ItsCapDecreaseButton);
			this.ItsStatusPanel.Controls.Add(this.ItsConstraintLabel);
			this.ItsStatusPanel.Location = new System.Drawing.Point(61, 25);
			this.ItsStatusPanel.Name = "ItsStatusPanel";
			this.ItsStatusPanel.Size = new System.Drawing.Size(156, 45);
			this.ItsStatusPanel.TabIndex = 5;
			// 
			// SeismicView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Desktop;
			this.Controls.Add(this.ItsStatusPanel);
			this.DoubleBuffered = true;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "SeismicView";
			this.Padding = new System.Windows.Forms.Padding(0, 13, 1, 0);
			this.Size = new System.Drawing.Size(697, 292);
			this.ItsStatusPanel.ResumeLayout(false);
			this.ItsStatusPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		
		#region Properties

		#region float ItsNoiseFloor
		//----------------------------------------------------------------------------------------
		//	ItsNoiseFloor Property

		public float ItsNoiseFloor
		{
			get { return this.itsNoiseFloor; }
			set { this.itsNoiseFloor = value; }
		}
		#endregion

		#region Diagnostics.SizeCappedList<List<byte>> ItsSweepBuffer
		//----------------------------------------------------------------------------------------
		//	ItsSweepBuffer Property

		public RalnoVan.Diagnostics.SizeCappedList<List<byte>> ItsSweepBuffer
		{
			get { return this.itsSweepBuffer; }
			set
			{
				this.itsSweepBuffer = value;
				// The value must not be null, because the label reads its size cap right away.
				this.ItsConstraintLabel.Text = this.itsSweepBuffer.ItsSizeCap.ToString();
			}
		}
		
		#endregion
		
		#endregion
		
		#region Methods
		
		#region Designer Resolver
		private void DesignerResolve()
		{
			Name = "MetaView";
			
			ItsDrawXAxisLabels = true;
			ItsDrawBottomTicks = true;
		}
		#endregion
		
		#region Render Methods - Draw, ReRenderGraph
		//----------------------------------------------------------------------------------------
		//	Draw
		protected override void Draw(ViewContext context)
		{
			context.ItsGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			
			// The order sets the layering: sweeps cover the background, and the grid and x axis
			// are drawn over the sweeps.
			DrawBackground(context);
			ReRenderGraph(context);
			
			BuildXAxisDescriptor(context);
			
			DrawGrid(context);
			DrawXAxis(context);
		}
		
		//========================================================================================
		//	ReRenderGraph
		protected override void ReRenderGraph(ViewContext context)
		{
			if (ItsSweepBuffer == null)
				return;
			int sweepRowIndex = 0;
			// The lock is held for the whole walk, so the buffer stays unchanged while it is
			// enumerated, as long as writers take the same lock.
			lock (ItsSweepBuffer.ItsDataLock)
			{
				foreach (List<byte> sweep in ItsSweepBuffer)
				{
					Rectangle area = context.ItsRectangle;
					float sampleWidth = (area.Width / (float) sweep.Count);
					PointF[] points = new PointF[sweep.Count + 2];
					byte[] pointTypes = new byte[sweep.Count + 2];
					//Track the last row, but ensure it's drawn on the screen
					int lastRow = area.Bottom - ((ItsSweepBuffer.Count - sweepRowIndex) * ROW_HEIGHT) + ROW_HEIGHT;
					// lastRow is the row's baseline. Row k of n sits (n - k - 1) * 7 px above the
					// bottom; with 10 sweeps, row 0 is at Bottom - 63 and row 9 is at Bottom. Rows
					// that would land above the graph are pinned to its top.
					if (lastRow < area.Top)
						lastRow = area.Top;
					
					//Starting outside the graph - below
					points[0].X = context.ItsRectangle.Left;
					// The first and last points sit on the baseline at the left and right edges,
					// which closes the shape so the fill covers the area under the profile.
					points[0].Y = lastRow;
					pointTypes[0] = (byte) PathPointType.Start;
					
					//Ending outside the graph - below
					points[sweep.Count + 1].X = context.ItsRectangle.Right;
					points[sweep.Count + 1].Y = lastRow;
					pointTypes[sweep.Count + 1] = (byte) PathPointType.Line;
					
					// Sample i sits at Left + i * Width / Count, so the last sample lands one step
					// short of the right edge; after the loop it is moved onto the right edge.
					for (int index = 0; index < sweep.Count; index++)
					{
						points[index + 1].X = context.ItsRectangle.Left + (index * sampleWidth);
						// The height is the sample above the noise floor plus a 14 px lift. For
						// example, baseline 200, sample 50 and floor 30 give Y = 166, which is
						// then clamped to the graph's top and bottom.
						points[index + 1].Y = lastRow - (sweep[index] - ItsNoiseFloor) - 14;
						
						//Snap to top of graph
						if (points[index + 1].Y < context.ItsRectangle.Top)
							points[index + 1].Y = context.ItsRectangle.Top;
						//Snap to baseline of graph
						if (points[index + 1].Y > context.ItsRectangle.Bottom)
							points[index + 1].Y = context.ItsRectangle.Bottom;
						pointTypes[index + 1] = (byte) PathPointType.Line;
					}
					
					//Ending at the last point in the graph
					points[sweep.Count].X = context.ItsRectangle.Right;
					
					// Each path is stroked black and then filled with translucent green. Later,
					// lower rows therefore overlap earlier ones, which stay partly visible.
					using (Pen pen = new Pen(Color.Black, 2))
						using(GraphicsPath path = new GraphicsPath(points, pointTypes))
					{
						context.ItsGraphics.DrawPath(pen, path);
						using (SolidBrush fillBrush = new SolidBrush(Color.FromArgb(160, 124, 252, 0)))
						{
							context.ItsGraphics.FillPath(fillBrush, path);
						}
					}
					sweepRowIndex++;
				}
			}
		}
		#endregion
		#endregion
		
		#region EventHandlers
		//----------------------------------------------------------------------------------------
		//	ItsCapDecreaseButton_Click Event Handler

		private void ItsCapDecreaseButton_Click(Object sender, System.EventArgs e)
		{
			if (this.ItsSweepBuffer == null)
				return;
			// The cap never goes below 1. The label is refreshed even when the cap did not change.
			const int size_cap_min = 1;
			if (this.ItsSweepBuffer.ItsSizeCap > size_cap_min)
				this.ItsSweepBuffer.ItsSizeCap--;
			this.ItsConstraintLabel.Text = this.ItsSweepBuffer.ItsSizeCap.ToString();
		}
		//----------------------------------------------------------------------------------------
		//	ItsCapIncreaseButton_Click Event Handler

		private void ItsCapIncreaseButton_Click(Object sender, System.EventArgs e)
		{
			if (this.ItsSweepBuffer == null)
				return;
			// The same rule applies at the upper end: the button stops raising the cap at 100.
			const int size_cap_max = 100;
			if (this.ItsSweepBuffer.ItsSizeCap < size_cap_max)
				this.ItsSweepBuffer.ItsSizeCap++;
			this.ItsConstraintLabel.Text = this.ItsSweepBuffer.ItsSizeCap.ToString();
		}
		#endregion
	}
}
