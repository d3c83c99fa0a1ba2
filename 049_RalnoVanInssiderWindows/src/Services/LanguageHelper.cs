using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Gives a window the language of the program's user interface culture.
    /// </summary>
    public static class LanguageHelper
    {
        public static void ApplyLanguage(FrameworkElement element)
        {
            element.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag);
        }
    }
}
