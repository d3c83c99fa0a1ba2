// Stand-in for Xamarin.Mac's CoreGraphics namespace: geometry values that compute, and a drawing context that draws nothing (macOS is its host).
using System;

namespace CoreGraphics
{
	public struct CGPoint
	{
		public nfloat X;
		public nfloat Y;
		public CGPoint(nfloat x, nfloat y) { X = x; Y = y; }
		public static readonly CGPoint Empty = new CGPoint();
		public override string ToString() { return "{" + X + ", " + Y + "}"; }
	}

	public struct CGSize
	{
		public nfloat Width;
		public nfloat Height;
		public CGSize(nfloat width, nfloat height) { Width = width; Height = height; }
		public static readonly CGSize Empty = new CGSize();
	}

	public struct CGRect
	{
		public CGPoint Location;
		public CGSize Size;

		public CGRect(nfloat x, nfloat y, nfloat width, nfloat height) { Location = new CGPoint(x, y); Size = new CGSize(width, height); }
		public CGRect(CGPoint location, CGSize size) { Location = location; Size = size; }

		public static readonly CGRect Empty = new CGRect();

		public nfloat X { get { return Location.X; } set { Location.X = value; } }
		public nfloat Y { get { return Location.Y; } set { Location.Y = value; } }
		public nfloat Width { get { return Size.Width; } set { Size.Width = value; } }
		public nfloat Height { get { return Size.Height; } set { Size.Height = value; } }
		public nfloat Left { get { return X; } }
		public nfloat Right { get { return X + Width; } }
		public nfloat Top { get { return Y; } }
		public nfloat Bottom { get { return Y + Height; } }
		public nfloat GetMinX() { return X; }
		public nfloat GetMaxX() { return X + Width; }
		public nfloat GetMidX() { return X + Width / 2; }
		public nfloat GetMinY() { return Y; }
		public nfloat GetMaxY() { return Y + Height; }
		public nfloat GetMidY() { return Y + Height / 2; }
		public override string ToString() { return "{" + Location + ", {" + Width + ", " + Height + "}}"; }
	}

	/// <summary>An RGBA colour.</summary>
	public class CGColor : IDisposable
	{
		public CGColor(nfloat red, nfloat green, nfloat blue) : this(red, green, blue, 1) { }
		public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha) { Components = new[] { red, green, blue, alpha }; }
		public CGColor(CGColor source, nfloat alpha) { Components = new[] { source.Components[0], source.Components[1], source.Components[2], alpha }; }
		public nfloat[] Components { get; private set; }
		public nfloat Alpha { get { return Components[3]; } }
		public void Dispose() { }
	}

	public class CGColorSpace : IDisposable
	{
		public static CGColorSpace CreateDeviceRGB() { return new CGColorSpace(); }
		public void Dispose() { }
	}

	public class CGDataProvider : IDisposable
	{
		public CGDataProvider(byte[] buffer, int offset, int count) { Buffer = buffer; Offset = offset; Count = count; }
		public byte[] Buffer { get; private set; }
		public int Offset { get; private set; }
		public int Count { get; private set; }
		public void Dispose() { }
	}

	[Flags]
	public enum CGBitmapFlags : uint { None = 0, Last = 3, ByteOrderDefault = 0 }

	public enum CGColorRenderingIntent { Default }

	public enum CGTextEncoding { FontSpecific, MacRoman }

	public enum CGTextDrawingMode { Fill, Stroke, FillStroke, Invisible }

	/// <summary>An image over the pixels a data provider holds.</summary>
	public class CGImage : IDisposable
	{
		public CGImage(int width, int height, int bitsPerComponent, int bitsPerPixel, int bytesPerRow, CGColorSpace colorSpace,
			CGBitmapFlags bitmapFlags, CGDataProvider provider, nfloat[] decode, bool shouldInterpolate, CGColorRenderingIntent intent)
		{
			Width = width;
			Height = height;
			DataProvider = provider;
		}
		public nint Width { get; private set; }
		public nint Height { get; private set; }
		public CGDataProvider DataProvider { get; private set; }
		public void Dispose() { }
	}

	/// <summary>A path: it keeps its points; nothing is drawn.</summary>
	public class CGPath : IDisposable
	{
		public System.Collections.Generic.List<CGPoint> Points { get; } = new System.Collections.Generic.List<CGPoint>();
		public void MoveToPoint(CGPoint point) { Points.Add(point); }
		public void AddLines(CGPoint[] points) { Points.AddRange(points); }
		public void AddCurveToPoint(CGPoint cp1, CGPoint cp2, CGPoint point) { Points.Add(point); }
		public void Dispose() { }
	}

	/// <summary>A drawing context of a view that is never shown here: every call draws nothing; it keeps the paths added.</summary>
	public class CGContext : IDisposable
	{
		public System.Collections.Generic.List<CGPath> Paths { get; } = new System.Collections.Generic.List<CGPath>();
		public CGPoint TextPosition { get; set; }
		public void SetFillColor(CGColor color) { }
		public void SetStrokeColor(CGColor color) { }
		public void SetLineWidth(nfloat width) { }
		public void SetTextDrawingMode(CGTextDrawingMode mode) { }
		public void SetAllowsSubpixelPositioning(bool allows) { }
		public void SetShouldSubpixelPositionFonts(bool should) { }
		public void SetShouldAntialias(bool should) { }
		public void SetShouldSmoothFonts(bool should) { }
		public void AddPath(CGPath path) { Paths.Add(path); }
		public void StrokePath() { }
		public void FillPath() { }
		public void StrokeRect(CGRect rect) { }
		public void FillRect(CGRect rect) { }
		public void SelectFont(string name, nfloat size, CGTextEncoding encoding) { }
		public void ShowText(string text) { }
		public void StrokeLineSegments(CGPoint[] points) { }
		public void DrawImage(CGRect rect, CGImage image) { }
		public void SetLineDash(nfloat phase, nfloat[] lengths) { }
		public void Dispose() { }
	}
}

namespace CoreText
{
	public class CTFont : IDisposable
	{
		public CTFont(string name, nfloat size) { FamilyName = name; Size = size; }
		public string FamilyName { get; private set; }
		public nfloat Size { get; private set; }
		public void Dispose() { }
	}

	public class CTStringAttributes
	{
		public CTFont Font { get; set; }
		public bool ForegroundColorFromContext { get; set; }
	}
}
