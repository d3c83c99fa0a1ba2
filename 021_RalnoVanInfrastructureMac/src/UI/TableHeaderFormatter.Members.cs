using AppKit;

namespace RalnoVan.Infrastructure.Mac.UI
{
   public partial class TableHeaderFormatter
   {
      /// <summary>
      /// Gives every column of the table a header cell drawn in this formatter's colours, keeping
      /// the column's title.
      /// </summary>
      public void FormatHeader(NSTableView tableView)
      {
         foreach (var column in tableView.TableColumns())
         {
            column.HeaderCell = new CustomTableHeaderCell
            {
               Title = column.HeaderCell.Title,
               ItsBackgroundSelectedColor = ItsBackgroundSelectedColor,
               ItsBackgroundColor = ItsBackgroundColor,
               ItsBorderColor = ItsBorderColor,
               ItsHideEmptyCellBorderFlag = ItsHideEmptyCellBorderFlag,
               TextColor = ItsForegroundColor
            };
         }
      }
   }
}
