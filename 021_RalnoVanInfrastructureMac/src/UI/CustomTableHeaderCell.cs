/*
 * A table header cell carrying background, selected-background and border colors plus an
 * empty-cell border flag; the colors start null and the flag false until set.
 */
using AppKit;
using CoreGraphics;

namespace RalnoVan.Infrastructure.Mac.UI
{
   public class CustomTableHeaderCell : NSTableHeaderCell
   {
      #region Properties
      public NSColor ItsBackgroundSelectedColor { get; set; }
      public NSColor ItsBackgroundColor { get; set; }
      public NSColor ItsBorderColor { get; set; }
      public bool ItsHideEmptyCellBorderFlag { get; set; }

      #endregion

      #region Members
      private NSColor  _itsBackgroundSelectedColor;
      private NSColor  _itsBackgroundColor;
      private NSColor  _itsBorderColor;
      private bool     _itsHideEmptyCellBorderFlag;

      #endregion
   }
}
