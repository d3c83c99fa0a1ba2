/*
 * Holds header colors for the background, selected background, border and foreground, plus an
 * empty-cell border flag, all publicly settable.
 */
using AppKit;
namespace RalnoVan.Infrastructure.Mac.UI
{
   public partial class TableHeaderFormatter
   {
      #region Properties

      public NSColor ItsBackgroundSelectedColor { get; set; }

      public NSColor ItsBackgroundColor { get; set; }

      public NSColor ItsBorderColor { get; set; }

      /// <summary>
      /// The foreground color is the one setting here with no counterpart in CustomTableHeaderCell.
      /// </summary>
      public NSColor ItsForegroundColor { get; set; }

      public bool ItsHideEmptyCellBorderFlag { get; set; }

      #endregion

      #region Members

      private NSColor _itsBackgroundSelectedColor;
      private NSColor _itsBackgroundColor;
      private NSColor _itsBorderColor;
      private NSColor _itsForegroundColor;
      private bool _itsHideEmptyCellBorderFlag;

      #endregion
   }
}
