/*
 * Extension method that looks up a key in the StringResources of the
 * RalnoVan.Shared.ResourceSatellite assembly through one static LocExtension built once in the
 * static constructor.
 */
namespace RalnoVan.Shared.ResourceSatellite
{
    using WPFLocalizeExtension.Extensions;

    public static class LocalizedValueResolver
    {
        private const string AssemblyResourceKey = @"RalnoVan.Shared.ResourceSatellite:StringResources:{0}";

        private static readonly LocExtension Localizer;

        static LocalizedValueResolver()
        {
            Localizer = new LocExtension();
        }

        public static string Localize(this string key)
        {
            // A null or empty key returns null without touching the shared extension.
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            // The one shared LocExtension has its Key overwritten on every call; "Title" becomes
            // "RalnoVan.Shared.ResourceSatellite:StringResources:Title".
            Localizer.Key = string.Format(AssemblyResourceKey, key);

            string localizedValue;
            // The resolved text comes back only through the out parameter.
            Localizer.ResolveLocalizedValue(out localizedValue);

            return localizedValue;
        }
    }
}
