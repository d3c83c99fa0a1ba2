using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Interface
{
	/// <summary>
	/// The networks that make up the selected site (see Services.SiteTopologyService): which SSIDs
	/// belong to it and which radio groups serve them.
	/// </summary>
	public interface ISiteTopologyService
	{
		/// <summary>
		/// True while the site selection is locked; initialisation is then skipped.
		/// </summary>
		bool ItsSiteLockedFlag { get; }

		/// <summary>
		/// Rebuilds the site's SSID list from the SSIDs the server knows for it.
		/// </summary>
		void InitializeFromRampart(List<string> accessPointSsidList);

		/// <summary>
		/// Replaces the site's SSID list with the one given SSID.
		/// </summary>
		void InitializeWithSsid(string ssid);

		/// <summary>
		/// The radio groups serving the site's SSIDs, keyed by group identifier.
		/// </summary>
		ConcurrentDictionary<string, RadioGroup> GetRadiosInTopology();
	}
}
