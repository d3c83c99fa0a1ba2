using AppKit;

namespace RalnoVan.Infrastructure.Mac.UI
{
   public partial struct RowColor
   {
      public RowColor(NSColor backgroundColor, NSColor horizontalGridColor) : this()
      {
         _itsBackgroundColor = backgroundColor;
         _itsHorizontalGridColor = horizontalGridColor;
         ItsBackgroundColor = backgroundColor;
         ItsHorizontalGridColor = horizontalGridColor;
      }
   }
}
