using System.Windows;
using System.Windows.Media;

namespace RalnoVan.Drawing
{
  // This is a wrapper for a windows DrawingContext. It was created so for testing, we don't
  // have to instantiate a DrawingContext, which is sealed and thus cannot be mocked.
  internal interface IDrawingContext
  {
    void DrawText(FormattedText text, Point point);
    void DrawLine(Pen pen, Point start, Point end);
    /// <summary>
    /// Every PushTransform needs a matching Pop, or all later drawing stays under the pushed
    /// transform.
    /// </summary>
    void PushTransform(Transform transform);
    void Pop();
  }
}
