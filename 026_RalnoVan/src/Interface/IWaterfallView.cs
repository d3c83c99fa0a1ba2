using System.Collections.Generic;
using System.Drawing;
using RalnoVan.Controller;
using RalnoVan.Enum;

namespace RalnoVan.Interface
{
  /// <summary>
  /// The waterfall view as its controllers drive it: the data, time and frequency it shows and a
  /// snapshot for reports.
  /// </summary>
  public interface IWaterfallView
  {
    string Name { get; set; }

    WaterfallDataDefinition ItsWaterfallDataDefinition { get; set; }

    TimeDescriptor ItsTimeDescriptor { set; }

    FrequencyDescriptor ItsFrequencyDescriptor { set; }

    XAxisStyles ItsXAxisStyle { get; set; }

    Image DrawCustomGraph(int width, int height, IEnumerable<WatermarkTextDefinition> marks);
  }
}
