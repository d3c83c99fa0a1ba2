/*
 * Finds the Id of an already known access point that a new BSSID belongs to, or returns null. When
 * the BSSID has a vendor, or one can be taken from its radio, each AP is checked: its vendor must
 * not differ, and its radios' first BSSIDs are compared using the strategy the factory selects for
 * that vendor. Failing that, each AP's own vendor strategy is applied to its best BSSID. If the
 * BSSID still has no vendor, every strategy from the factory is tried. Several of these steps
 * write a vendor onto the BSSID, so the call changes its input.
 */
namespace RalnoVan.WiFiAnalytics.Services
{
    using RalnoVan.WiFi.Core.Interfaces;
    using RalnoVan.WiFiAnalytics.Interfaces;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    [Export(typeof(IApGroupingService))]
    public class ApGroupingService : IApGroupingService
    {
        private IApGroupingFactory apGroupingFactory;

		[ImportingConstructor]
		public ApGroupingService(IApGroupingFactory apGroupingFactory)
		{
			this.apGroupingFactory = apGroupingFactory;
		}

		/// <summary>
		/// The strategy is chosen by the second BSSID's vendor. No vendor or no strategy for that
		/// vendor counts as no match.
		/// </summary>
		private bool ClassifyAsAccessPoint(IBssidDetails x, IBssidDetails bssidDetails)
        {
			if (string.IsNullOrEmpty(bssidDetails.Vendor))
				return false;

			var apGroupingStrategy = this.apGroupingFactory.GetSelectedApGroupingStrategies(bssidDetails.Vendor);
			if (apGroupingStrategy == null)
				return false;

			return apGroupingStrategy.AreMacsInSameAccessPoint(x.MacAddress, bssidDetails.MacAddress);
		}

		private bool ClassifyAsAccessPoint(IApRadioDetails x, IBssidDetails bssidDetails)
        {
            if (x == null)
                return false;

			// Only the first entry of the radio's Bssids is compared. Which entry that is depends
			// on dictionary enumeration order.
			ConcurrentDictionary<ulong, IBssidDetails> bssids = x.Bssids;
			if (bssids != null && bssids.Any())
			{
				KeyValuePair<ulong, IBssidDetails> bssid = bssids.First();
				if (ClassifyAsAccessPoint(bssid.Value, bssidDetails))
					return true;
			}

			return false;
		}

		/// <summary>
		/// An AP whose vendor differs from the BSSID's, under the comparison mode read from
		/// embedded resource int entry 0, is rejected. An AP without a vendor is judged on its
		/// radios alone, tried in the order 2.4, 5 and then 6 GHz.
		/// </summary>
		private bool ClassifyAsAccessPoint(IAccessPointDetails x, IBssidDetails bssidDetails)
		{
            if (string.IsNullOrEmpty(bssidDetails.Vendor))
                return false;

			if (!string.IsNullOrEmpty(x.Vendor))
			{
				if (!String.Equals(x.Vendor, bssidDetails.Vendor, (StringComparison)EmbeddedResources.GetIntEntry(0)))
					return false;
			}

			if (ClassifyAsAccessPoint(x._2_4GHzWifiRadioInfo, bssidDetails))
				return true;

			if (ClassifyAsAccessPoint(x._5_0GHzWifiRadioInfo, bssidDetails))
				return true;

			if (ClassifyAsAccessPoint(x._6_0GHzWifiRadioInfo, bssidDetails))
				return true;

			return false;
		}

		// returns the key of an AP in accessPoints that matches an AP in bssidDetails
		private int? FindMatchingAPForAPKey(ConcurrentDictionary<int, IAccessPointDetails> accessPoints, IBssidDetails bssidDetails)
		{
			// The first match in enumeration order wins. It returns ap.Value.Id, which is not
			// necessarily the dictionary key.
			foreach (var ap in accessPoints)
			{
				if (ClassifyAsAccessPoint(ap.Value, bssidDetails))
					return ap.Value.Id;
			}

			return null;
		}

		/// <summary>
		/// Returns the first non-empty vendor among the radio's BSSIDs, or null.
		/// </summary>
		private string GetVendor(IApRadioDetails x)
		{
			if (x == null)
				return null;

			foreach (var y in x.Bssids)
			{
				if (!string.IsNullOrEmpty(y.Value.Vendor))
					return y.Value.Vendor;
			}

			return null;
		}

		private string GetVendor(IBssidDetails x)
		{
			if (x.ApRadio == null)
				return null;

			return GetVendor(x.ApRadio);
		}

