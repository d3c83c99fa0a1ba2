/*
 * Pairs a row background color with its horizontal grid line color; both can be read outside the
 * struct but assigned only inside it.
 */
using AppKit;
using CoreGraphics;

namespace RalnoVan.Infrastructure.Mac.UI
{
   public partial struct RowColor
   {
      #region Properties

      public NSColor ItsBackgroundColor { get; private set; }
      public NSColor ItsHorizontalGridColor { get; private set; }

      #endregion

      #region Members

      private NSColor _itsBackgroundColor;
      private NSColor _itsHorizontalGridColor;

      #endregion
   }
}
