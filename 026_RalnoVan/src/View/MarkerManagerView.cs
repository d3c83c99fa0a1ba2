/*
 * Shows a list of markers in a read-only grid whose first column is filled with each marker's own
 * color and whose header row is drawn with a vertical gradient. UpdateView is the entry point for
 * new data: it can be called from any thread, moves onto the grid's UI thread, copies the list,
 * rebinds the grid and restores the current cell and scroll position. The copied list is kept in
 * ItsMarkerCollection, and the painting handler reads it by row index to pick each row's color, so
 * the grid rows and that list must stay in the same order. The header gradient runs between the
 * two color properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalnoVan.Model;
using RalnoVan.Model.WiSpy;
using RalnoVan.Diagnostics;

namespace RalnoVan.View
{
   public partial class MarkerManagerView : UserControl
   {
      /// <summary>
      /// Signature that UpdateView passes to BeginInvoke when it is called off the UI thread.
      /// </summary>
      private delegate void UpdateViewCallback(List<Marker> markers);

      private List<Marker> itsMarkerCollection;

      public MarkerManagerView()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Bottom color of the header gradient; setting it invalidates the grid so the headers
      /// repaint at once.
      /// </summary>
      public System.Drawing.Color DarkHeaderColor
      {
          get { return itsDarkColor; }
          set 
          { 
              itsDarkColor = value;
              CiscoMarkers.Invalidate();
          }
      }

      /// <summary>
      /// Top color of the header gradient; setting it also repaints the grid.
      /// </summary>
      public System.Drawing.Color LightHeaderColor
      {
          get { return itsLightColor; }
          set 
          { 
              itsLightColor = value;
              CiscoMarkers.Invalidate();
          }
      }

      public string DisplayedName
      {
         get { return "MarkerManagerView"; }
      }

      public bool IsReportable()
      {
         return false;
      }

      public virtual bool IsNull
      {
         get { return false; }
      }

      /// <summary>
      /// Holds the snapshot made by UpdateView; PaintCell indexes it by grid row, so a list
      /// assigned here should match the rows the grid is showing.
      /// </summary>
      public List<Marker> ItsMarkerCollection
      {
         get { return itsMarkerCollection; }

         set { itsMarkerCollection = value; }
      }

      public virtual void UpdateView(List<Marker> markers)
      {
         // InvokeRequired required compares the thread ID of the
         // calling thread to the thread ID of the creating thread.
         // If these threads are different, it returns true.
         if (this.CiscoMarkers.InvokeRequired)
         {
            // BeginInvoke queues the call and returns at once, so an off-thread caller does not
            // wait for the grid to refresh.
            UpdateViewCallback d = UpdateView;
            this.CiscoMarkers.BeginInvoke(d, new object[] { markers });
         }
         else
         {
            // A null list leaves both the grid and ItsMarkerCollection as they were.
            if (markers != null)
            {
               //save the position of the cursor
               int oldx = -1, oldy = -1;
               // With no current cell, for example in an empty grid, oldx stays at -1 and the
               // restore below is skipped.
               if (CiscoMarkers.CurrentCell != null)
               {
                  oldx = CiscoMarkers.CurrentCell.RowIndex;
                  oldy = CiscoMarkers.CurrentCell.ColumnIndex;
               }

               //save the position of the window
               int topz = CiscoMarkers.FirstDisplayedScrollingRowIndex;

               // Because the grid is bound to a copy, later changes to the caller's list reach
               // neither the grid nor the painter until UpdateView runs again.
               ItsMarkerCollection = new List<Marker>(markers);
               CiscoMarkers.DataSource = ItsMarkerCollection;

               // Only the row index is checked against the new row count; the saved column index
               // is reused unchanged.
               if (oldx >= 0 && oldx < this.CiscoMarkers.Rows.Count)
               {
                  CiscoMarkers.CurrentCell = CiscoMarkers.Rows[oldx].Cells[oldy];
               }

               // Clamps the saved top row to the new list: a grid scrolled to row 12 that now has
               // 10 rows scrolls to row 9, and an empty grid brings topz down to -1, so the scroll
               // position is left alone.
               while (topz >= this.CiscoMarkers.Rows.Count)
               {
                  topz--;
               }

               if (topz >= 0)
               {
                  CiscoMarkers.FirstDisplayedScrollingRowIndex = topz;
               }

               CiscoMarkers.Invalidate();
               this.Invalidate();
            }
         }
      }

      /// <summary>
      /// Paints the cell background in the marker's color.
      /// </summary>
      /// <param name="e">Cell edge location, state, and style attributes.</param>
      private void PaintCell(DataGridViewCellPaintingEventArgs e)
      {
         // Setting Handled stops the grid's default painting of this cell, so everything that
         // should appear must be drawn here.
         e.Handled = true;

         // The grid row index equals the list index because the grid is bound to this very list.
         Marker marker = ItsMarkerCollection[e.RowIndex];
         System.Drawing.Rectangle r = e.CellBounds;
         Pen pen = new Pen(marker.ItsColor);
         e.Graphics.FillRectangle(pen.Brush, r);

         // Everything except the background is repainted, so borders, focus and any text stay on
         // top of the color fill.
         e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus);
      }

      private void PaintHeader(DataGridViewCellPaintingEventArgs e)
      {
         e.Handled = true;

         System.Drawing.Rectangle rect = e.CellBounds;

         // Draws a vertical gradient from LightHeaderColor at the top to DarkHeaderColor at the
         // bottom, starting one pixel above the cell.
         LinearGradientBrush bkgBrush = new LinearGradientBrush(new Point(rect.Left, rect.Top - 1), new Point(rect.Left, rect.Bottom), itsLightColor, itsDarkColor);
         try
         {
            e.Graphics.FillRectangle(bkgBrush, rect);
         }
         finally
         {
            if (bkgBrush != null)
            {
               bkgBrush.Dispose();
            }
         }

         // Draw border line
         Pen bottomPen = new Pen(Color.FromArgb(85, 86, 87));
         try
         {
            e.Graphics.DrawLine(bottomPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
         }
         finally
         {
            if (bottomPen != null)
            {
               bottomPen.Dispose();
            }
         }

         // Draw left borders for inner columns
         if (e.ColumnIndex != 0 && e.ColumnIndex != CiscoMarkers.Columns.Count - 1)
         {
            // Header cells that are neither first nor last by column index get a faint white line
            // on their left edge (alpha 105), next to the dark line drawn on every cell's right
            // edge.
            Pen borderPen = new Pen(Color.FromArgb(105, 255, 255, 255));
            try
            {
               e.Graphics.DrawLine(borderPen, rect.Left, rect.Top, rect.Left, rect.Bottom - 2);
            }
            finally
            {
               if (borderPen != null)
               {
                  borderPen.Dispose();
               }
            }
         }

         // Draw right border
         Pen shadowPen = new Pen(Color.FromArgb(45, 0, 0, 0));
         try
         {
            e.Graphics.DrawLine(shadowPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 2);
         }
         finally
         {
            if (shadowPen != null)
            {
               shadowPen.Dispose();
            }
         }

         // Background and Border are left out so the gradient and the lines drawn above are not
         // painted over.
         e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus);
      }

      private void CiscoMarkers_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
      {
         // Paint custom element if first column
         string colName = CiscoMarkers.Columns[e.ColumnIndex].Name;
         // The color column is found by its Name, set to colColors in the designer, rather than by
         // its position.
         if (colName.Equals("colColors"))
         {
            // The header cell of this column (row -1) falls through to PaintHeader like every
            // other header.
            if (e.RowIndex >= 0)
            {
               PaintCell(e);
            }
         }

         // Paint header background
         if (e.RowIndex == -1)
         {
            PaintHeader(e);
         }
      }
  }
}
