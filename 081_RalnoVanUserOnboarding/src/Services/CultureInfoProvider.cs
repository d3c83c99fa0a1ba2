using System.ComponentModel.Composition;

namespace RalnoVan.UserOnboarding.Services
{
    /// <summary>
    /// Exported as ICultureInfoProvider so MEF hands this single instance to every importer,
    /// including the feature enabler.
    /// </summary>
    [Export(typeof(ICultureInfoProvider))]
    public class CultureInfoProvider : ICultureInfoProvider
    {
        /// <summary>
        /// The two-letter language of the current UI culture.
        /// </summary>
        public string ItsCurrentLanguage => System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
    }
}
