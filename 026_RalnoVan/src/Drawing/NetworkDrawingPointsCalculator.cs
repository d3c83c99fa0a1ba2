using System.Drawing;
using RalnoVan.Interface;

namespace RalnoVan.Drawing
{
  /// <summary>
  /// Works out the outline of a network on the density graph: a dome for B-style networks and a
  /// flat-topped ziggurat for the others, spanning the channel width at the network's signal height.
  /// </summary>
  public class NetworkDrawingPointsCalculator
  {
    private readonly ICanvasPixelsCalculator _canvasPixelsCalculator;

    public NetworkDrawingPointsCalculator(ICanvasPixelsCalculator canvasPixelsCalculator)
    {
      _canvasPixelsCalculator = canvasPixelsCalculator;
    }

    /// <summary>
    /// Left foot, top centre and right foot, for a curve through them.
    /// </summary>
    public PointF[] CalculateDomePoints(Rectangle rect, IDrawableNetwork network)
    {
      float left, right, top;
      CalculateExtent(rect, network, out left, out right, out top);
      return new[]
      {
        new PointF(left, rect.Bottom),
        new PointF((left + right) / 2, top),
        new PointF(right, rect.Bottom)
      };
    }

    /// <summary>
    /// Left foot, two top corners a tenth of the width in from each side, and right foot.
    /// </summary>
    public PointF[] CalculateZigguratPoints(Rectangle rect, IDrawableNetwork network)
    {
      float left, right, top;
      CalculateExtent(rect, network, out left, out right, out top);
      float slope = (right - left) / 10;
      return new[]
      {
        new PointF(left, rect.Bottom),
        new PointF(left + slope, top),
        new PointF(right - slope, top),
        new PointF(right, rect.Bottom)
      };
    }

    private void CalculateExtent(Rectangle rect, IDrawableNetwork network, out float left, out float right, out float top)
    {
      float halfWidth = network.ItsChannelWidth / 2;
      left = _canvasPixelsCalculator.PixelAtMhz(rect, network.ItsCenterFrequency - halfWidth);
      right = _canvasPixelsCalculator.PixelAtMhz(rect, network.ItsCenterFrequency + halfWidth);
      top = _canvasPixelsCalculator.CalcNetworkHeightInPixels(rect, network.ItsSignal);
    }
  }
}
