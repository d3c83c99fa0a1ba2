using RalnoVan.Chrome;

namespace RalnoVan.View
{
  /// <summary>
  /// The older names by which the 082 views (WifiGraphView, StandardDeviationView, SeismicView) set up
  /// a graph. Each one sets the flags or message of this generation that the older name stood for; an
  /// older "labels" flag stands for value labels, grid lines and unit label together, as the 026
  /// DensityView sets them where the 082 DensityView sets ItsDrawXAxisLabels.
  /// </summary>
  public partial class GraphView
  {
    private string _emptyRectangleMessage1;
    private string _emptyRectangleMessage2;

    protected bool ItsDrawBottomTicks { set => ItsDrawBottomTicksFlag = value; }

    /// <summary>The inspector flag under 082's name (WaterfallPlaybackUserControl sets it).</summary>
    public bool DisplayInspectorFlag
    {
      get => ItsDisplayInspectorFlag;
      set => ItsDisplayInspectorFlag = value;
    }

    protected bool ItsDrawLeftTicks { set => ItsDrawLeftTicksFlag = value; }

    protected bool ItsDrawRightTicks { set => ItsDrawRightTicksFlag = value; }

    protected bool ItsDrawTopTicks { set => ItsDrawTopTicksFlag = value; }

    protected bool ItsDrawXAxisLabels
    {
      set
      {
        ItsDrawXAxisValueLabelsFlag = value;
        ItsDrawXAxisGridLinesFlag = value;
        ItsDrawXAxisUnitLabelFlag = value;
      }
    }

    protected bool ItsDrawYAxisLabels
    {
      set
      {
        ItsDrawYAxisValueLabelsFlag = value;
        ItsDrawYAxisGridLinesFlag = value;
        ItsDrawYAxisUnitLabelFlag = value;
      }
    }

    /// <summary>The first line of the empty-view hint (the hint is both lines, one under the other).</summary>
    protected string ItsEmptyRectangleMessage1
    {
      set
      {
        _emptyRectangleMessage1 = value;
        ItsDisabledHintMessage = JoinHintLines();
      }
    }

    /// <summary>The second line of the empty-view hint.</summary>
    protected string ItsEmptyRectangleMessage2
    {
      set
      {
        _emptyRectangleMessage2 = value;
        ItsDisabledHintMessage = JoinHintLines();
      }
    }

    /// <summary>The older name of <see cref="DrawFrame"/>: the border around the plot.</summary>
    protected void DrawGrid(ViewContext context)
    {
      DrawFrame(context);
    }

    private string JoinHintLines()
    {
      if (string.IsNullOrEmpty(_emptyRectangleMessage2))
        return _emptyRectangleMessage1;
      if (string.IsNullOrEmpty(_emptyRectangleMessage1))
        return _emptyRectangleMessage2;
      return _emptyRectangleMessage1 + "\n" + _emptyRectangleMessage2;
    }
  }

  /// <summary>The older colour names the 082 views read a colour scheme by.</summary>
  internal static class ColorSchemeOlderNames
  {
    extension(AbstractColorScheme scheme)
    {
      public System.Drawing.Color YAxisColor => scheme.ItsAxisLabelColor;

      public System.Drawing.Color GraphBackColor => scheme.ItsGraphBackColor;
    }
  }
}
