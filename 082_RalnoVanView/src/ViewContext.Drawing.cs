using System.Drawing;
using RalnoVan.Interface;

namespace RalnoVan.View
{
    /// <summary>
    /// The drawing calls of IViewContext, made on the context's graphics.
    /// </summary>
    public partial class ViewContext : IViewContext
    {
        public SizeF MeasureString(string text, Font font)
        {
            return ItsGraphics.MeasureString(text, font);
        }

        public void FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            ItsGraphics.FillRectangle(brush, x, y, width, height);
        }

        public void DrawRectangle(Pen pen, float x, float y, float width, float height)
        {
            ItsGraphics.DrawRectangle(pen, x, y, width, height);
        }

        public void DrawString(string text, Font font, Brush brush, float x, float y)
        {
            ItsGraphics.DrawString(text, font, brush, x, y);
        }

        public void DrawCurve(Pen pen, PointF[] points, float tension)
        {
            ItsGraphics.DrawCurve(pen, points, tension);
        }

        public void DrawLines(Pen pen, PointF[] points)
        {
            ItsGraphics.DrawLines(pen, points);
        }
    }
}
