using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// Makes the colour and image schemes the main form's theme switch offers: dark mode, or the
    /// classic (light) look.
    /// </summary>
    public static class ColorSchemePresenter
    {
        public static AbstractColorScheme CreateDarkModeColorScheme(IAppSettingsAccessor settingsAccessor)
        {
            return new DarkColorScheme(settingsAccessor);
        }

        /// <summary>
        /// The classic (light) look: the light colour scheme, its trace colours read from the settings.
        /// </summary>
        public static AbstractColorScheme CreateClassicColorScheme(IAppSettingsAccessor settingsAccessor)
        {
            return new LightColorScheme(settingsAccessor);
        }

        public static IImageScheme CreateDarkImageScheme()
        {
            return new DarkImageScheme();
        }

        public static IImageScheme CreateClassicImageScheme()
        {
            return new LightImageScheme();
        }
    }
}
