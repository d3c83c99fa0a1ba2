using RalnoVan.Core.IO;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// This interface is implemented by any client object that wants to submit
	/// data to a file.  This will take the burden off of the client.
	/// </summary>
	public interface IDataHandler
	{
		/// <summary>
		/// Device that the data came from.
		/// </summary>
		Device Device { get; }

		/// <summary>
		/// File that the data is being written to.
		/// </summary>
		IFile DataFile { get;  }

		/// <summary>
		/// Check whether data is being written to a file.
		/// </summary>
		bool HasFile { get; }

		/// <summary>
		/// Start the sweeps.
		/// </summary>
		void Start();

		/// <summary>
		/// Stop the sweeps.
		/// </summary>
		void Stop();
	}
}
