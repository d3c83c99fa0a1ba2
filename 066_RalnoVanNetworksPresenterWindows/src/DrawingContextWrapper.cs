/*
 * Forwards text, line and transform calls to a WPF DrawingContext behind IDrawingContext and
 * closes that context on disposal.
 */
using System;
using System.Windows;
using System.Windows.Media;

internal sealed class DrawingContextWrapper : IDrawingContext, IDisposable
{
	private DrawingContext drawingContext;
	private bool disposed;

	public DrawingContextWrapper(DrawingContext drawingContext)
	{
		this.drawingContext = drawingContext;
	}

	public void DrawText(FormattedText formattedText, Point origin)
	{
		drawingContext.DrawText(formattedText, origin);
	}

	public void DrawLine(Pen pen, Point point0, Point point1)
	{
		drawingContext.DrawLine(pen, point0, point1);
	}

	public void PushTransform(Transform transform)
	{
		drawingContext.PushTransform(transform);
	}

	public void PopTransform()
	{
		// Pop removes the most recently pushed operation of any kind, not only transforms.
		drawingContext.Pop();
	}

	public void Dispose()
	{
		if (disposed)
		{
			return;
		}
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Close flushes the drawn content and ends the context; the disposed flag makes a
			// second Dispose a no-op.
			drawingContext.Close();
			drawingContext = null;
		}
		disposed = true;
	}
}
