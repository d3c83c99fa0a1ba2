using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
   /// <summary>
   /// What the overview unit sets on its splitter: a position given as a share of the control's
   /// size, and the splitter's colour from the colour scheme.
   /// </summary>
   public partial class GripSplitContainer
   {
      private Color _itsSplitterColor = Color.Empty;

      public Color ItsSplitterColor
      {
         get { return _itsSplitterColor; }
         set { _itsSplitterColor = value; Invalidate(); }
      }

      /// <summary>
      /// Puts the splitter at ratio (0 to 1) of the height (or width, for a vertical splitter),
      /// kept inside the range the panels' minimum sizes allow. A ratio of 0.5 on 306 pixels gives 153.
      /// </summary>
      public void UpdateSplitterDistanceWithRatio(float ratio)
      {
         int size = Orientation == Orientation.Horizontal ? Height : Width;
         int max = size - Panel2MinSize - SplitterWidth;
         if (max < Panel1MinSize)
            return;
         SplitterDistance = Math.Max(Panel1MinSize, Math.Min(max, (int)(ratio * size)));
      }

      protected override void OnPaintBackground(PaintEventArgs e)
      {
         base.OnPaintBackground(e);
         if (_itsSplitterColor.IsEmpty)
            return;
         using (var brush = new SolidBrush(_itsSplitterColor))
            e.Graphics.FillRectangle(brush, SplitterRectangle);
      }
   }
}
