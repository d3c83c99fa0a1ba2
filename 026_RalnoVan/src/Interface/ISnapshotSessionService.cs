using System.Threading.Tasks;
using RalnoVan.Local.Cloud.Models;

namespace RalnoVan.Interface
{
	/// <summary>
	/// The room-snapshot session of the selected site (see Services.SnapshotSessionService).
	/// </summary>
	public interface ISnapshotSessionService
	{
		/// <summary>
		/// True when the team's snapshot entitlement sets no room or site limit.
		/// </summary>
		bool ItsUnlimited { get; }

		/// <summary>
		/// The rooms a site may hold under the team's snapshot entitlement (0 without one).
		/// </summary>
		int ItsMaxRoomsPerSite { get; }

		/// <summary>
		/// True when the team has as many active sites as its entitlement allows.
		/// </summary>
		bool ItsHasReachedMaxSitesFlag { get; }

		/// <summary>
		/// Binds the session to the selected site.
		/// </summary>
		void InitializeWithSelectedSite(SiteInfo siteInfo);

		/// <summary>
		/// Forgets the access points seen and listens for Wi-Fi data again.
		/// </summary>
		void ResetSite(bool finalize);

		/// <summary>
		/// Sends the session's snapshots; true when they were sent.
		/// </summary>
		Task<bool> SendSnapshots();
	}
}
