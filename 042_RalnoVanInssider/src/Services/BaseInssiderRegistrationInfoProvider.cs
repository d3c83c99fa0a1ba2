namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// What one edition of the program tells the licence registration about itself; each edition
    /// supplies its own values.
    /// </summary>
    public abstract class BaseInssiderRegistrationInfoProvider
    {
        protected abstract string ItsTitleIcon { get; }

        protected abstract string ItsDatFullPath { get; }

        protected abstract string ItsApplicationLogo { get; }

        protected abstract string ItsApplicationName { get; }

        protected abstract string ItsPostLicensedUrl { get; }

        protected abstract string ItsVersionGuid { get; }

        protected abstract int ItsVersionId { get; }

        public abstract string ItsBuyNowUrl { get; }

        public abstract string ItsRequestTrialUrl { get; }
    }
}
