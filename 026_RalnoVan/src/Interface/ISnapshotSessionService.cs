using System.Threading.Tasks;

namespace RalnoVan.Interface
{
	/// <summary>
	/// The room-snapshot session of the selected site (see Services.SnapshotSessionService).
	/// </summary>
	public interface ISnapshotSessionService
	{
		/// <summary>
		/// Sends the session's snapshots; true when they were sent.
		/// </summary>
		Task<bool> SendSnapshots();
	}
}
