namespace RalnoVan.UserOnboarding.Services
{
    /// <summary>
    /// Used to abstract away static UI Culture setting from rest of 
    /// user onboarding module to allow testing messages in different 
    /// languages
    /// </summary>
    public interface ICultureInfoProvider
    {
        /// <summary>
        /// Gets a language for current culture
        /// </summary>
        string ItsCurrentLanguage
        {
            // Read-only so callers cannot change the culture through this provider; tests supply
            // their own language.
            get;
        }
    }
}
