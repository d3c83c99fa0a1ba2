using System.Drawing;
using RalnoVan.Chrome;

namespace RalnoVan.Interface
{
  /// <summary>
  /// The drawing surface a network overlay draws on: the graph rectangle, the colours and the
  /// few drawing calls the overlays make.
  /// </summary>
  public interface IViewContext
  {
    AbstractColorScheme ItsColorScheme { get; }

    Rectangle ItsRectangle { get; }

    SizeF MeasureString(string text, Font font);

    void FillRectangle(Brush brush, float x, float y, float width, float height);

    void DrawRectangle(Pen pen, float x, float y, float width, float height);

    void DrawString(string text, Font font, Brush brush, float x, float y);

    void DrawCurve(Pen pen, PointF[] points, float tension);

    void DrawLines(Pen pen, PointF[] points);
  }
}
