/*
 * Supplies the Office Mac app's registration details: the display name is read from the main
 * bundle, while the version identifiers and store links are fixed constants returned by the
 * overridden properties.
 */
using RalnoVan.Inssider.Services;
using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Mac;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace Macssider
{
    /// <summary>
    /// Exported under both the base provider type and this type, so either import resolves here;
    /// the using alias makes Export mean the MEF attribute, not Foundation's attribute of the same
    /// name.
    /// </summary>
    [Export(typeof(BaseInssiderRegistrationInfoProvider)), Export(typeof(OfficeRegistrationInfoProvider))]
    public class OfficeRegistrationInfoProvider : BaseRegistrationInfoProvider
    {
        protected override string ItsApplicationName
        {
            get
            {
                // If CFBundleDisplayName is missing from Info.plist, ToString on the null result
                // throws.
                return ((NSString)NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleDisplayName")).ToString();
            }
        }
        protected override string ItsPostLicensedUrl { get { return POST_LICENSING_URL; } }
        protected override string ItsVersionGuid { get { return VERSION_GUID; } }
        protected override int ItsVersionId { get { return VERSION_ID; } }
        /// <summary>
        /// Only the buy-now link is public; the other overrides are protected, so only the class
        /// hierarchy can read them.
        /// </summary>
        public override string ItsBuyNowUrl { get { return STORED_LICENSE_URL; } }

        #region Private Fields

        private const string VERSION_GUID = "YOUR_VERSION_GUID";
        private const int VERSION_ID = 1076;
        private const string STORED_LICENSE_URL = "http://store.example/buy-now";
        private const string POST_LICENSING_URL = "http://store.example/post-licensing";

        #endregion Private Fields
    }
}
