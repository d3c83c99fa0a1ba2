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
        /// Read-only and never assigned here, so it stays null unless set elsewhere.
        /// </summary>
        public string ItsCurrentLanguage { get; }
    }
}
