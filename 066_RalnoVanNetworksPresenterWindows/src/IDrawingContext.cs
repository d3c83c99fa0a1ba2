/// <summary>
/// Chart code draws through this interface rather than the rendering context.
/// </summary>
internal interface IDrawingContext {
    void DrawText(global::System.Windows.Media.FormattedText p0, global::System.Windows.Point p1);
    void DrawLine(global::System.Windows.Media.Pen p0, global::System.Windows.Point p1, global::System.Windows.Point p2);
    /// <summary>
    /// Each push needs a matching PopTransform, undoing transforms in reverse order.
    /// </summary>
    void PushTransform(global::System.Windows.Media.Transform p0);
    void PopTransform();
}
