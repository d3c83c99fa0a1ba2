using System.Collections.Generic;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
   public partial class YAxisDrawableData
   {
      /// <summary>
      /// Colour of the axis line and label the caller asked for; null takes the graph default.
      /// </summary>
      private readonly Color? ItsAxisColor;

      /// <summary>
      /// The older form: the chanalyzer's own alignment enum, unscaled (factor 1), with the axis
      /// line and label in the given colour.
      /// </summary>
      public YAxisDrawableData(RalnoVan.Enum.NetworkGraphYAxisAlignmentEnum yAxisAlignment, List<int> yAxisDescriptorList, float minValue, float maxValue, int xAxisHeight, int topMargin, Color axisColor, string label = null)
         : this((RalnoVan.Inssider.Enums.NetworkGraphYAxisAlignmentEnum)(int)yAxisAlignment, yAxisDescriptorList, minValue, maxValue, xAxisHeight, topMargin, 1.0, label)
      {
         ItsAxisColor = axisColor;
      }
   }
}
