/*
 * Lazily creates one shared font-attribute dictionary holding a fixed Courier 13.5 font, a
 * paragraph style and a foreground color. It also exposes the font name and size so that
 * CoreGraphics text can select the same font.
 */
using AppKit;

using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public class FontDictionaryProvider : IFontDictionaryProvider
    {
        private static FontDictionaryProvider fontDictionaryProviderInstance;
        private NSDictionary fontDictionary;

        public string ItsFontName
        {
            get { return "Courier"; }
        }

        public float ItsFontSize
        {
            get { return 13.5f; }
        }

        public NSDictionary ItsFontDictionary
        {
            get { return fontDictionary; }
        }

        private FontDictionaryProvider()
        {
            // Throws when not on the main thread, so the first call to
            // FontDictionaryProviderInstance must come from the UI thread.
            NSApplication.EnsureUIThread();
            NSFont font = NSFont.FromFontName(ItsFontName, ItsFontSize);
            var paragraphStyle = NSParagraphStyle.DefaultParagraphStyle.MutableCopy() as NSParagraphStyle;
            var fontColor = NSColor.FromDeviceRgba(0, 0, 0, 0);
            fontDictionary = NSDictionary.FromObjectsAndKeys(new NSObject[] {font, paragraphStyle, fontColor},
                new NSObject[] {NSStringAttributeKey.Font, NSStringAttributeKey.ParagraphStyle, NSStringAttributeKey.ForegroundColor});
        }

        public static IFontDictionaryProvider FontDictionaryProviderInstance()
        {
            // Built on the first request. Later calls return the same instance and the same
            // dictionary.
            return fontDictionaryProviderInstance ?? (fontDictionaryProviderInstance = new FontDictionaryProvider());
        }
    }
}
