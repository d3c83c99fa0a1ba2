using System.Windows.Forms;

namespace RalnoVan.View
{
   public partial class GripSplitContainer
   {
      /// <summary>
      /// The splitter's position as a share (0 to 1) of the container's height (width, for a vertical
      /// splitter), the form the main form stores it in: 153 pixels of 306 read 0.5; setting it moves
      /// the splitter there.
      /// </summary>
      public float SplitterHeight
      {
         get
         {
            int size = Orientation == Orientation.Horizontal ? Height : Width;
            return size == 0 ? 0f : (float)SplitterDistance / size;
         }
         set { UpdateSplitterDistanceWithRatio(value); }
      }
   }
}
