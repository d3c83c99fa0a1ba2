using System.Collections.Generic;

namespace RalnoVan.Interface
{
  /// <summary>
  /// The interface for an OutlineController. An OutlineController
  /// exists exclusively to precalculate the outlines of a network
  /// at different times in controller for the network graph.
  /// </summary>
  public interface IOutlineController
  {

    /// <summary>
    /// The list of ints that represent the relative Y pixel
    /// to a certain Line for the inflections in an outline.
    /// </summary>
    List<int> ItsOutlineInflectionLine { get; }

    /// <summary>
    /// Calculate the outlines.
    /// </summary>
    void CalculateOutlines();
  }
}