		/// <summary>
		/// The AP's own vendor wins. Otherwise the first vendor found on the 2.4, then 5, then 6
		/// GHz radio is used.
		/// </summary>
		private string GetVendor(IAccessPointDetails x)
		{
			if (x == null)
				return null;

			if (!string.IsNullOrEmpty(x.Vendor))
				return x.Vendor;

			string result = GetVendor(x._2_4GHzWifiRadioInfo);
			if (string.IsNullOrEmpty(result))
				result = GetVendor(x._5_0GHzWifiRadioInfo);

			if (string.IsNullOrEmpty(result))
				result = GetVendor(x._6_0GHzWifiRadioInfo);

			return result;
		}

		/// <summary>
		/// Takes the first BSSID of the lowest band that has any. If all three radios are empty, it
		/// returns null.
		/// </summary>
		private IBssidDetails GetBestBssid(IAccessPointDetails x)
		{
			IBssidDetails result = null;

			if (x._2_4GHzWifiRadioInfo.Bssids.Values.Any())
				result = x._2_4GHzWifiRadioInfo.Bssids.Values.First();
			else if (x._5_0GHzWifiRadioInfo.Bssids.Values.Any())
				result = x._5_0GHzWifiRadioInfo.Bssids.Values.First();
			else if (x._6_0GHzWifiRadioInfo.Bssids.Values.Any())
				result = x._6_0GHzWifiRadioInfo.Bssids.Values.First();

			return result;
		}

		private int? MatchesBssidWSSID(ConcurrentDictionary<int, IAccessPointDetails> currentAccessPoints, IBssidDetails bssidDetails)
		{
			int? key = null;
			foreach (var ap in currentAccessPoints)
			{
				// The strategy comes from the AP's vendor rather than the BSSID's, so a BSSID with
				// no known vendor can still match.
				var apGroupingStrategy = this.apGroupingFactory.GetSelectedApGroupingStrategies(this.GetVendor(ap.Value));
				if (apGroupingStrategy == null)
					continue;

				IBssidDetails bestBssid = this.GetBestBssid(ap.Value);
				if (bestBssid == null)
					continue;

				if (apGroupingStrategy.AreMacsInSameAccessPoint(bestBssid.MacAddress, bssidDetails.MacAddress))
				{
					key = ap.Value.Id;
					// This copies the AP's Vendor, possibly null, onto the BSSID.
					bssidDetails.Vendor = ap.Value.Vendor;
					break;
				}
			}
			return key;
		}

		private int? FindMatchingAPForVendorlessOUI(ConcurrentDictionary<int, IAccessPointDetails> currentAccessPoints, IBssidDetails bssidDetails)
		{
			// Strategies form the outer loop. For example, if the first strategy matches AP 7 and
			// a later one matches AP 3, AP 7 is returned whatever the dictionary order.
			foreach (var apGroupingStrategy in this.apGroupingFactory.GetAllApGroupingStrategies())
			{
				foreach (var ap in currentAccessPoints)
				{
					IBssidDetails bestBssid = this.GetBestBssid(ap.Value);
					if (bestBssid == null)
						continue;

					if (apGroupingStrategy.AreMacsInSameAccessPoint(bestBssid.MacAddress, bssidDetails.MacAddress))
					{
						bssidDetails.Vendor = ap.Value.Vendor;
						return ap.Value.Id;
					}
				}
			}
			return null;
		}

		// Returns an existing AP for a BSSID if an AP already exists that matches this BSSID
		public int? GetMachingAccessPoint(ConcurrentDictionary<int, RalnoVan.WiFi.Core.Interfaces.IAccessPointDetails> accessPoints, IBssidDetails bssidDetails)
		{		
			int? key;
			// A null BSSID or a null or empty AP dictionary never matches.
			if (bssidDetails == null)
				return null;

			if (accessPoints == null)
				return null;

			if (accessPoints.Count <= 0)
				return null;

			key = null;

			if (!string.IsNullOrEmpty(bssidDetails.Vendor))
			{
				key = FindMatchingAPForAPKey(accessPoints, bssidDetails);
			}
			else
			{
				string vendor = this.GetVendor(bssidDetails);
				if (!string.IsNullOrEmpty(vendor))
				{
					// The borrowed vendor is stored on bssidDetails before matching. It stays
					// there even if no AP matches.
					bssidDetails.Vendor = vendor;

					key = FindMatchingAPForAPKey(accessPoints, bssidDetails);
				}
			}

			// This fallback runs whenever vendor matching found nothing, including when no vendor
			// could be found.
			if (key == null)
				key = MatchesBssidWSSID(accessPoints, bssidDetails);

			if (key != null)
				return key;

			// If an existing AP doesn't already match the BSSID, then check the vendorless OUIs
			if (String.IsNullOrEmpty(bssidDetails.Vendor))
				key = FindMatchingAPForVendorlessOUI(accessPoints, bssidDetails);

			return key;
		}
    }
}
