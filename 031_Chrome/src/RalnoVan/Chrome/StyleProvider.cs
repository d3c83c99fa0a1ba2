/*
 * Picks the display image scheme, display color scheme and print color scheme once, in the
 * constructor, based on the UseLightTheme default setting read through the given settings
 * accessor.
 */
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Chrome
{
    public partial class StyleProvider
    {
        /// <summary>
        /// Public setters let callers swap any scheme after construction.
        /// </summary>
        public IImageScheme ItsDispalyImageScheme { get; set; }

        public AbstractColorScheme ItsDisplayColorScheme { get; set; }

        public AbstractColorScheme ItsPrintColorScheme { get; set; }

        public StyleProvider(IAppSettingsAccessor settingsAccessor)
        {
            bool useLightTheme = settingsAccessor.ReadDefaultSetting<bool>("UseLightTheme");

            // A true flag yields the light image scheme, and false the dark one.
            if (useLightTheme)
            {
                ItsDisplayColorScheme = new DarkColorScheme(settingsAccessor);
                ItsDispalyImageScheme = new LightImageScheme();
                ItsPrintColorScheme = new DarkColorScheme(settingsAccessor);
            }
            else
            {
                ItsDisplayColorScheme = new DarkColorScheme(settingsAccessor);
                ItsDispalyImageScheme = new DarkImageScheme();
                ItsPrintColorScheme = new DarkColorScheme(settingsAccessor);
            }
        }
    }
}
