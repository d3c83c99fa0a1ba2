namespace RalnoVan.Infrastructure.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal sealed class Resources
    {
        private static System.Resources.ResourceManager _resourceManager;
        private static System.Globalization.CultureInfo _culture;

        internal Resources()
        {
        }

        internal static System.Resources.ResourceManager GetResourceManager()
        {
            if (_resourceManager == null)
            {
                _resourceManager =
                    new System.Resources.ResourceManager(
                        "RalnoVan.Infrastructure.Properties.Resources",
                        typeof(Resources).Assembly);
            }

            return _resourceManager;
        }

        internal static System.Globalization.CultureInfo GetCulture() => _culture;

        internal static void SetCulture(System.Globalization.CultureInfo value) => _culture = value;

        internal static string GetLocalizedMessageA() => GetResourceManager().GetString("DefaultFileNotLoaded", _culture);

        internal static string GetLocalizedMessageB() => GetResourceManager().GetString("CsvProgressTitle", _culture);

        internal static string GetLocalizedMessageC() => GetResourceManager().GetString("CouldNotOpenFile", _culture);
    }
}
