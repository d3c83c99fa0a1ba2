using RalnoVan.Drawing;
using System.Windows.Media.Imaging;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using IDrawableData = RalnoVan.NetworksPresenter.Windows.Drawing.IDrawableData;

namespace RalnoVan.Helper
{
  /// <summary>
  /// Draws the axes for TaskbarNetworkGraph.
  /// </summary>
  internal interface IAxesDrawer
  {
    /// <summary>
    /// Draw the x axis for the given IDrawableData and SizeParameters.
    /// </summary>
    /// <param name="data">The IDrawableData containing frequencies.</param>
    /// <param name="sp">The SizeParameters governing the end size\sizes of the canvases.</param>
    BitmapSource DrawXAxis(IDrawableData data, SizeParameters sp);

    /// <summary>
    /// Draw the left Y axis.
    /// </summary>
    /// <param name="data">The IDrawableData containing frequencies.</param>
    /// <param name="sp">The SizeParameters governing the end size\sizes of the canvases.</param>
    BitmapSource DrawLeftYAxis(IDrawableData data, SizeParameters sp);

    /// <summary>
    /// Draw the right Y axis.
    /// </summary>
    /// <param name="data">The IDrawableData containing frequencies.</param>
    /// <param name="sp">The SizeParameters governing the end size\sizes of the canvases.</param>
    BitmapSource DrawRightYAxis(IDrawableData data, SizeParameters sp);

    /// <summary>
    /// Recalulate the size\writing of the axes wrt. the new SizeParameters.
    /// </summary>
    void AxesSizeChanged();
  }
}
