using System;
using AppKit;
using Foundation;

namespace RalnoVan.Infrastructure.Mac.Helpers
{
	/// <summary>
	/// String helpers of the Mac programs: bundle resource keys, opening links, attributed titles.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// The value the app bundle's Info.plist holds under the key; the key itself when the
		/// bundle has none.
		/// </summary>
		public static string StringForResourceKey(this string key)
		{
			var value = NSBundle.MainBundle.ObjectForInfoDictionary(key);
			return value == null ? key : value.ToString();
		}

		/// <summary>
		/// Opens the address with the workspace (the user's browser).
		/// </summary>
		public static void Browse(this string url)
		{
			if (string.IsNullOrWhiteSpace(url))
			{
				return;
			}
			NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(url));
		}

		public static NSAttributedString ToAttributedString(this string text, NSColor color, string fontName, float fontSize, NSTextAlignment alignment)
		{
			var paragraphStyle = new NSMutableParagraphStyle { Alignment = alignment };
			var attributes = NSDictionary.FromObjectsAndKeys(
				new NSObject[] { NSFont.FromFontName(fontName, fontSize), paragraphStyle, color },
				new NSObject[] { NSStringAttributeKey.Font, NSStringAttributeKey.ParagraphStyle, NSStringAttributeKey.ForegroundColor });
			return new NSAttributedString(text, attributes);
		}
	}
}
