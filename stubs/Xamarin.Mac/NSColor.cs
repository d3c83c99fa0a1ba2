// Stand-in for Xamarin.Mac's AppKit colours, fonts, images and drawing helpers: values that are kept; drawing draws nothing (macOS is its host).
using System;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	public class NSColor : NSObject
	{
		private NSColor(nfloat r, nfloat g, nfloat b, nfloat a)
		{
			RedComponent = r;
			GreenComponent = g;
			BlueComponent = b;
			AlphaComponent = a;
		}

		public nfloat RedComponent { get; private set; }
		public nfloat GreenComponent { get; private set; }
		public nfloat BlueComponent { get; private set; }
		public nfloat AlphaComponent { get; private set; }

		public CGColor CGColor { get { return new CGColor(RedComponent, GreenComponent, BlueComponent, AlphaComponent); } }

		public static NSColor FromRgb(nfloat red, nfloat green, nfloat blue) { return new NSColor(red, green, blue, 1); }
		public static NSColor FromRgba(nfloat red, nfloat green, nfloat blue, nfloat alpha) { return new NSColor(red, green, blue, alpha); }
		public static NSColor FromDeviceRgba(nfloat red, nfloat green, nfloat blue, nfloat alpha) { return new NSColor(red, green, blue, alpha); }
		public static NSColor FromCalibratedRgba(nfloat red, nfloat green, nfloat blue, nfloat alpha) { return new NSColor(red, green, blue, alpha); }
		public static NSColor FromCGColor(CGColor color) { var c = color.Components; return new NSColor(c[0], c[1], c[2], c[3]); }

		public static NSColor Clear { get { return new NSColor(0, 0, 0, 0); } }
		public static NSColor Black { get { return new NSColor(0, 0, 0, 1); } }
		public static NSColor White { get { return new NSColor(1, 1, 1, 1); } }
		public static NSColor Gray { get { return new NSColor(0.5f, 0.5f, 0.5f, 1); } }
		public static NSColor DarkGray { get { return new NSColor(1 / 3f, 1 / 3f, 1 / 3f, 1); } }
		public static NSColor LinkColor { get { return new NSColor(0, 0.41f, 0.85f, 1); } }

		public NSColor ColorWithAlphaComponent(nfloat alpha) { return new NSColor(RedComponent, GreenComponent, BlueComponent, alpha); }

		/// <summary>Makes this the drawing colour; nothing is drawn here.</summary>
		public void Set() { }
		public void SetFill() { }
		public void SetStroke() { }

		public override bool Equals(object obj)
		{
			var c = obj as NSColor;
			return c != null && c.RedComponent == RedComponent && c.GreenComponent == GreenComponent && c.BlueComponent == BlueComponent && c.AlphaComponent == AlphaComponent;
		}

		public override int GetHashCode() { return RedComponent.GetHashCode() ^ GreenComponent.GetHashCode() ^ BlueComponent.GetHashCode(); }
	}

	public class NSFont : NSObject
	{
		private NSFont(string name, nfloat size) { FontName = name; PointSize = size; }
		public string FontName { get; private set; }
		public nfloat PointSize { get; private set; }
		public static NSFont FromFontName(string fontName, nfloat fontSize) { return new NSFont(fontName, fontSize); }
		public static NSFont SystemFontOfSize(nfloat fontSize) { return new NSFont(".AppleSystemUIFont", fontSize); }
	}

	public class NSParagraphStyle : NSObject
	{
		public static NSParagraphStyle DefaultParagraphStyle { get { return new NSParagraphStyle(); } }
		public virtual NSTextAlignment Alignment { get; set; }
	}

	public class NSMutableParagraphStyle : NSParagraphStyle { }

	/// <summary>The keys of a string's drawing attributes.</summary>
	public static class NSStringAttributeKey
	{
		public static NSString Font { get { return new NSString("NSFont"); } }
		public static NSString ParagraphStyle { get { return new NSString("NSParagraphStyle"); } }
		public static NSString ForegroundColor { get { return new NSString("NSColor"); } }
	}

	/// <summary>An image by name; the images are not here, so it is blank.</summary>
	public class NSImage : NSObject
	{
		public NSImage() { }
		public NSImage(string fileName) { Name = fileName; }
		public string Name { get; private set; }
		public CGSize Size { get; set; }
		public static NSImage ImageNamed(string name) { return new NSImage { Name = name }; }
	}

	public class NSGraphicsContext : NSObject
	{
		public static NSGraphicsContext CurrentContext { get; } = new NSGraphicsContext();
		public CGContext GraphicsPort { get; } = new CGContext();
	}

	public static class NSGraphics
	{
		public static void RectFill(CGRect rect) { }
	}

	public class NSGradient : NSObject
	{
		public NSGradient(NSColor[] colors, float[] locations) { Colors = colors; Locations = locations; }
		public NSColor[] Colors { get; private set; }
		public float[] Locations { get; private set; }
		public void DrawInRect(CGRect rect, nfloat angle) { }
	}

	/// <summary>Animations end at once.</summary>
	public class NSAnimationContext : NSObject
	{
		public static NSAnimationContext CurrentContext { get; } = new NSAnimationContext();
		public double Duration { get; set; }
		public static void BeginGrouping() { }
		public static void EndGrouping() { }
	}

	/// <summary>The workspace: opening a URL is handed to the desktop's opener, if any; its notifications never fire here.</summary>
	public class NSWorkspace : NSObject
	{
		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

		public bool OpenUrl(NSUrl url)
		{
			Console.Error.WriteLine("AppKit stand-in: open {0}", url);
			return false;
		}

		public static class Notifications
		{
			public static NSObject ObserveDidWake(EventHandler<NSNotificationEventArgs> handler) { return new NSObject(); }
		}
	}
}
