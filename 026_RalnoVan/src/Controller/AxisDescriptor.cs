using System.Collections.Generic;
using System.Drawing;

namespace RalnoVan.Controller
{
  /// <summary>
  /// The labels of one graph axis: its range, unit, tick style and one element per label.
  /// </summary>
  public class AxisDescriptor
  {
    /// <summary>
    /// Shared by every descriptor; held while a label list is filled or enumerated.
    /// </summary>
    public static readonly object ItsAxisDescriptorListLock = new object();

    private readonly List<Element> itsAxisDescriptorList = new List<Element>();

    public float ItsMinValue { get; set; }

    public float ItsMaxValue { get; set; }

    public Color ItsDefaultLabelColor { get; set; }

    public string ItsUnitString { get; set; }

    public RalnoVan.View.TickMarkControl ItsTickMarkControl { get; set; }

    public List<Element> ItsAxisDescriptorList
    {
      get { return itsAxisDescriptorList; }
    }

    /// <summary>
    /// Adds a label centred on the value, drawn in the default label colour.
    /// </summary>
    public void Add(string labelString, float centerValue, float stepSize)
    {
      Add(labelString, centerValue, stepSize, ItsDefaultLabelColor);
    }

    /// <summary>
    /// Adds a label centred on the value, drawn in the given colour.
    /// </summary>
    public void Add(string labelString, float centerValue, float stepSize, Color labelColor)
    {
      lock (ItsAxisDescriptorListLock)
      {
        itsAxisDescriptorList.Add(new Element
        {
          ItsLabelString = labelString,
          ItsCenterValue = centerValue,
          ItsStepSize = stepSize,
          ItsLabelColor = labelColor
        });
      }
    }

    /// <summary>
    /// One label of the axis.
    /// </summary>
    public class Element
    {
      public string ItsLabelString { get; set; }

      public float ItsCenterValue { get; set; }

      public float ItsStepSize { get; set; }

      public Color ItsLabelColor { get; set; }
    }

    public static class TICK_CONTROL
    {
      public static class SUPRESSORS
      {
        /// <summary>
        /// An axis with this tick style draws neither ticks, grid lines nor labels.
        /// </summary>
        public const RalnoVan.View.TickMarkControl TICK_SUPRESSOR_DONT_DRAW = RalnoVan.View.TickMarkControl.None;
      }
    }
  }
}
