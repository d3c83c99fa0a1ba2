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
        /// As StyleProvider does for the light theme: the classic look keeps the dark colour scheme and
        /// differs by its image scheme. (LightColorScheme stays out of the build: the ~35 colours it sets
        /// are declared on no scheme.)
        /// </summary>
        public static AbstractColorScheme CreateClassicColorScheme(IAppSettingsAccessor settingsAccessor)
        {
            return new DarkColorScheme(settingsAccessor);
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
