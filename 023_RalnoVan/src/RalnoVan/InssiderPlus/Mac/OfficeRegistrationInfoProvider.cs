using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Mac;
using RalnoVan.Inssider.Services;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.InssiderPlus.Mac
{
    /// <summary>
    /// What this program, the Office edition for the Mac (its app info's name), tells the licence
    /// registration about itself; its licence service imports it under the base type.
    /// </summary>
    [Export(typeof(BaseInssiderRegistrationInfoProvider))]
    public class OfficeRegistrationInfoProvider : BaseRegistrationInfoProvider
    {
        protected override string ItsApplicationName
        {
            get { return NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleDisplayName").ToString(); }
        }
        protected override string ItsPostLicensedUrl { get { return POST_LICENSING_URL; } }
        protected override string ItsVersionGuid { get { return VERSION_GUID; } }
        protected override int ItsVersionId { get { return VERSION_ID; } }
        public override string ItsBuyNowUrl { get { return BUY_NOW_URL; } }

        private const string VERSION_GUID = "YOUR_VERSION_GUID";
        private const int VERSION_ID = 1076;
        private const string BUY_NOW_URL = "http://store.example/buy-now";
        private const string POST_LICENSING_URL = "http://store.example/post-licensing";
    }
}
