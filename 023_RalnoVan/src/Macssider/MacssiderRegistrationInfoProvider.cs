/*
 * Gives the base registration provider this app's name, its version identifiers, and its purchase
 * and post-license URLs as constants. It is exported under two contract types, so imports of
 * either type resolve to this class.
 */
using System.ComponentModel.Composition;

using RalnoVan.Inssider.Mac;
using RalnoVan.Inssider.Services;


namespace Macssider
{
	[Export(typeof(BaseInssiderRegistrationInfoProvider))]
	[Export(typeof(MacssiderRegistrationInfoProvider))]
	public class MacssiderRegistrationInfoProvider : BaseRegistrationInfoProvider
	{
		const string APP_NAME = "inSSIDer 4";
		const string VERSION_GUID = "YOUR_VERSION_GUID";
		const int VERSION_ID = 1452;
		const string BUY_NOW_URL = "http://www2.vendor.example/l/buy-now";
		const string POST_LICENSE_URL = "http://www2.vendor.example/l/post-license";

		/// <summary>
		/// Each override returns a fixed constant; only ItsBuyNowUrl is public, and the rest are
		/// visible only within the class hierarchy.
		/// </summary>
		protected override string ItsApplicationName {
			get { return APP_NAME; }
		}

		protected override string ItsPostLicensedUrl
		{
			get { return POST_LICENSE_URL; }
		}

		protected override string ItsVersionGuid {
			get { return VERSION_GUID; }
		}

		protected override int ItsVersionId {
			get { return VERSION_ID; }
		}

		public override string ItsBuyNowUrl
		{
			get
			{
				return BUY_NOW_URL;
			}
		}
	}
}
