/// <summary>
/// Declares a small internal drawing surface built on WPF media types: text drawn at an origin
/// point, a pen line between two points, and push and pop operations for transforms.
/// </summary>
internal interface IDrawingContext {
    void DrawText(global::System.Windows.Media.FormattedText formattedText, global::System.Windows.Point origin);
    void DrawLine(global::System.Windows.Media.Pen pen, global::System.Windows.Point point0, global::System.Windows.Point point1);
    void PushTransform(global::System.Windows.Media.Transform transform);
    void PopTransform();
}
