namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// What one edition of the program tells the licence registration about itself; each edition
    /// supplies its own values.
    /// </summary>
    public abstract class BaseInssiderRegistrationInfoProvider
    {
        // The Mac editions show no title icon, logo or trial link: they keep these null.
        protected virtual string ItsTitleIcon { get { return null; } }

        protected abstract string ItsDatFullPath { get; }

        protected virtual string ItsApplicationLogo { get { return null; } }

        protected abstract string ItsApplicationName { get; }

        protected abstract string ItsPostLicensedUrl { get; }

        protected abstract string ItsVersionGuid { get; }

        protected abstract int ItsVersionId { get; }

        public abstract string ItsBuyNowUrl { get; }

        public virtual string ItsRequestTrialUrl { get { return null; } }
    }
}
