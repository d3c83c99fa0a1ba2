// Stand-in for SciChart (not served by any registry here): charts hold their data and settings; nothing is drawn.
using System;
using System.Windows;
using System.Windows.Media;

namespace SciChart.Drawing.Common
{
    public enum TextureMappingMode
    {
        PerScreen,
        PerPrimitive,
    }

    public interface IBrush2D : IDisposable
    {
    }

    public interface IPen2D : IDisposable
    {
    }

    /// <summary>What a renderable series draws on; a chart that renders supplies it.</summary>
    public interface IRenderContext2D
    {
        Size ViewportSize { get; }

        IBrush2D CreateBrush(Color color);

        IBrush2D CreateBrush(Brush brush, double opacity, TextureMappingMode mappingMode);

        IPen2D CreatePen(Color color, bool antiAliasing, float strokeThickness);

        void DrawLine(IPen2D pen, Point start, Point end);

        void FillRectangle(IBrush2D brush, Point topLeft, Point bottomRight, double gradientRotationAngle);

        void DrawText(Rect bounds, Color foreColor, float fontSize, string text, FontFamily fontFamily, FontWeight fontWeight, FontStyle fontStyle);
    }
}
